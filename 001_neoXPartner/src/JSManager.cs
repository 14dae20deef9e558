/*
 * Manages a partner's JavaScript function files through JSFile entries. A static cache of default
 * files is built once from the program's JS folder, with type number, id and caption taken from
 * each file name, and every new manager starts with copies of that cache. A file's id decides its
 * category: 1–10000 Message, 20001–21000 System, 21001–23000 DataSource, 23001–26000 Check and
 * 30001–32767 Item; the same ranges drive both new id assignment and classification of loaded
 * files. Undo data nests length-prefixed blocks: the manager writes a header with the count, then
 * each JSFile writes its own block.
 */
using neoXPartner;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace neoXPartner
{
    // =========================================
    //  JavaScriptファイル管理
    // =========================================
    public class JSManager : IUndoData ,IUndoWrite  , IDisposable
    {
        #region パブリック変数

        // パートナーの識別ID
        public string partnerId { 
            get { return guid.guid; }
            set { guid.guid = value; }
        }

        // JSファイル一覧
        public List<JSFile> jsFiles = new List<JSFile>();

        #endregion

        #region プライベート変数

        // パートナー識別ID
        private PartnerGUId guid = new PartnerGUId();

        /// <summary>
        /// Shared by all instances; null means not yet built, and after sz has run it is non-null
        /// even when the folder was missing.
        /// </summary>
        public static List<JSFile> defaultJsFiles;

        /// <summary>
        /// Header slice size used by both UndoWrite and UndoRead, so the file blocks start at the
        /// same place on both sides.
        /// </summary>
        private const
                int headSize = 128;


        #endregion

        // ---------------------------------
        //  コンストラクタ
        // ---------------------------------
        public JSManager()
        {
            // 初期状態のJSを読み込んでおく。
            if (defaultJsFiles == null)
            {
                // Only the first manager constructed scans the folder; later ones reuse the cached
                // list.
                sz();
            }
            // Each manager gets its own JSFile objects from Copy rather than the cached instances.
            defaultJsFiles.ForEach(js =>
            {
                jsFiles.Add(js.Copy());
            });
        }


        // =========================================
        //  equals値を比較
        // =========================================

        public override bool Equals(object obj)
        {
            // Only the file lists are compared, in order; the partner id is ignored.
            if (base.Equals(obj)) return true;

            JSManager m = obj as JSManager;
            if (m == null) return false;
            if (m.jsFiles.Count != jsFiles.Count) return false;
            for (int i = 0; i < jsFiles.Count; i++)
            {
                if (!jsFiles[i].Equals(m.jsFiles[i])) return false;
            }

            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // =========================================
        //  ディープコピーを返す
        // =========================================
        public JSManager Copy()
        {
            // The constructor already fills the new manager with the defaults, and CopyTo clears
            // them before copying this manager's files.
            JSManager jsm = new JSManager();
            CopyTo(jsm);
            return jsm;
        }

        public void CopyTo(JSManager jsm)
        {
            jsm.guid = guid.Copy();
            jsm.jsFiles.Clear();
            jsFiles.ForEach(js =>
            {
                jsm.jsFiles.Add(js.Copy());
            });
        }

        // =========================================
        //  アンドゥ操作用バッファ格納処理
        // =========================================
        public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
        {
            UndoWrite(write, et);
        }

        // =========================================
        //  アンドゥ操作用バッファ読込処理
        // =========================================
        public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
        {
            UndoRead(read, et);
        }

        // =========================================
        //  アンドゥ操作用保存処理
        // =========================================
        public void UndoWrite(
                PartnerBuffer write, EncodeTransfer et)
        {
            // Layout written: int length, then a headSize header with version 1 and the file
            // count, then one block per file from JSFile.UndoWrite; UndoRead expects exactly this
            // order.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(
                    headSize);
            // バージョン
            head.WriteInt(1);
            // カウント保存
            head.WriteInt(jsFiles.Count);
            pb.WritePartnerBuffer(head);
            head.Dispose();
            //----
            // 保存処理
            // ---
            jsFiles.ForEach(jsf =>
            {
                jsf.UndoWrite(pb, et);
            });
            // ----
            // 書き込み
            // ----
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        // =========================================
        //  アンドゥ操作の読み込み処理
        // =========================================
        public void UndoRead(
                PartnerBuffer read, EncodeTransfer et)
        {
            // --------
            // 長さ
            // --------
            int length = read.ReadInt();
            // Reading is bounded by the length prefix, so a bad file block cannot run past this
            // manager's data.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(
                    read, length);
            // The header slice comes off before the files; ver is read only to step past it, and
            // the count alone drives the loop.
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(
                    pb, headSize);
            // バージョン
            int ver = head.ReadInt();
            // データ数
            int count = head.ReadInt();
            head.Dispose();
            // ---
            // レイアウト読込
            // ---
            jsFiles.Clear();
            // The list is rebuilt from scratch, so the defaults added by the constructor do not
            // survive a read.
            for (int i = 0; i < count; i++)
            {
                JSFile jsf = new JSFile();
                jsf.UndoRead(pb, et);
                jsFiles.Add(jsf);
            }
            // ----
            pb.Dispose();
        }

        // =========================================
        //  Dispose
        // =========================================
        public void Dispose()
        {
            // Dispose only empties the list; the files themselves are not disposed.
            jsFiles.Clear();
        }

        // =========================================
        // neoXJSFileManagerからの変換処理
        // =========================================
        public void FromNeoXJSFileManager(neoXJSFileManager xjsfMng)
        {
            // Each converted file gets its category from its id inside FromNeoXJSFile.
            jsFiles.Clear();
            xjsfMng.jsFiles.ForEach(js =>
            {
                JSFile jsf = new JSFile();
                jsf.FromNeoXJSFile(js);
                jsFiles.Add(jsf);
            });
        }

        /// <summary>
        /// Only the js records are exported; jsType is not carried, because FromNeoXJSFile derives
        /// it again from the id.
        /// </summary>
        public neoXJSFileManager ToNeoXJsFileManager()
        {
            neoXJSFileManager xjsfMng = new neoXJSFileManager();
            jsFiles.ForEach(jsf =>
            {
                xjsfMng.jsFiles.Add(jsf.ToNeoXJsFile());
            });
            return xjsfMng;
        }

        /// <summary>
        /// JS機能変更の説明初期値を返す。
        /// </summary>
        public string GetDefaultDescription()
        {
            // Returns the first caption "JS Func" + n that no file uses, n from 1 to 9999; with
            // "JS Func1" taken the result is "JS Func2". If all are taken the unnumbered base is
            // returned.
            string defDesc = "JS Func";
            int no = 1;
            while (no < 10000)
            {
                string no1 = defDesc + no.ToString();
                bool isE = false;
                foreach (JSFile j1 in this.jsFiles)
                {
                    if (j1.js.caption == no1)
                    {
                        isE = true;
                        break;
                    }
                }
                if (isE) { }
                else return no1;
                no++;
            }
            return defDesc;
        }

        /// <summary>
        /// 使われていないIDを返す。
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetId( 
            JSTypeEnum type = JSTypeEnum.Item
            , List<int> exceptIds = null)
        {
            // These defaults stay in force for a type the switch does not list, widening the
            // search to the whole int range.
            int fromId = Int32.MinValue;
            int toId = Int32.MaxValue;
            switch (type)
            {
                case JSTypeEnum.Item:
                    fromId = 30001;
                    toId = 32767;
                    break;

                case JSTypeEnum.System:
                    fromId = 20001;
                    toId = 21000;
                    break;

                case JSTypeEnum.Message:
                    fromId = 1;
                    toId = 10000;
                    break;

                case JSTypeEnum.DataSource:
                    fromId = 21001;
                    toId = 23000;
                    break;

                case JSTypeEnum.Check:
                    fromId = 23001;
                    toId = 26000;
                    break;
            }
            // Scans the type's range upward and returns the first id neither excluded nor used by
            // any file of any type; for Item with 30001 and 30002 used the result is 30003. When
            // the whole range is taken the result is 0.
            int no = fromId;
            while (no <= toId)
            {
                // #2557 除外IDの場合は、setp
                if (exceptIds != null && exceptIds.Contains(no))
                {
                    // nop
                }
                else
                {
                    bool isUsed = false;
                    foreach (JSFile j1 in this.jsFiles)
                    {
                        if (j1.js.id == no)
                        {
                            isUsed = true;
                            break;
                        }
                    }
                    if (isUsed)
                    {
                        // continue
                    }
                    // #2557 使用できるIDを返す。
                    else return no;
                }
                no++;
            }
            return 0;
        }

        public List<JSFile> GetJSFiles(params JSTypeNoEnum[] typeNos)
        {
            // Keeps files whose typeNo is among the arguments, in list order; no arguments give an
            // empty list. The returned list holds the same JSFile objects, not copies.
            List<JSTypeNoEnum> typeList = new List<JSTypeNoEnum>(typeNos);
            List<JSFile> outJSList = new List<JSFile>();
            jsFiles.ForEach(js =>
            {
                if (typeList.Contains(js.js.typeNo))
                {
                    outJSList.Add(js);
                }
            });
            return outJSList;
        }

        // =========================================================
        // JSFileのIdを置換する。
        // 【神の箱データ変換】#23427
        // =========================================================
        public void ReplaceJsFileId(int oldId, int newId)
        {
            // The return ends only the current lambda call, so ForEach goes on and every file with
            // oldId gets newId.
            jsFiles.ForEach(jsf =>
            {
                if (jsf.js.id == oldId)
                {
                    jsf.js.id = newId;
                    return;
                }
            });
        }

        //*@20190402 外部JSファイルチェックライブラリ
        // =========================================
        //  プログラムリソースよりアップグレードの
        //  為の構築
        // =========================================
        internal static void sz()
        {
            // The cache is assigned before the folder check, so a missing folder still leaves an
            // empty non-null list and the constructor does not scan again.
            defaultJsFiles = new List<JSFile>();
            string exeJspath = PartnerPath.GetExeJSPath();
            DirectoryInfo dirJSFile = new DirectoryInfo(exeJspath);
            if (!dirJSFile.Exists) { return; }
            EncodeTransfer et = DataCenter.GetET();
            FileInfo[] jsFiles = dirJSFile.GetFiles();
            foreach (FileInfo f1 in jsFiles)
            {
                // The extension test is an exact, case-sensitive string comparison, so only files
                // ending in ".js" are taken.
                if (f1.Extension != ".js") continue;
                // A failure on one file drops only that file and the scan goes on with the next.
                try
                {
                    string jsFullPath = f1.FullName;
                    string jsName = Path.GetFileNameWithoutExtension(jsFullPath);
                    // Names not in the bracketed form give null and are skipped; for example
                    // "[3-30005]Calc" gives caption "Calc", id 30005 and type number 3.
                    Tuple<string, int, int> t1 = JSFile.ExtractData(jsName);
                    if (t1 == null) continue; // プログラムJSファイルデータでない
                    string caption = t1.Item1;
                    // The caption is cut to 32 as measured by EncodeTransfer.SubString.
                    caption = et.SubString(caption, 32);
                    JSFile jsf = new JSFile();
                    jsf.js.caption = caption;
                    jsf.js.id = t1.Item2;
                    jsf.js.typeNo = (JSTypeNoEnum)t1.Item3;
                    // システム機能?
                    if (jsf.js.id >= 20001
                            && jsf.js.id <= 21000)
                    {
                        jsf.jsType = JSTypeEnum.System;
                    }
                    // メッセージ?
                    if (jsf.js.id >= 1
                            && jsf.js.id <= 10000)
                    {
                        jsf.jsType = JSTypeEnum.Message;
                    }
                    // 項目機能?
                    if (jsf.js.id >= 30001
                            && jsf.js.id <= 32767)
                    {
                        jsf.jsType = JSTypeEnum.Item;
                    }
                    // データソース処理Id
                    if (jsf.js.id >= 21001
                            && jsf.js.id <= 23000)
                    {
                        jsf.jsType = JSTypeEnum.DataSource;
                    }
                    // チェック処理Id
                    if (jsf.js.id >= 23001
                            && jsf.js.id <= 26000)
                    {
                        jsf.jsType = JSTypeEnum.Check;
                    }
                    // -------
                    // データを読み込む。
                    // -------
                    jsf.js.data = File.ReadAllBytes(jsFullPath);
                    defaultJsFiles.Add(jsf);
                }
                catch (Exception ex)
                {
                }
            }
        }

    }

    // ==========================================
    // Javascriptファイル
    // ==========================================
    public class JSFile : IUndoWrite , IDisposable 
    {

        #region パブリック変数

        public neoXJSFile js = new neoXJSFile();

        // Jsファイルタイプ
        public JSTypeEnum jsType = JSTypeEnum.Item;

        #endregion

        // ----------------------------
        //  コンストラクタ
        // ---------------------------
        public JSFile()
        {
        }

        // ----------------------------
        // equalsの比較
        // ----------------------------
        public override bool Equals(object obj)
        {
            // Equal only when both the record and jsType match.
            if (base.Equals(obj)) return true;

            JSFile m = obj as JSFile;
            if (m == null) return false;
            if (!m.js.Equals(js)) return false;
            if (m.jsType != this.jsType) return false;
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        // ----------------------------
        //  文字列で出力
        // ----------------------------
        public override string ToString()
        {
            return js.caption;
        }

        // ----------------------------
        //  ディープコピー
        // ----------------------------
        public JSFile Copy()
        {
            JSFile jsf = new JSFile();
            CopyTo(jsf);
            return jsf;
        }

        public void CopyTo(JSFile jsf)
        {
            jsf.js = js.Copy();
            jsf.jsType = jsType;
        }

        // -----------------------
        // 保存処理
        // -----------------------
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            // Block layout: int length, then the record, then one byte for jsType; UndoRead reads
            // them back in that order.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            js.Write(pb, et);
            // タイプを保存
            pb.WriteByte((byte)jsType);
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        // -----------------------
        // 読み込み処理
        // -----------------------
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            int bufLen = read.ReadInt();
            // The sub-buffer keeps reading inside this file's block, and the type byte is read
            // after the record.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, bufLen);
            js.Read(pb, et);
            // タイプを読込み
            jsType = (JSTypeEnum)pb.ReadByte();
            pb.Dispose();
        }

        public void Dispose()
        {
        }

        // -----------------------------
        // neoXJSFileからの変換処理
        // -----------------------------
        public void FromNeoXJSFile(neoXJSFile xjsf)
        {
            // The category follows the id ranges; an id in none of them leaves jsType as it was,
            // which is Item for a new JSFile.
            js = xjsf.Copy();
            int id = xjsf.id;
            // メッセージ?
            if (id >= 1
                    && id <= 10000)
            {
                this.jsType = JSTypeEnum.Message;
            }
            // システム機能?
            if (id >= 20001
                    && id <= 21000)
            {
                this.jsType = JSTypeEnum.System;
            }
            // データソース処理
            if (id >= 21001
                    && id <= 23000)
            {
                this.jsType = JSTypeEnum.DataSource;
            }
            // チェック処理
            if (id >= 23001
                    && id <= 26000)
            {
                this.jsType = JSTypeEnum.Check;
            }
            // 項目機能?
            if (id >= 30001
                    && id <= 32767)
            {
                this.jsType = JSTypeEnum.Item;
            }
        }

        // -------------------------------
        // neoXJSFile変換処理
        // -------------------------------
        public neoXJSFile ToNeoXJsFile()
        {
            return js.Copy();
        }

        //*@JSファイル
        public bool ImportUseExistEnable(JSFile jsf)
        {
            // The copy takes this file's id so the id plays no part in the comparison; true means
            // the imported file matches this one in record and type otherwise.
            JSFile tmp = jsf.Copy();
            tmp.js.id = js.id;
            return Equals(tmp);
        }

        //*@20190402 外部JSファイルチェックライブラリ
        public static Tuple<string,int, int> ExtractData(string inputFileName)
        {
            // Group 1 is the type number, group 2 the id and group 3 the caption; the match is not
            // anchored, so text before the bracket is allowed.
            string pattern = @"\[(\d+)-(\d+)\](.+)";
            Match match = Regex.Match(inputFileName, pattern);
            if (match.Success)
            {
                try
                {
                    // Digits too large for an int make Parse throw, which is turned into null
                    // below.
                    int id = Int32.Parse(match.Groups[2].Value);
                    int typeNo = Int32.Parse(match.Groups[1].Value);
                    string cap = match.Groups[3].Value;
                    return new Tuple<string,int, int>(cap,id, typeNo);
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
    }
}
