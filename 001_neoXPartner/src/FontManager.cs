/*
 * Keeps three views of the extra fonts in step: the list read back from the font DLL in fonts, and
 * the user and custom font lists that own the files on disk. After loading or unloading, instance
 * methods call RefreshFontList so GetFont and ContainFontId reflect the DLL. User fonts are made
 * in two steps: AddCreateUserFont queues requests, then DoCreateUserFont builds, loads and
 * registers each one and points the requesting item at its new number. Other methods carry fonts
 * to and from other data, the neoXFontManager file form and the undo buffer, and renumbering
 * rewrites the number stored in the font file itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// パートナーデータのフォント管理
    /// 
    /// fonts は DLL に読み込まれているフォントの一覧。ユーザーフォント（作成したフォント、番号 10000～）と
    /// カスタムフォント（取り込んだフォントファイル、番号 9000～9999）はファイルとして
    /// PartnerPath.GetUserProgramGUIDFontPath() に置き、その一覧を userFontManager / customFontManager で持つ。
    /// フォントファイルのメタ部（先頭 64 バイト）は、0: フォント名（32 バイト）、56: フォント番号（uint）、
    /// 60: 幅（ushort）、62: 高さ（ushort）をビッグエンディアンで持つ。
    /// </summary>
    public class FontManager : IUndoData, IDisposable
    {
        public enum ExtFontTypeEnum
        {
            User,
            Custom,
        }

        /// <summary>
        /// IsFontFile rejects files of this length or shorter.
        /// </summary>
        private const int metaSize = 64;
        private const int metaNameLength = 32;
        private const int metaIdOffset = 56;

        /// <summary>
        /// One request queued by AddCreateUserFont; xitem is the item whose fontNo is replaced once
        /// its font has been built.
        /// </summary>
        private class CreateUserFontRequest
        {
            public neoXItemFont xitem;
            public string fontName;
            public int fontSize;
            public string fontString;
            public bool isVerText;
            public CreateFontType type;
            public EncodeTransfer et;
        }

        /// <summary>
        /// Shared by every instance and guarded by lock in GetFont(string, float); nothing in this
        /// class removes or disposes the cached fonts.
        /// </summary>
        private static Dictionary<string, Font> systemFonts = new Dictionary<string, Font>();

        /// <summary>
        /// When null, MakeCreateDataType stops after its reset, MergAllUserFont and
        /// DeleteNotUsedUserFont do nothing, and ResetFontNo uses this class's ReplaceFontNo.
        /// </summary>
        public PartnerData owner = null;
        public PartnerGUId guid = new PartnerGUId();
        public List<NeoFont> fonts = new List<NeoFont>();
        public UserFontManager userFontManager = new UserFontManager();
        public CustomFontManager customFontManager = new CustomFontManager();

        /// <summary>
        /// Filled by AddCreateUserFont, emptied by InitCreateUserFont and at the end of
        /// DoCreateUserFont.
        /// </summary>
        private List<CreateUserFontRequest> createRequests = new List<CreateUserFontRequest>();
        private bool isDisposed = false;

        public string partnerId
        {
            get { return guid.guid; }
            set { guid.guid = value; }
        }

        #region フォント番号

        /// <summary>
        /// Custom numbers run from font_FontNoCustom up to but not including font_FontNoUser, user
        /// numbers from font_FontNoUser upward, and printer numbers from 1 up to just below
        /// font_FontNoCustom.
        /// </summary>
        public static bool IsCustomFontId(int id)
        {
            return id >= neoXConst.font_FontNoCustom && id < neoXConst.font_FontNoUser;
        }

        public static bool IsUserFontId(int id)
        {
            return id >= neoXConst.font_FontNoUser;
        }

        public static bool IsPrinterFontId(int id)
        {
            return id > 0 && id < neoXConst.font_FontNoCustom;
        }

        /// <summary>
        /// 使われていない最小の番号（DLL 読込済み、管理中、exceptIds のいずれにも無いもの）
        /// </summary>
        public int GetANewFontId(ExtFontTypeEnum type, List<int> exceptIds = null)
        {
            // The user range ends at font_FontNoMax inclusive and the custom range just below
            // font_FontNoUser. Numbers are tried upward and the first free one is returned; 0
            // means the range is full. Example with the user range starting at 10000: if 10000 and
            // 10001 are in use and exceptIds holds 10002, the result is 10003.
            int start = type == ExtFontTypeEnum.User ? neoXConst.font_FontNoUser : neoXConst.font_FontNoCustom;
            int end = type == ExtFontTypeEnum.User ? neoXConst.font_FontNoMax : neoXConst.font_FontNoUser - 1;
            for (int id = start; id <= end; id++)
            {
                if (exceptIds != null && exceptIds.Contains(id)) continue;
                if (ContainFontId(id)) continue;
                return id;
            }
            return 0;
        }

        public bool ContainFontId(int id)
        {
            // A number counts as taken if the DLL has it loaded or either list holds it, even when
            // its file is not loaded.
            return GetFont(id) != null || userFontManager.GetFontDataType(id) != null || customFontManager.GetFontFile(id) != null;
        }

        public NeoFont GetFont(int fontNo)
        {
            foreach (NeoFont f in fonts)
            {
                if (f.id == fontNo) return f;
            }
            return null;
        }

        public bool IsOutlineFont(neoXItemFont font)
        {
            NeoFont f = GetFont(font.fontNo);
            // False when the number is not loaded in the DLL.
            return f != null && f.isOutLine;
        }

        /// <summary>
        /// ユーザー／カスタムフォントのファイル名（無い場合は ""）
        /// </summary>
        public string GetFontFile(int id)
        {
            // The user list is checked before the custom list.
            CreateFontDataType ct = userFontManager.GetFontDataType(id);
            if (ct != null) return ct.fileName;
            FontFileId ff = customFontManager.GetFontFile(id);
            if (ff != null) return ff.fileName;
            return "";
        }

        public string GetANewFontFileFullName()
        {
            string path = PartnerPath.GetUserProgramGUIDFontPath();
            // The folder is created when needed, and a GUID file name keeps each new file from
            // colliding with existing ones.
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            return path + "\\" + Guid.NewGuid().ToString() + ".fnt";
        }

        #endregion

        #region Windows フォント

        public static Font GetFont(string fontName, float size)
        {
            // The key joins name and size, e.g. "Arial" at 12 gives "Arial/12", so each pair is
            // built once and then reused.
            string key = fontName + "/" + size.ToString();
            // The lock keeps the check and the add together when several threads ask for fonts at
            // once.
            lock (systemFonts)
            {
                Font f;
                if (!systemFonts.TryGetValue(key, out f))
                {
                    f = new Font(fontName, size);
                    systemFonts[key] = f;
                }
                return f;
            }
        }

        /// <summary>
        /// 実際に使われるフォント名（縦書きの場合は "@" 付き）
        /// </summary>
        public static string GetFontName(string fontName, float size, bool isVerText)
        {
            // Font.Name is the family the system actually resolved, which can differ from fontName
            // when that family is not installed.
            string name = GetFont(fontName, size).Name;
            return isVerText ? "@" + name : name;
        }

        /// <summary>
        /// プログラム組込みのフォント（UD フォント、システムフォントフォルダのフォント）を DLL に読み込む
        /// </summary>
        public static void InitProgramFont()
        {
            // A failure here is logged and does not stop the files in the system font folder from
            // being loaded.
            try
            {
                UDFontManager.InitUDFont(new Dictionary<string, int>());
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("init ud font: " + ex.Message, LogType.Except);
            }
            string sysPath = PartnerPath.GetUserProgramSysFont();
            if (Directory.Exists(sysPath))
            {
                foreach (string file in Directory.GetFiles(sysPath, "*.fnt"))
                {
                    // Each *.fnt file is loaded into the DLL; no instance's fonts list is
                    // refreshed here.
                    DalvenexFontAndBarcodeAPI.LoadFont(file);
                }
            }
        }

        #endregion

        #region フォントファイル

        public static bool IsFontFile(string fileName)
        {
            try
            {
                FileInfo fi = new FileInfo(fileName);
                // Missing files and files of 64 bytes or less are rejected before any read.
                if (!fi.Exists || fi.Length <= metaSize) return false;
                string name;
                int id;
                ushort w, h;
                GetFontInfo(fileName, out name, out id, out w, out h, DataCenter.GetET());
                // The number must be 1 to 65535; any exception while reading also gives false.
                return id > 0 && id <= ushort.MaxValue;
            }
            catch
            {
                return false;
            }
        }

        public static void GetFontInfo(string fileName, out string fontName, out int id, out ushort width, out ushort height, EncodeTransfer et)
        {
            // Only the meta part at the start of the file is read.
            byte[] meta = new byte[metaSize];
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                fs.Read(meta, 0, metaSize);
            }
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(meta);
            // VarToByte.DataEndian is a shared setting; it is switched to big-endian for these
            // reads and restored in finally, so other code keeps its setting even if a read
            // throws.
            DataEndian old = VarToByte.DataEndian;
            VarToByte.DataEndian = DataEndian.BigEndian;
            try
            {
                fontName = pb.ReadString(et, metaNameLength);
                // The bytes between the name and offset 56 are skipped.
                pb.Position = metaIdOffset;
                id = (int)pb.ReadUint();
                width = pb.ReadUshort();
                height = pb.ReadUshort();
            }
            finally
            {
                VarToByte.DataEndian = old;
                pb.Dispose();
            }
        }

        /// <summary>
        /// フォントファイルのメタ部のフォント番号を書き換える
        /// </summary>
        public static void SetFontFileId(string fileName, int id)
        {
            // The number becomes four big-endian bytes (10001 gives 00 00 27 11), and the shared
            // endian setting is restored before the file is opened.
            DataEndian old = VarToByte.DataEndian;
            VarToByte.DataEndian = DataEndian.BigEndian;
            byte[] b = VarToByte.ToBytes((uint)id);
            VarToByte.DataEndian = old;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite))
            {
                // Only bytes 56 to 59 are overwritten; the rest of the file stays as it is.
                fs.Position = metaIdOffset;
                fs.Write(b, 0, b.Length);
            }
        }

        /// <summary>
        /// fs2 の文字がすべて fs1 に含まれるか
        /// </summary>
        public static bool IncludeString(string fs1, string fs2)
        {
            // An empty fs2 gives true, and a character repeated in fs2 needs only one copy in fs1.
            foreach (char c in fs2)
            {
                if (fs1.IndexOf(c) < 0) return false;
            }
            return true;
        }

        /// <summary>
        /// fs1 に、fs1 に無い fs2 の文字を追加した文字列
        /// </summary>
        public static string MergeString(string fs1, string fs2)
        {
            // The builder's current text is searched, so a character repeated in fs2 is added
            // once. Example: "abc" merged with "bccd" gives "abcd".
            System.Text.StringBuilder sb = new System.Text.StringBuilder(fs1);
            foreach (char c in fs2)
            {
                if (sb.ToString().IndexOf(c) < 0) sb.Append(c);
            }
            return sb.ToString();
        }

        #endregion

        #region DLL への読込

        private void RefreshFontList()
        {
            // Replaces fonts with the DLL's current list.
            fonts = DalvenexFontAndBarcodeAPI.GetFontList(DataCenter.GetET());
        }

        public int LoadFont(string fileName)
        {
            int id = DalvenexFontAndBarcodeAPI.LoadFont(fileName);
            RefreshFontList();
            return id;
        }

        /// <summary>
        /// DLL から外す。isDeleteFile の時は一覧からも外してファイルを削除する
        /// </summary>
        public void UnloadUserFont(int fontNo, bool isDeleteFile)
        {
            DalvenexFontAndBarcodeAPI.UnloadFont(fontNo);
            // Without isDeleteFile the entry stays in userFontManager, so ContainFontId still
            // counts the number as taken.
            if (isDeleteFile)
            {
                userFontManager.Remove(fontNo, true);
            }
            RefreshFontList();
        }

        public void UnloadCustomFont(int id, bool isDeleteFile)
        {
            DalvenexFontAndBarcodeAPI.UnloadFont(id);
            // Unlike UnloadUserFont, the entry goes to Remove in both cases, with isDeleteFile
            // passed on.
            customFontManager.Remove(id, isDeleteFile);
            RefreshFontList();
        }

        /// <summary>
        /// このデータのユーザー／カスタムフォントを DLL から外し、一覧を空にする
        /// </summary>
        public void UnloadAllUserAndCustomFont(bool isDeleteFile)
        {
            foreach (CreateFontDataType ct in userFontManager.fonts)
            {
                DalvenexFontAndBarcodeAPI.UnloadFont(ct.fontNo);
            }
            foreach (FontFileId ff in customFontManager.fonts)
            {
                DalvenexFontAndBarcodeAPI.UnloadFont(ff.id);
            }
            // Init is used when the files are to be deleted; otherwise the lists are only cleared.
            if (isDeleteFile)
            {
                userFontManager.Init();
                customFontManager.Init();
            }
            else
            {
                userFontManager.fonts.Clear();
                customFontManager.fonts.Clear();
            }
            RefreshFontList();
        }

        /// <summary>
        /// DLL に読み込まれているユーザー／カスタムフォントを（どのデータの物でも）すべて外す
        /// </summary>
        public void UnloadDLLUserAndCustomFont()
        {
            // Walks the DLL's own list, not fonts or this data's lists, so fonts loaded for any
            // data are taken out.
            foreach (NeoFont f in DalvenexFontAndBarcodeAPI.GetFontList(DataCenter.GetET()))
            {
                if (f.IsUserFont() || f.IsCustomFont())
                {
                    DalvenexFontAndBarcodeAPI.UnloadFont(f.id);
                }
            }
            RefreshFontList();
        }

        /// <summary>
        /// DLL のユーザー／カスタムフォントをこのデータの物に入れ替える
        /// </summary>
        public void ReloadDLLUserAndCustomFont()
        {
            UnloadDLLUserAndCustomFont();
            // Custom fonts are loaded before user fonts.
            foreach (FontFileId ff in customFontManager.fonts)
            {
                DalvenexFontAndBarcodeAPI.LoadFont(ff.fileName);
            }
            foreach (CreateFontDataType ct in userFontManager.fonts)
            {
                DalvenexFontAndBarcodeAPI.LoadFont(ct.fileName);
            }
            RefreshFontList();
        }

        /// <summary>
        /// 元に戻すデータのカスタムフォントをファイルに書き戻して読み込み、このデータの物にする
        /// </summary>
        public void AppendCustomFont(CustomFontManager cfm)
        {
            // Pending undo data is written to the entry's file first and then cleared, so the file
            // holds the font. The entry moves into this manager, and cfm is emptied afterwards so
            // the two managers do not share entries.
            foreach (FontFileId ff in cfm.fonts)
            {
                if (ff.undoData != null) ff.WriteToFile();
                ff.undoData = null;
                DalvenexFontAndBarcodeAPI.LoadFont(ff.fileName);
                customFontManager.fonts.Add(ff);
            }
            cfm.fonts.Clear();
            RefreshFontList();
        }

        public void AppendUserFont(UserFontManager ufm)
        {
            // The same steps as AppendCustomFont, using the user entries' undoFontData.
            foreach (CreateFontDataType ct in ufm.fonts)
            {
                if (ct.undoFontData != null) ct.WriteToFile();
                ct.undoFontData = null;
                DalvenexFontAndBarcodeAPI.LoadFont(ct.fileName);
                userFontManager.fonts.Add(ct);
            }
            ufm.fonts.Clear();
            RefreshFontList();
        }

        #endregion

        #region ユーザーフォント作成

        public void InitCreateUserFont()
        {
            createRequests.Clear();
        }

        public void AddCreateUserFont(neoXItemFont xitem, string fontName, int fontSize, string fontString, bool isVerText, CreateFontType type, EncodeTransfer et)
        {
            CreateUserFontRequest r = new CreateUserFontRequest();
            r.xitem = xitem;
            r.fontName = fontName;
            r.fontSize = fontSize;
            r.fontString = fontString;
            r.isVerText = isVerText;
            r.type = type;
            r.et = et;
            createRequests.Add(r);
        }

        /// <summary>
        /// 登録された依頼ごとにフォントファイルを作成して読み込み、項目のフォント番号を新しい番号にする
        /// </summary>
        public void DoCreateUserFont(Form form)
        {
            // The form's cursor is saved and restored in finally, so it comes back even if a build
            // throws.
            Cursor old = form != null ? form.Cursor : null;
            if (form != null) form.Cursor = Cursors.WaitCursor;
            try
            {
                List<int> newIds = new List<int>();
                foreach (CreateUserFontRequest r in createRequests)
                {
                    // newIds holds every number handed out in this call, including ones whose
                    // build failed, so two requests never get the same number.
                    int id = GetANewFontId(ExtFontTypeEnum.User, newIds);
                    newIds.Add(id);
                    string fileName = GetANewFontFileFullName();

                    NeoFont font = new NeoFont();
                    font.id = id;
                    font.name = r.fontName;
                    font.size = r.fontSize;
                    // Ascii and Price map to their own attributes; every other type becomes
                    // Normal.
                    font.attribute = r.type == CreateFontType.Ascii ? FontAttribute.Ascii
                        : r.type == CreateFontType.Price ? FontAttribute.Price : FontAttribute.Normal;
                    // The text is encoded with the request's EncodeTransfer, and the byte count
                    // and that encoder's code page go along with it.
                    byte[] str = r.et.GetBytes(r.fontString);
                    DalvenexFontAndBarcodeAPI.CreateFont(font, fileName, str, str.Length, r.et.ec.CodePage, r.isVerText);
                    // On failure the request is skipped: nothing is registered and the item keeps
                    // its old font number.
                    if (DalvenexFontAndBarcodeAPI.createResult != true) continue;

                    CreateFontDataType ct = new CreateFontDataType();
                    ct.isVerText = r.isVerText;
                    ct.type = r.type;
                    ct.fontNo = id;
                    ct.fontName = r.fontName;
                    ct.fontSize = r.fontSize;
                    ct.fontString = r.fontString;
                    ct.fileName = fileName;
                    DalvenexFontAndBarcodeAPI.LoadFont(fileName);
                    userFontManager.fonts.Add(ct);
                    // fontNo is a short, so the number is cast when it is stored on the item.
                    r.xitem.fontNo = (short)id;
                }
                // Requests are dropped after the loop whether or not each build succeeded.
                createRequests.Clear();
                RefreshFontList();
            }
            finally
            {
                if (form != null) form.Cursor = old;
            }
        }

        /// <summary>
        /// 読み込んだユーザーフォントの作成情報（フォント名、サイズ、種類、文字、縦書き）を
        /// DLL のフォント情報と、それを使う項目から作り直す。縦書きフォントを使う文字項目は縦書きにする
        /// </summary>
        public void MakeCreateDataType(EncodeTransfer et)
        {
            // For each entry whose number is loaded, a leading "@" in the DLL's name marks
            // vertical text. It is stripped to get the family name, and the size is rounded, so
            // 10.6 becomes 11.
            foreach (CreateFontDataType ct in userFontManager.fonts)
            {
                NeoFont nf = GetFont(ct.fontNo);
                if (nf != null && nf.name != null)
                {
                    ct.isVerText = nf.name.StartsWith("@");
                    ct.fontName = ct.isVerText ? nf.name.Substring(1) : nf.name;
                    ct.fontSize = (int)Math.Round(nf.size);
                }
                // fontString is cleared for every entry, loaded or not, and rebuilt below from the
                // items' text.
                ct.fontString = "";
            }
            // Without an owner there are no items to read, so the strings stay empty.
            if (owner == null) return;
            foreach (Layout lyt in owner.layoutManager.layouts)
            {
                foreach (ChildLayout clyt in lyt.childLayouts)
                {
                    foreach (LayoutItemBase item in clyt.items)
                    {
                        IMyFont mf = item as IMyFont;
                        if (mf == null) continue;
                        CreateFontDataType ct = userFontManager.GetFontDataType(mf.myFont.fontNo);
                        if (ct == null) continue;
                        // When several items use one font, the last item visited sets the type.
                        ct.type = item.GetItemCreateFontType();
                        // The item's inputData is used, or defaultText when that is null or empty;
                        // the characters are merged into the font's string.
                        string data = string.IsNullOrEmpty(item.inputData) ? item.defaultText : item.inputData;
                        ct.fontString = MergeString(ct.fontString, data ?? "");
                        TextItem txt = item as TextItem;
                        // A text item that uses a vertical font is switched to vertical text.
                        if (txt != null && ct.isVerText) txt.isVerText = true;
                    }
                }
            }
        }

        #endregion

        #region 統合・削除

        public void MergUserFont(Layout lyt)
        {
            // Each user font number maps to a single entry that pairs this layout's id with the
            // items using that font, the same shape MergAllUserFont passes for all layouts.
            Dictionary<int, List<Tuple<int, List<neoXItemFont>>>> dic = new Dictionary<int, List<Tuple<int, List<neoXItemFont>>>>();
            foreach (KeyValuePair<int, List<neoXItemFont>> kv in lyt.GetAllItemUserFontInfo())
            {
                dic[kv.Key] = new List<Tuple<int, List<neoXItemFont>>>() { new Tuple<int, List<neoXItemFont>>(lyt.header.id, kv.Value) };
            }
            DalvenexFontAndBarcodeAPI.MergFonts(dic, this);
        }

        /// <summary>
        /// 全レイアウトのユーザーフォントを統合し、フォント番号が変わったレイアウトのIDを返す
        /// </summary>
        public List<int> MergAllUserFont()
        {
            if (owner == null) return new List<int>();
            return DalvenexFontAndBarcodeAPI.MergFonts(owner.layoutManager.GetAllItemUserFontInfo(), this);
        }

        public void MergeUserFont()
        {
            MergAllUserFont();
        }

        /// <summary>
        /// どの項目にも使われていないユーザーフォントを外して削除する
        /// </summary>
        public void DeleteNotUsedUserFont()
        {
            if (owner == null) return;
            // used is keyed by font number, so a user font missing from its keys is used by no
            // item.
            Dictionary<int, List<Tuple<int, List<neoXItemFont>>>> used = owner.layoutManager.GetAllItemUserFontInfo();
            // The loop runs backwards because UnloadUserFont removes the entry from the list,
            // which would shift the indexes of later entries.
            for (int i = userFontManager.fonts.Count - 1; i >= 0; i--)
            {
                int no = userFontManager.fonts[i].fontNo;
                if (!used.ContainsKey(no))
                {
                    UnloadUserFont(no, true);
                }
            }
        }

        /// <summary>
        /// フォントフォルダのうち、開いているどのデータのフォントでもないファイルを削除する
        /// </summary>
        public void DeleteOtherUserAndCustomFontFile()
        {
            string path = PartnerPath.GetUserProgramGUIDFontPath();
            if (!Directory.Exists(path)) return;

            // This manager plus each open data's manager; one already in the list, as judged by
            // Equals, is not added again.
            List<FontManager> managers = new List<FontManager>() { this };
            foreach (PartnerData pd in DataCenter.GetData().partnerDatas)
            {
                if (pd.fontManager != null && !managers.Contains(pd.fontManager)) managers.Add(pd.fontManager);
            }
            List<string> used = new List<string>();
            foreach (FontManager fm in managers)
            {
                // Both sides go through Path.GetFullPath, so differently written forms of the same
                // path compare equal.
                fm.userFontManager.fonts.ForEach(f => used.Add(Path.GetFullPath(f.fileName)));
                fm.customFontManager.fonts.ForEach(f => used.Add(Path.GetFullPath(f.fileName)));
            }
            foreach (string file in Directory.GetFiles(path))
            {
                if (used.Contains(Path.GetFullPath(file))) continue;
                // A file that cannot be deleted is skipped without notice.
                try
                {
                    File.Delete(file);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// フォント番号を変更する（newId が 0 以下の時はフォントを外して削除する）
        /// </summary>
        public void ReplaceFontNo(int oldId, int newId = 0)
        {
            CreateFontDataType ct = userFontManager.GetFontDataType(oldId);
            FontFileId ff = customFontManager.GetFontFile(oldId);
            // A number of 0 or less means delete: whichever list holds oldId has its font unloaded
            // and its file removed.
            if (newId <= 0)
            {
                if (ct != null) UnloadUserFont(oldId, true);
                if (ff != null) UnloadCustomFont(oldId, true);
                return;
            }
            // The user entry's file is taken first when both lists hold oldId; if neither does,
            // nothing is renumbered.
            string fileName = ct != null ? ct.fileName : ff != null ? ff.fileName : null;
            if (fileName == null) return;
            // The font is taken out of the DLL under its old number before the file is rewritten,
            // then loaded again from that file by LoadFont, which also refreshes fonts.
            DalvenexFontAndBarcodeAPI.UnloadFont(oldId);
            SetFontFileId(fileName, newId);
            if (ct != null) ct.fontNo = newId;
            if (ff != null) ff.id = newId;
            LoadFont(fileName);
        }

        /// <summary>
        /// ユーザーフォントを番号順（isResetUserNo の時は 10000 からの連番）に並べ、
        /// カスタムフォントを番号順（isResetCustomNo の時は 9000 からの連番）に並べる
        /// </summary>
        public void ResetUserCustumFontOrder(bool isResetUserNo, bool isResetCustomNo, EncodeTransfer et)
        {
            // Both lists are sorted by number first, so renumbering keeps their relative order.
            userFontManager.fonts.Sort((a, b) => a.fontNo.CompareTo(b.fontNo));
            customFontManager.fonts.Sort((a, b) => a.id.CompareTo(b.id));
            // ConvertAll takes a snapshot of the numbers before any of them change.
            if (isResetUserNo) ResetFontNo(userFontManager.fonts.ConvertAll(f => f.fontNo), neoXConst.font_FontNoUser);
            if (isResetCustomNo) ResetFontNo(customFontManager.fonts.ConvertAll(f => f.id), neoXConst.font_FontNoCustom);
        }

        /// <summary>
        /// Numbers are given out from start in list order, and entries already at their number are
        /// left alone. Example from 10000: 10000, 10003, 10005 become 10000, 10001, 10002. With
        /// ascending distinct numbers at or above start, each new number is no higher than the old
        /// one, so no later entry holds it yet.
        /// </summary>
        private void ResetFontNo(List<int> ids, int start)
        {
            int no = start;
            foreach (int id in ids)
            {
                if (id != no)
                {
                    // With an owner, the owner's ReplaceFontNo is called instead of this class's.
                    if (owner != null) owner.ReplaceFontNo(id, no);
                    else ReplaceFontNo(id, no);
                }
                no++;
            }
        }

        #endregion

        #region 他データとのやり取り

        /// <summary>
        /// ユーザーフォントの一覧（isReadData の時はフォントデータも読み込む）
        /// </summary>
        public List<CreateFontDataType> GetAllUserFontFileInfo(bool isReadData)
        {
            List<CreateFontDataType> list = new List<CreateFontDataType>();
            foreach (CreateFontDataType ct in userFontManager.fonts)
            {
                // Each entry goes through Copy, and ReadFromFile runs on that result, not on the
                // entry held in userFontManager.
                CreateFontDataType c = ct.Copy();
                if (isReadData) c.ReadFromFile();
                list.Add(c);
            }
            return list;
        }

        public List<FontFileId> GetAllCustomFontFileInfo(bool isReadData)
        {
            List<FontFileId> list = new List<FontFileId>();
            foreach (FontFileId ff in customFontManager.fonts)
            {
                // Only id and fileName are set on the new entry.
                FontFileId f = new FontFileId();
                f.id = ff.id;
                f.fileName = ff.fileName;
                if (isReadData) f.ReadFromFile();
                list.Add(f);
            }
            return list;
        }

        /// <summary>
        /// このデータに無い番号のユーザーフォントを、新しいファイルにコピーして取り込む
        /// </summary>
        public void CloneUserCustomFont(List<CreateFontDataType> src)
        {
            foreach (CreateFontDataType s in src)
            {
                // A number this data already holds is skipped, so its own font is kept.
                if (userFontManager.GetFontDataType(s.fontNo) != null) continue;
                CreateFontDataType ct = s.Copy();
                // The clone gets a new file, so the two data do not share a font file.
                ct.fileName = GetANewFontFileFullName();
                CloneFontFile(s.fileName, s.undoFontData, ct.fileName);
                userFontManager.fonts.Add(ct);
                DalvenexFontAndBarcodeAPI.LoadFont(ct.fileName);
            }
            RefreshFontList();
        }

        public void CloneUserCustomFont(List<FontFileId> src)
        {
            foreach (FontFileId s in src)
            {
                if (customFontManager.GetFontFile(s.id) != null) continue;
                FontFileId ff = new FontFileId();
                ff.id = s.id;
                ff.fileName = GetANewFontFileFullName();
                CloneFontFile(s.fileName, s.undoData, ff.fileName);
                customFontManager.fonts.Add(ff);
                DalvenexFontAndBarcodeAPI.LoadFont(ff.fileName);
            }
            RefreshFontList();
        }

        private static void CloneFontFile(string srcFile, byte[] data, string destFile)
        {
            // Pending undo data is used in place of the source file; File.Copy overwrites an
            // existing destination.
            if (data != null) File.WriteAllBytes(destFile, data);
            else File.Copy(srcFile, destFile, true);
        }

        /// <summary>
        /// 取込データのユーザーフォントが、現在のデータのフォントと違う（追加、変更がある）か
        /// </summary>
        public bool IsChangeUserFont(EncodeTransfer et)
        {
            PartnerData current = DataCenter.GetData().GetCurrentPartnerData();
            FontManager cur = current != null ? current.fontManager : null;
            foreach (CreateFontDataType ct in userFontManager.fonts)
            {
                // With no current data, or when this is the current data's manager, any user font
                // counts as a change; an empty list gives false.
                if (cur == null || cur == this) return true;
                CreateFontDataType c = cur.userFontManager.GetFontDataType(ct.fontNo);
                if (c == null) return true;
                // Name, size, direction and type must all match the current data's entry with the
                // same number.
                if (c.fontName != ct.fontName || c.fontSize != ct.fontSize || c.isVerText != ct.isVerText || c.type != ct.type) return true;
                // The current font must cover every character: current "ABC" with imported "AB"
                // passes, while imported "ABD" counts as a change.
                if (!IncludeString(c.fontString, ct.fontString)) return true;
            }
            return false;
        }

        /// <summary>
        /// ファイルのフォントをフォントファイルに書き出し、DLL に読み込む
        /// </summary>
        public void FromNeoXFontManager(neoXFontManager nfm)
        {
            foreach (neoXFont f in nfm.fonts)
            {
                // Printer fonts are skipped; only user and custom numbers become files.
                if (!IsUserFontId(f.code) && !IsCustomFontId(f.code)) continue;
                // Compressed data is unpacked with GZip before it is written.
                byte[] data = f.isZip ? GZip.GZipDecompress(f.data) : f.data;
                string fileName = GetANewFontFileFullName();
                File.WriteAllBytes(fileName, data);
                if (IsCustomFontId(f.code))
                {
                    FontFileId ff = new FontFileId();
                    ff.id = f.code;
                    ff.fileName = fileName;
                    customFontManager.fonts.Add(ff);
                }
                else
                {
                    CreateFontDataType ct = new CreateFontDataType();
                    ct.fontNo = f.code;
                    ct.fileName = fileName;
                    // User entries get only a number and a file name; MakeCreateDataType rebuilds
                    // the rest of the creation info.
                    userFontManager.fonts.Add(ct);
                }
                DalvenexFontAndBarcodeAPI.LoadFont(fileName);
            }
            RefreshFontList();
        }

        public neoXFontManager ToNeoXFontManager()
        {
            neoXFontManager nfm = new neoXFontManager();
            // Custom fonts are added before user fonts, each as the raw bytes of its file.
            foreach (FontFileId ff in customFontManager.fonts)
            {
                neoXFont f = new neoXFont();
                f.code = ff.id;
                f.data = File.ReadAllBytes(ff.fileName);
                nfm.fonts.Add(f);
            }
            foreach (CreateFontDataType ct in userFontManager.fonts)
            {
                neoXFont f = new neoXFont();
                f.code = ct.fontNo;
                f.data = File.ReadAllBytes(ct.fileName);
                nfm.fonts.Add(f);
            }
            return nfm;
        }

        #endregion

        #region IUndoData

        public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
        {
            // ReadFromFile fills both lists before the write, and ReleaseAllFontData runs after
            // it. Custom is written before user, the order ReadUndoBuffer reads them back in.
            customFontManager.ReadFromFile();
            userFontManager.ReadFromFile();
            customFontManager.UndoWrite(write, et);
            userFontManager.UndoWrite(write, et);
            customFontManager.ReleaseAllFontData();
            userFontManager.ReleaseAllFontData();
        }

        public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
        {
            // Custom before user, matching the order WriteUndoBuffer wrote them in.
            customFontManager.UndoRead(read, et);
            userFontManager.UndoRead(read, et);
        }

        #endregion

        public override bool Equals(object obj)
        {
            // Equal if it is the same reference, or if the user and custom lists compare equal by
            // their own Equals; fonts and guid are not compared.
            if (base.Equals(obj)) return true;
            FontManager fm = obj as FontManager;
            if (fm == null) return false;
            if (!fm.customFontManager.Equals(customFontManager)) return false;
            if (!fm.userFontManager.Equals(userFontManager)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Fonts: {0} - User: {1} - Custom: {2}", fonts.Count, userFontManager.fonts.Count, customFontManager.fonts.Count);
        }

        /// <summary>
        /// ユーザー／カスタムフォントのファイルを削除する
        /// </summary>
        public void Dispose()
        {
            // isDisposed makes a second call do nothing.
            if (isDisposed) return;
            isDisposed = true;
            userFontManager.Dispose();
            customFontManager.Dispose();
        }
    }
}
