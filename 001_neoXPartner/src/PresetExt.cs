/*
 * Holds a group id and a list of typed extension entries, each made of a type byte, a width byte
 * and a string. It writes them to and reads them from an undo buffer. UndoWrite and UndoRead must
 * keep the same field order and widths, because the reader relies on the length prefix and the
 * stored widths to find each field.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// PresetRowクラスが1724byteになってしまっており、プリセットの一行ずつをベクタにして確保しているコードがあり、メモリー確保できずに落ちてしまう。
    /// PartnerTypeを増やして上記の現状を解消できるが、ラベルのソートコードを編集する工数の方が多いので、沢山の項目をもち、読み書きする中身に種類があるPresetRowは別の方法で対応する。
    /// 利点欠点
    /// ・欠点：マスター編集ファイルの形式が大きく変わってしまう。
    /// ・欠点：PresetRowクラスは大きな作業が必要。(pr.pn.dataの作成処理、アドレスを直接触るマクロ処理、プリンタスケジューラでの印刷データ処理等)
    /// ・欠点：機能追加毎にコードが発生しConvert変換テーブルが膨れ上がってしまう。
    /// ・欠点：新プリセットと旧プリセットの共存用独自コード v5指定の時は新プリセットになるが、モジュール直下のコードを省略して割り込めないか思案。
    /// ・欠点：v8以降、異なる型が混在する場合、ReadTailでマスターコンバート用フラグを意識したダミー領域の読み飛ばし枝分かれが発生。
    /// ・利点：メモリー超過の問題を無や最小にできた。
    /// ・利点：独自プリセットを気兼ねなく増やせる。
    /// </summary>
    public class PresetRowExt : IUndoWrite, IDisposable
    {
        public string GetData(byte extType)
        {
            foreach (var ext in extList)
            {
                // Returns the data of the first entry with that type, or an empty string when no
                // entry has it.
                if (ext.type == extType) return ext.data;
            }
            return "";
        }
        public PresetRowExt Copy()
        {
            PresetRowExt pr = new PresetRowExt();
            this.CopyTo(pr);
            return pr;
        }
        public void CopyTo(PresetRowExt pr)
        {
            pr.groupId = this.groupId;
            // The target's entries are cleared and rebuilt as new PresetExt objects, so later
            // edits to one row's entries do not show in the other row.
            pr.extList.Clear();
            foreach (var src in extList)
            {
                var extParam = new PresetExt();
                extParam.type = src.type;
                extParam.length = src.length;
                extParam.data = src.data;
                pr.extList.Add(extParam);
            }
        }

        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            // Fields go into a separate buffer first, so their total length is known and can be
            // written ahead of them. UndoRead uses that length to cut out exactly this record.
            PartnerBuffer newBuffer = PartnerBuffer.MakeAPartnerBuffer();

            newBuffer.WriteShort(groupId);
            newBuffer.WriteInt(extList.Count);
            foreach (PresetExt ext in extList)
            {
                newBuffer.WriteByte(ext.type);
                newBuffer.WriteByte(ext.length);  //dataのウィズ。可変長。引数等増やした時にext.dataを横に拡げたく用意
                newBuffer.WriteString(ext.data, et,ext.length);  //dataのウィズに切り替え可変長
            }

            //書き込み
            write.WriteInt((int)newBuffer.Length);
            write.WritePartnerBuffer(newBuffer);
            newBuffer.Dispose();
        }
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            uint bufferLen = read.ReadUint();
            PartnerBuffer newBuffer = PartnerBuffer.MakeAPartnerBuffer(read, bufferLen, false);

            // Reads in the order UndoWrite wrote: group id, entry count, then type, width and text
            // for each entry. The list is cleared first so old entries never mix with the ones
            // read.
            groupId = newBuffer.ReadShort();
            int count = newBuffer.ReadInt();
            extList.Clear();
            for (int i = 0; i < count; i++)
            {
                PresetExt ext = new PresetExt();
                ext.type = newBuffer.ReadByte();
                ext.length = newBuffer.ReadByte();  //dataのウィズ
                ext.data = newBuffer.ReadString(et, ext.length);  //dataのウィズを引数として与える
                extList.Add(ext);
            }
            newBuffer.Dispose();
        }

        public void Dispose()
        { 
        }

        public override string ToString()
        {
            return string.Format("Group:{0} - extCount:{1} ", groupId, extList.Count);
        }

        #region メンバ
        public short groupId = 0;
        public List<PresetExt> extList = new List<PresetExt>();
        public class PresetExt
        {
            public byte type;
            public byte length;
            public string data = "";
        }
        #endregion
    }
}
