/*
 * Holds shared settings (Japanese era, three tax rates and the non-PLU code check strings), plus
 * two small serializable records for file and path details, each with its own PartnerGUId. A new
 * CommData is seeded from DataSetting. FromNeo7Setting overrides single fields from a neo7Setting
 * list and sets the matching isSend flag. Equals, Copy and CopyTo compare or move each field.
 * UndoWrite and UndoRead pack the settings into a block of size bytes and read them back in the
 * same order; partnerId is not part of that block.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Text;

namespace neoXPartner
{
    /// <summary>
    /// Serializable record for one file: defaults are empty strings, false flags and a length of
    /// zero, held in an int.
    /// </summary>
    [Serializable]
    public class PartnerFileInfo
    {
        public PartnerGUId guid = new PartnerGUId();//唯一使用できる読み込み、保存をやる場合は、この構造物を使用してください。削除されたら終了です。

        public String fullName = "";
        public Boolean isReadOnly = false;
        public Boolean isLocked = false;
        public String fileName = "";
        public String extension = "";
        public int length = 0;
    }

    /// <summary>
    /// Same shape as PartnerFileInfo without the file name, extension and length fields.
    /// </summary>
    [Serializable]
    public class PartnerPathInfo
    {
        public PartnerGUId guid = new PartnerGUId();//唯一使用できる読み込み。保存をやる場合は、この構造物を使用してください。削除されたら終了です。

        public String fullName = "";
        public Boolean isReadOnly = false;
        public Boolean isLocked = false;
    }

    /// <summary>
    /// The undo interface methods ReadUndoBuffer and WriteUndoBuffer only hand off to UndoRead and
    /// UndoWrite, so the field layout lives in those two methods alone.
    /// </summary>
    [Serializable]
    public class CommData
        : IUndoData
        , IUndoWrite
        , IDisposable
    {
        /// <summary>
        /// 不明なデータサイズ
        /// </summary>
        public const int size = 512;

        /// <summary>
        /// 和暦、西暦の変更（強制的に共通に設定されるもの、例：2018年を令和0年として和暦で印字する => 0年印字を \0 とした場合 \0 が1728に変換されて印字されます）
        /// </summary>
        public bool isSendJpnYear = false;
        /// <summary>
        /// 紀元年
        /// </summary>
        public int jpnFirstYear = 2019;
        /// <summary>
        /// 紀元年名称
        /// </summary>
        public string jpnYearName = "令和";
        /// <summary>
        /// 消費税率を共通に変更するかどうか
        /// </summary>
        public bool isSendTax = false;
        /// <summary>
        /// 消費税（草案）
        /// </summary>
        public double taxRate = 0.08d;
        /// <summary>
        /// 消費税
        /// </summary>
        public double taxRate1 = 0.08d;
        /// <summary>
        /// 消費税
        /// </summary>
        public double taxRate2 = 0.10d;
        /// <summary>
        /// 不正コードのnon_pluコードを強制的に規定の値に書き替えて酷い目に会わなくする設定を行うかどうか
        /// </summary>
        public bool isSendNonpluFlag = false;
        /// <summary>
        /// JANコード入力不正チェック文字列
        /// </summary>
        public string jan13_4 = "";
        /// <summary>
        /// JANコード入力不正チェック文字列
        /// </summary>
        public string jan13_5 = "";
        /// <summary>
        /// JANコード入力不正チェック文字列
        /// </summary>
        public string jan13_6 = "";
        /// <summary>
        /// JANコード入力不正チェック文字列
        /// </summary>
        public string jan13_pc_4 = "";
        /// <summary>
        /// PLUコード入力不正チェック文字列
        /// </summary>
        public string jan13_plu = "";
        /// <summary>
        /// JANコード入力不正チェック文字列
        /// </summary>
        public string jan8 = "";
        /// <summary>
        /// プロパティ guid.guid に対応
        /// </summary>
        public string partnerId 
        { 
            // Reads and writes go straight through to the private guid, so when CopyTo replaces
            // guid, the value partnerId returns changes with it.
            get
            {
                return guid.guid;
            } 
            set
            {
                guid.guid = value;
            }
        }

        /// <summary>
        /// Private and separate from the public guid fields of the two info records; CopyTo gives
        /// the target guid.Copy() rather than this reference.
        /// </summary>
        PartnerGUId guid = new PartnerGUId();

        /// <summary>
        /// CommDataのconstructor
        /// </summary>
        public CommData()
        {
            // Settings are read again on every construction, including the instance Copy creates;
            // the era and tax field initializers are overwritten here, while the isSend flags and
            // check strings keep their defaults.
            DataSetting.Read();
            jpnFirstYear = DataSetting.jpnFirstYear;
            jpnYearName = DataSetting.jpnYearName;
            taxRate = DataSetting.taxRate;
            taxRate1 = DataSetting.taxRate1;
            taxRate2 = DataSetting.taxRate2;
        }

        /// <summary>
        /// Two instances are equal when partnerId and every setting match; strings and flags must
        /// match exactly, and tax rates may differ by up to 0.00001, so 0.08 and 0.080000001 count
        /// as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // For a class deriving from object, base.Equals is reference equality, so an instance
            // compared with itself returns here without checking any field.
            if (base.Equals(obj)) return true;//aとbが同じオブジェクトならば無条件でture
            CommData o = obj as CommData;//aがnullか、aの型が違うかを判定
            if (o == null) return false;//違うならfalse
            if (o.partnerId != this.partnerId) return false;
            if (o.isSendJpnYear != this.isSendJpnYear) return false;
            if (o.jpnFirstYear != this.jpnFirstYear) return false;
            if (o.jpnYearName != this.jpnYearName) return false;
            if (o.isSendTax != this.isSendTax) return false;
            if (Math.Abs(o.taxRate-this.taxRate) > 0.00001) return false;
            if (Math.Abs(o.taxRate1-this.taxRate1) > 0.00001) return false;
            if (Math.Abs(o.taxRate2 - this.taxRate2) > 0.00001) return false;
            if (o.isSendNonpluFlag != this.isSendNonpluFlag) return false;
            if (o.jan13_4 != this.jan13_4) return false;
            if (o.jan13_5 != this.jan13_5) return false;
            if (o.jan13_6 != this.jan13_6) return false;
            if (o.jan13_pc_4 != this.jan13_pc_4) return false;
            if (o.jan13_plu != this.jan13_plu) return false;
            if (o.jan8 != this.jan8) return false;
            else return true;//上記以外ならtrue
        }
        /// <summary>
        /// The hash comes from base.GetHashCode, not from the fields that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        /// <summary>
        /// CommDataインスタンスのコピー
        /// </summary>
        /// <returns>コピーされた新しいCommDataインスタンス</returns>
        public CommData Copy()
        {
            // The constructor runs DataSetting.Read() first; CopyTo then overwrites every setting
            // and the guid, so the copy matches this instance whatever the current settings are.
            CommData c = new CommData();
            this.CopyTo(c);

            return c;
        }

        /// <summary>
        /// CommDataインスタンスのコピー
        /// </summary>
        /// <param name="cd">コピー先インスタンスを代入したCommData型参照変数</param>
        public void CopyTo(CommData cd)
        {
            cd.guid = guid.Copy();//構造体を初期化する場合、メモリを確定させておかないといけない
            cd.isSendJpnYear = isSendJpnYear;
            cd.jpnFirstYear = jpnFirstYear;
            cd.jpnYearName = jpnYearName;
            cd.isSendTax = isSendTax;
            cd.taxRate = taxRate;
            cd.taxRate1 = taxRate1;
            cd.taxRate2 = taxRate2;
            cd.isSendNonpluFlag = isSendNonpluFlag;
            cd.jan13_4 = jan13_4;
            cd.jan13_5 = jan13_5;
            cd.jan13_6 = jan13_6;
            cd.jan13_pc_4 = jan13_pc_4;
            cd.jan13_plu = jan13_plu;
            cd.jan8 = jan8;
        }

        /// <summary>
        /// CommData holds nothing to release; the method exists to meet IDisposable.
        /// </summary>
        public void Dispose()
        {
            //何もしない
        }

        /// <summary>
        /// Undo 読み込み
        /// </summary>
        /// <param name="read">読み込みするUndoBufferインスタンスが指すデータを含む領域</param>
        public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
        {
            this.UndoRead(read, et);
        }

        /// <summary>
        /// Undo 書き出し
        /// </summary>
        /// <param name="write">書き込みするUndoBufferインスタンスが指すデータを含む領域</param>
        public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
        {
            this.UndoWrite(write, et);
        }


        /// <summary>
        /// Undoの読み込みData[0～511]
        /// </summary>
        /// <param name="read">読み込みするPartnerBufferインスタンスが指すデータを含む領域</param>
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            //あえてメモリ確保してから読み込む
            PartnerBuffer p = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

            // Reads must mirror UndoWrite exactly: bool, int, a 16-width string decoded with et,
            // bool, three doubles, bool, then six 64-width ASCII strings. Any change in order or
            // width shifts every later field.
            isSendJpnYear = p.ReadBool();
            jpnFirstYear = p.ReadInt();
            jpnYearName = p.ReadString(et, 16);
            isSendTax = p.ReadBool();
            taxRate = p.ReadDouble();
            taxRate1 = p.ReadDouble();
            taxRate2 = p.ReadDouble();
            isSendNonpluFlag = p.ReadBool();
            // The six check strings take 6 × 64 = 384 bytes, so the eight fields before them must
            // fit in what remains of size.
            jan13_4 = p.ReadAsciiString(64);
            jan13_5 = p.ReadAsciiString(64);
            jan13_6 = p.ReadAsciiString(64);
            jan13_pc_4 = p.ReadAsciiString(64);
            jan13_plu = p.ReadAsciiString(64);
            jan8 = p.ReadAsciiString(64);

            //UndoBufferクラスインスタンスの解放
            p.Dispose();
        }

        /// <summary>
        /// Undoの書き出しData[0～511]
        /// </summary>
        /// <param name="write">書き込みするPartnerBufferインスタンスが指すデータを含む領域</param>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            //この関数を使いまわすためにはインスタンスごと新規生成しないといけない。
            PartnerBuffer p = PartnerBuffer.MakeAPartnerBuffer(size);

            // Field order and widths here define the record that UndoRead expects. A new field
            // must go at the same position in both methods, and the total must stay within size.
            p.WriteBool(isSendJpnYear);
            p.WriteInt(jpnFirstYear);
            p.WriteString(jpnYearName, et, 16);
            p.WriteBool(isSendTax);
            p.WriteDouble(taxRate);
            p.WriteDouble(taxRate1);
            p.WriteDouble(taxRate2);
            p.WriteBool(isSendNonpluFlag);
            p.WriteAsciiString(jan13_4, 64);
            p.WriteAsciiString(jan13_5, 64);
            p.WriteAsciiString(jan13_6, 64);
            p.WriteAsciiString(jan13_pc_4, 64);
            p.WriteAsciiString(jan13_plu, 64);
            p.WriteAsciiString(jan8, 64);
            // p is handed to write only after every field has been put in it, so write gets the
            // whole block in one call.
            write.WritePartnerBuffer(p);

            //UndoBufferクラスインスタンスの解放
            p.Dispose();
        }


        /// <summary>
        /// neo7設定プロパティからパートナー内部クラスデータを生成
        /// </summary>
        /// <param name="setting">設定情報がマッピングされたneo7Settingインスタンスへの参照変数</param>
        public void FromNeo7Setting(neo7Setting setting)
        {
            // Items are handled in list order, so a later item with the same id overwrites an
            // earlier one. Ids not tested below leave the fields alone, and each match also turns
            // on the matching isSend flag.
            foreach (neo7SettingItem item in setting.settings)
            {
                if (item.id == 31)
                {
                    isSendNonpluFlag = true;
                    StringBuilder datas = new StringBuilder();
                    // Splits the text into two-character groups joined by commas, so "4549"
                    // becomes "45,49" and an empty value becomes "". An odd length makes Substring
                    // throw ArgumentOutOfRangeException at the last character.
                    for (int i = 0; i < item.text.value.Length; i += 2)
                    {
                        datas.Append(item.text.value.Substring(i, 2));
                        // No comma follows the last pair: with length 4, i = 2 fails 2 < 2.
                        if (i < item.text.value.Length - 2)
                        {
                            datas.Append(',');
                        }
                    }
                    jan13_4 = datas.ToString();
                }
                if (item.id == 32)
                {
                    // Same two-character grouping as id 31, stored in jan13_5.
                    isSendNonpluFlag = true;
                    StringBuilder datas = new StringBuilder();
                    for (int i = 0; i < item.text.value.Length; i += 2)
                    {
                        datas.Append(item.text.value.Substring(i, 2));
                        if (i < item.text.value.Length - 2)
                        {
                            datas.Append(',');
                        }
                    }
                    jan13_5 = datas.ToString();
                }
                if (item.id == 33)
                {
                    // Same two-character grouping as id 31, stored in jan13_6.
                    isSendNonpluFlag = true;
                    StringBuilder datas = new StringBuilder();
                    for (int i = 0; i < item.text.value.Length; i += 2)
                    {
                        datas.Append(item.text.value.Substring(i, 2));
                        if (i < item.text.value.Length - 2)
                        {
                            datas.Append(',');
                        }
                    }
                    jan13_6 = datas.ToString();
                }
                // Id 54, out of numeric order, fills jan13_pc_4 with the same two-character
                // grouping.
                if (item.id == 54)
                {
                    isSendNonpluFlag = true;
                    StringBuilder datas = new StringBuilder();
                    for (int i = 0; i < item.text.value.Length; i += 2)
                    {
                        datas.Append(item.text.value.Substring(i, 2));
                        if (i < item.text.value.Length - 2)
                        {
                            datas.Append(',');
                        }
                    }
                    jan13_pc_4 = datas.ToString();
                }
                // Id 34 fills jan8, with each single character split off: "49" becomes "4,9". A
                // value of any length works here.
                if (item.id == 34)
                {
                    isSendNonpluFlag = true;
                    StringBuilder datas = new StringBuilder();
                    for (int i = 0; i < item.text.value.Length; i++)
                    {
                        datas.Append(item.text.value[i]);
                        if (i < item.text.value.Length - 1)
                        {
                            datas.Append(',');
                        }
                    }
                    jan8 = datas.ToString();
                }
                // The number is cast to int for jpnFirstYear, and the isSend flag is set so the
                // era is marked for sending.
                if (item.id == (uint)SystemSettingItems.JpnYear)
                {
                    isSendJpnYear = true;
                    jpnFirstYear = (int)item.number.value;
                }
                // The era name is taken as given, with no length check; UndoWrite later writes it
                // at width 16.
                if (item.id == (uint)SystemSettingItems.Gengo)
                {
                    isSendJpnYear = true;
                    jpnYearName = item.text.value;
                }
                // The value is in ten-thousandths: 800 gives 0.08 and 1000 gives 0.1. Rounding to
                // three decimals drops finer digits, so 1234 becomes 0.1234 and then 0.123.
                if (item.id == (uint)SystemSettingItems.TaxRate)
                {
                    isSendTax = true;
                    taxRate = Math.Round(item.number.value / 10000.0, 3);
                }
                // Same scaling and rounding as TaxRate, stored in taxRate1.
                if (item.id == (uint)SystemSettingItems.TaxRate1)
                {
                    isSendTax = true;
                    taxRate1 = Math.Round(item.number.value / 10000.0, 3);
                }
                // Same scaling and rounding as TaxRate, stored in taxRate2.
                if (item.id == (uint)SystemSettingItems.TaxRate2)
                {
                    isSendTax = true;
                    taxRate2 = Math.Round(item.number.value / 10000.0, 3);
                }
            }
        }
    }
}
