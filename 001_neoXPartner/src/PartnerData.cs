/*
 * Holds every manager that makes up one printer data set (layouts, presets, labels, fonts, images,
 * tables, settings, logs and more) as public fields, and is the object other code goes through to
 * read or change them. Init disposes and rebuilds or empties these managers and points their owner
 * links back at this instance; the constructor, FromNeoXData and Dispose all run it. FromNeoXData
 * fills the managers from a neoXData in a fixed order, and ToNeoXData writes them back while
 * leaving out presets that loading regenerates. Layouts load before presets, and tables, layouts
 * and set-product inputs load before table ids are remapped. The Check methods validate preset
 * numbers, items, tax data and child layout conditions and report the first failure through out
 * parameters. The IsUse and Replace methods search for or rewrite id and gid references in each
 * manager that holds them.
 */
using System;
using System.Collections.Generic;
using neoXPartner;


using System.Data;
using System.IO;

namespace neoXPartner
{
    /// <summary>
    /// パートナーの全てのデータは管理センターに格納される
    /// UIが直接に触れられるのはこの管理センターだけ
    /// </summary>
    public class PartnerData : IDisposable
    {
        /// <summary>
        /// 文字列のエンコードしターンクラスインスタンス
        /// </summary>
        public EncodeTransfer et = null;

        /// <summary>
        /// パートナーデータのGUid
        /// </summary>
        public PartnerGUId guid = new PartnerGUId();

        /// <summary>
        /// プリンターデータ用のGUID
        /// </summary>
        public PartnerGUId printerDataGuid = new PartnerGUId();
        /// <summary>
        /// レイアウト全体を再構成する為のデータ類（Layout,ChildLayout,Preset）
        /// </summary>
        public LayoutManager layoutManager = new LayoutManager();

        /// <summary>
        /// プリセット情報
        /// </summary>
        public PresetManager presetManager = new PresetManager();

        /// <summary>
        /// 現在のシステム
        /// </summary>
        public DataSystemEnum currentSystemId = DataSystemEnum.None;

        /// <summary>
        /// ラベル情報
        /// </summary>
        public PartnerLabelManager labelManager = new PartnerLabelManager();

        /// <summary>
        /// フォント情報
        /// </summary>
        public FontManager fontManager = new FontManager();

        /// <summary>
        /// 画像情報
        /// </summary>
        public ImageManager imageManager = new ImageManager();

        /// <summary>
        /// 通信モード
        /// </summary>
        public CommData commData = new CommData();

        /// <summary>
        /// 取込部署情報
        /// </summary>
        public DepartmentManager departmentManager = new DepartmentManager();

        /// <summary>
        /// 取込システム情報
        /// </summary>
        public DataSystemManager systemManager = new DataSystemManager();

        /// <summary>
        /// プリセットグループ
        /// </summary>
        public PresetGroupManager presetGroupManager = new PresetGroupManager();

        /// <summary>
        /// プリセットセット
        /// </summary>
        public PresetSetManager presetSetManager = new PresetSetManager();

        /// <summary>
        /// テーブル
        /// </summary>
        public TableManager tableManager = new TableManager();

        /// <summary>
        /// 印字ログ
        /// </summary>
        public PrinterLogManager logManager = new PrinterLogManager();

        /// <summary>
        /// プリンタ設定マネージャー
        /// </summary>
        public PrinterSetting setting = new PrinterSetting();

        /// <summary>
        /// セット商品マネージャー
        /// </summary>
        public KeepInputManager keepInputManager = new KeepInputManager();

        /// <summary>
        /// 強調印字マネージャー
        /// </summary>
        public HighLightPrintManager highLightPrintManager = new HighLightPrintManager();

        /// <summary>
        /// 通し番号マネージャー
        /// </summary>
        public ComNumberRingManager comNumberRingManager = new ComNumberRingManager();

        /// <summary>
        /// 自動字下げマネージャー
        /// </summary>
        public AutoFontManager autoFontManager = new AutoFontManager();

        /// <summary>
        /// 印字可能領域
        /// </summary>
        public AreaManager areaManager = new AreaManager();

        /// <summary>
        /// メニュー情報
        /// </summary>
        public PrinterMenuManager printerMenuManager = new PrinterMenuManager();

        /// <summary>
        /// パートナー特有のデータ
        /// </summary>
        public PartnerSpecialData partnerSpecialData = new PartnerSpecialData();

        /// <summary>
        /// ビデオマネージャー
        /// </summary>
        public VidioManager vidioManager = new VidioManager();

        /// <summary>
        /// JSファイル管理クラス
        /// </summary>
        public JSManager jsManager = new JSManager();

        /// <summary>
        /// マニュアル管理クラス
        /// </summary>
        public Manual manual = new Manual();

        /// <summary>
        /// オンラインの印字データ
        /// </summary>
        public OnlinePrintData onlinePrintData = new OnlinePrintData();


        /// <summary>
        /// パスワード管理クラス
        /// </summary>
        public PasswordManager passwordManager = new PasswordManager();

        /// <summary>
        /// データバージョン
        /// </summary>
        public int userVersion = 1;

        /// <summary>
        /// 紹介文
        /// </summary>
        public string introduceText = "";

        /// <summary>
        /// コンストラクター
        /// </summary>
        public PartnerData()
        {
            // Field initializers have already created every manager; Init then disposes several of
            // them and builds fresh ones, so a new instance starts in the same state that
            // FromNeoXData and Dispose reset to.
            Init();
        }

        /// <summary>
        /// データ初期化
        /// </summary>
        private void Init()
        {
            #region 初始化所有数据

            // Init is shared by the constructor, FromNeoXData and Dispose, so it must always leave
            // a usable empty state; the printer-data guid is replaced here, while the guid field
            // is left untouched.
            printerDataGuid = new PartnerGUId();

            //レイアウトマネージャー初期化
            layoutManager.Dispose();
            // layoutManager is disposed without a null check, which relies on the field never
            // having been set to null; the replacement is then given this instance as owner.
            layoutManager = new LayoutManager();
            // The owner is set right after construction so the new manager is never left without
            // its back-reference to this container.
            layoutManager.owner = this;

            //プリセット情報初期化
            presetManager.Dispose();
            presetManager = new PresetManager();
            presetManager.owner = this;


            // Unlike layoutManager and presetManager, the label, font and image managers are
            // null-checked before disposal.
            if (labelManager != null) labelManager.Dispose();

            //ラベル情報初期化
            labelManager = new PartnerLabelManager();
            labelManager.owner = this;

            if (fontManager != null) fontManager.Dispose();
            //フォント情報初期化
            fontManager = new FontManager();
            // The new font manager receives its owner before UnloadDLLUserAndCustomFont is called
            // on it.
            fontManager.owner = this;
            //卸載dll用户字体
            fontManager.UnloadDLLUserAndCustomFont();

            if (imageManager != null) imageManager.Dispose();

            //画像情報初期化
            imageManager = new ImageManager();
            imageManager.owner = this;

            //部署初期化
            departmentManager.departnerments.Clear();

            //取込システム情報初期化
            systemManager.systems.Clear();

            //プリセットグループ初期化
            presetGroupManager.groups.Clear();
            // The department, system, group and set managers keep their instances and only have
            // their lists emptied; of these four, only the preset group manager has its owner
            // reassigned here.
            presetGroupManager.owner = this;

            //プリセットセット初期化
            presetSetManager.sets.Clear();

            //テーブルマネージャー初期化
            tableManager.Dispose();
            tableManager = new TableManager();
            // The table manager is disposed and rebuilt like the layout manager, then linked back
            // to this instance.
            tableManager.owner = this;

            //印字ログ初期化
            logManager = new PrinterLogManager();

            //プリンター設定初期化
            setting = new PrinterSetting();

            //セット商品初期化
            keepInputManager = new KeepInputManager();

            //通し番号初期化
            comNumberRingManager = new ComNumberRingManager();
            // Among the managers replaced outright without Dispose, comNumberRingManager,
            // printerMenuManager and partnerSpecialData are the ones given an owner link.
            comNumberRingManager.owner = this;

            //自動予下げ初期化
            autoFontManager = new AutoFontManager();

            //強調印字初期化
            highLightPrintManager = new HighLightPrintManager();

            //領域マネージャ初期化
            areaManager = new AreaManager();

            //メニュー
            printerMenuManager = new PrinterMenuManager();
            printerMenuManager.owner = this;

            //パートナー特有のデータ初期化
            partnerSpecialData = new PartnerSpecialData();
            partnerSpecialData.owner = this;


            //ビデオマネージャー初始化
            vidioManager.Dispose();
            // Video, JS and manual objects are disposed and then recreated, with no owner
            // assignment.
            vidioManager = new VidioManager();

            //JSマネージャー初始化
            jsManager.Dispose();
            jsManager = new JSManager();

            //マニュアル初始化
            manual.Dispose();
            manual = new Manual();

            //通信モード
            commData = new CommData();

            //印字データ初期化
            onlinePrintData = new OnlinePrintData();

            //第2暗唱初始化
            passwordManager = new PasswordManager();

            #endregion
        }

        /// <summary>
        /// レイアウト、子レイアウト、プリセットを生成する
        /// データクリアーしてから生成する
        /// </summary>
        /// <param name="labelCaption">使用するラベル名</param>
        /// <param name="et">文字列のエンコードしターンクラスインスタンス</param>
        /// <param name="systemId"></param>
        public void InitALayout(string labelCaption, EncodeTransfer et,
            DataSystemEnum systemId = DataSystemEnum.Std)
        {
            #region 新建数据系统

            //新建数据系统
            systemManager.NewSystem(systemId);

            #endregion

            //新建一个layoutlist
            LayoutList lstLyt = layoutManager.GetLayoutList();

            //初始化当前数据系统
            currentSystemId = systemId;

            // systemManager.NewSystem has already registered systemId and currentSystemId now
            // equals it, so the free layout number below is sought within that system.
            Layout lyt = new Layout();
            ChildLayout chl = lyt.AddAChildLayout();
            // The second overload rejects the layout without adding anything if this id is zero or
            // less.
            lyt.header.id = layoutManager.GetAFreeLayoutNo(currentSystemId);
            lyt.currentChildLayoutCid = chl.cid;
            lyt.header.dataSystem = currentSystemId;

            //新建一个preset
            Preset pst = new Preset();
            // Layout and preset are paired only through this id; the second overload returns early
            // when they differ.
            pst.layoutid = lyt.header.id;

            //获取和标签名称对应的默认标签
            PartnerLabel label = labelManager.GetDefaultLabel();
            // The label's gid is copied into the child header because the second overload refuses
            // a label whose gid differs from the Normal child's labelGid.
            chl.header.labelGid = label.label.gid;//标签id

            // Registers layout, preset and label and computes the layout caption; the caption
            // exists only after this call, which is why the child caption is copied afterwards.
            InitALayout(lyt, pst, label, et, systemId);
            chl.header.caption = lyt.header.caption;
        }

        /// <summary>
        /// lytはレイアウト　pstはプリセット lblはラベルマスターの内容
        /// </summary>
        /// <param name="lyt"></param>
        /// <param name="pst"></param>
        /// <param name="lbl"></param>
        /// <param name="et"></param>
        /// <param name="systemId"></param>
        public void InitALayout(
            Layout lyt,
            Preset pst,
            PartnerLabel lbl,
            EncodeTransfer et,
            DataSystemEnum systemId = DataSystemEnum.Std)
        {
            //指定レイアウト内容チェック
            if (lyt.header.id <= 0) return;
            // Each guard returns silently and leaves every list unchanged, so callers get no
            // signal of rejection; all four checks must pass before anything is modified.
            if (lyt.header.id != pst.layoutid) return;
            // Only the Normal stock child layout is compared with the label; other child layouts
            // are not checked.
            ChildLayout chl = lyt.GetChildLayout(StockParam.ChildLayoutStockType.Normal);
            if (chl == null) return;
            if (chl.header.labelGid != lbl.label.gid) return;

            //おおもとのデータに対しての操作　StockData
            LayoutList lstLyt = GetLayoutList();
            // If presetManager has no preset list the method stops here, before the layout is
            // added, so the layout is never registered without its preset.
            PresetList lstPst = this.presetManager.presets;

            //レイアウトマネージャにデータ追加　StockManager

            if (lstPst == null) return;

            //指定レイアウト追加
            lyt.owner = this.layoutManager;
            // Ownership is set before AddLayout so the list receives a layout already linked to
            // layoutManager.
            lstLyt.AddLayout(lyt);

            //指定プリセット追加
            pst.owner = this.presetManager;
            // A preset registered through this path always starts with 200 rows.
            pst.InitRowCount(200);
            lstPst.Add(pst);

            //ラベルが無ければ追加
            if (!labelManager.ContainsLabel(lbl.label.gid))
            {
                // Labels are deduplicated by gid; when one with the same gid is already present,
                // that object stays and lbl is not added.
                labelManager.labels.Add(lbl);
            }

            // The caption is computed after the layout is in the list, and then that layout
            // becomes the current one in layoutManager.
            lyt.header.caption = layoutManager.GetLayoutCaption(lyt, et, systemId);
            layoutManager.currentLayoutId = lyt.header.id;
        }

        /// <summary>
        /// 指定レイアウトIDに対してのレイアウトのオブジェクトを取得する
        /// </summary>
        /// <param name="layoutId">指定レイアウトID</param>
        /// <returns></returns>
        public Layout GetLayout(int layoutId)
        {
            return layoutManager.GetLayout(layoutId);
        }

        /// <summary>
        /// レイアウトIDを指定してプリセットを取得する
        /// </summary>
        /// <param name="layoutId">レイアウトID</param>
        /// <returns></returns>
        public Preset GetPreset(int layoutId)
        {
            return presetManager.GetPreset(layoutId);
        }

        /// <summary>
        /// GUIDによってラベルを取得する
        /// </summary>
        /// <param name="gid"></param>
        /// <returns></returns>
        public PartnerLabel GetLabel(string gid)
        {
            // Returns null when labelManager is null; otherwise the result of GetLabelByGid is
            // returned unchanged.
            if (labelManager != null)
                return labelManager.GetLabelByGid(gid);
            else
                return null;
        }

        /// <summary>
        /// パートナーサーバー用のプリンターデータから一切のデータ
        /// </summary>
        /// <param name="data"></param>
        /// <param name="et"></param>
        public void FromNeoXData(neoXData data, EncodeTransfer et)
        {
            //ヴァージョンアップ時に切り捨て、四捨五入等の設定状況を保持しておく
            DecimalTreament dtr; byte bits; bool isNotTax;

            //データ初期化
            Init();

            //第2パスワードのデータ版本
            this.userVersion = data.userVersion;

            //紹介文
            this.introduceText = data.introduceText;

            //GUID初期化
            this.printerDataGuid = data.guid.Copy();

            //新しいレイアウトリスト作成する
            LayoutList lstLyt = layoutManager.GetLayoutList();


            //初始化当前数据系统
            currentSystemId = DataSystemEnum.Std;

            #region 添加所有字體

            // By this point Init has discarded all previous content, and the version, introduction
            // text and printer-data guid have been taken from data; fonts are loaded before any
            // layout.
            fontManager.FromNeoXFontManager(data.fontManager);


            #endregion

            #region 添加Layout

            //データソース作成
            foreach (neoXLayout nlyt in data.layouts)
            {
                //一嵐のlayoutを作成
                Layout lyt = new Layout();

                //オーナーデータシステム指定　（プリンターデータ）
                lyt.owner = this.layoutManager;

                //neXLayoutからレイアウトを再構築する
                lyt.FromNeoXLayout(nlyt, data.isFromNeo7);

                //団体客レイアウト　割引レイアウト　個別食数レイアウト　カスタム
                if (lyt.IsDiscLayout() ||
                    lyt.IsCopyLayout() ||
                    lyt.IsBeefLayout() ||
                    lyt.IsCustomLayout())
                {
                    // Layouts for which IsDiscLayout, IsCopyLayout, IsBeefLayout or IsCustomLayout
                    // is true are kept outside every data system with None; all others get Std,
                    // the value just placed in currentSystemId.
                    lyt.header.dataSystem = DataSystemEnum.None;
                }
                else
                {
                    // After the loop the first layout in the list becomes current, so data is
                    // expected to carry at least one layout.
                    lyt.header.dataSystem = currentSystemId;
                }

                //指定レイアウトに対して項目アイテムを追加する
                lstLyt.AddLayout(lyt);

            }

            //现在layout id
            this.layoutManager.currentLayoutId = lstLyt.layouts[0].header.id;

            #endregion

            //データソース作成
            PresetList pstList = presetManager.presets;

            #region 添加Preset

            //Neo10用のデータからPresetを作成
            foreach (neoXPreset npst in data.presets)
            {
                //頻繁指定Presetを作成
                Preset pst = new Preset();


                //対応レイアウトの取得
                Layout lyt = this.GetLayout(npst.layoutId);

                // Presets are matched to layouts by layoutId only after every layout is loaded; a
                // preset whose layout is not found is skipped and never enters the preset list.
                pst.layoutid = npst.layoutId;

                if (lyt == null)
                {
                    continue;
                }

                pst.owner = this.presetManager;
                // The owner is set before FromNeoXPreset, which receives the matched layout
                // together with the Neo7 and temporary-file flags.
                pst.FromNeoXPreset(npst, lyt, et, data.isFromNeo7, data.isTmpFile);

                //指定Presetを追加
                pstList.Add(pst);
            }


            //団体客レイアウト　割引レイアウト　個別食数レイアウト　カスタム

            lstLyt.layouts.ForEach(lyt =>
            {
                // ToNeoXData never writes presets for these four special layout kinds, so after
                // loading each such layout normally has none and one is created here; an existing
                // preset is kept as it is.
                if (lyt.IsDiscLayout())
                {
                    Preset dpst = this.GetPreset(lyt.header.id);
                    if (dpst == null)
                    {
                        // A discount preset is produced by the layout itself and is appended to
                        // pstList here.
                        dpst = lyt.NewDiscountPreset();

                        //オーナーデータシステム指定　（プリンターデータ）
                        dpst.owner = presetManager;

                        //プリセットを追加
                        pstList.Add(dpst);
                    }
                }

                if (lyt.IsCopyLayout())
                {
                    Preset cpst = this.GetPreset(lyt.header.id);
                    if (cpst == null)
                    {
                        // Copy, beef and custom presets are obtained from presetManager.NewPreset
                        // with the layout id and then filled from the current child layout's input
                        // order.
                        cpst = presetManager.NewPreset(lyt.header.id);
                        //オーナーデータシステム指定　（プリンターデータ）
                        cpst.owner = presetManager;

                        cpst.InitCopyPreset(lyt.GetCurrentChildLayout().GetInputOrder());
                    }
                }

                if (lyt.IsBeefLayout())
                {
                    Preset bpst = this.GetPreset(lyt.header.id);
                    if (bpst == null)
                    {
                        bpst = presetManager.NewPreset(lyt.header.id);
                        //オーナーデータシステム指定　（プリンターデータ）
                        bpst.owner = presetManager;

                        // Same pattern as the copy preset, initialised through InitBeefPreset.
                        bpst.InitBeefPreset(lyt.GetCurrentChildLayout().GetInputOrder());
                    }
                }

                if (lyt.IsCustomLayout())
                {
                    //團體客レイアウト
                    Preset cpst = this.GetPreset(lyt.header.id);
                    if (cpst == null)
                    {
                        cpst = presetManager.NewPreset(lyt.header.id);
                        //オーナーデータシステム指定　（プリンターデータ）
                        cpst.owner = presetManager;

                        //レイアウトに追加するために
                        cpst.InitCustomPreset(lyt.GetCurrentChildLayout().GetInputOrder());
                    }
                }
            });
            #endregion

            #region 添加Label

            //ラベルを追加
            foreach (neoXLabel nlabel in data.labels)
            {
                //パートナーLabelを作成
                PartnerLabel partnerLabel = new PartnerLabel();

                //neoXLabelからLabelを作成
                partnerLabel.FromNeoXLabel(nlabel);

                //一欄への追加
                labelManager.labels.Add(partnerLabel);
            }

            #endregion

            #region 添加Image

            //画像情報を追加
            foreach (neoXImage nimg in data.imageManager.images)
            {
                //パートナー画像を作成
                PartnerImage partnerImage = new PartnerImage();

                // Images, preset sets, systems, logs, set products, highlight entries, rings and
                // menus are each wrapped by storing the result of Copy() on the imported record.
                partnerImage.img = nimg.Copy();

                //画像情報に追加
                imageManager.AddImage(partnerImage);
            }

            #endregion

            #region 添加Table

            //表情報を追加
            foreach (neoXTable ntable in data.tables)
            {
                Table tbl = new Table();
                //整理データからTableを作成
                tbl.FromNeoXTable(ntable, et, data.isTmpFile);
                // The owner is assigned after FromNeoXTable has rebuilt the table.
                tbl.owner = tableManager;

                //テーブルを追加
                tableManager.tables.Add(tbl);
            }

            //テーブルIDが表に追加されているかどうかを確認する
            Dictionary<int, int> tableLinkDic = new Dictionary<int, int>();
            // Tables whose id exceeds 32767 get a new id from GetATableId; tableLinkDic maps each
            // new id (key) to the old one (value) so references can be rewritten later.
            tableManager.tables.ForEach((tbl) =>
            {
                if (tbl.header.id > 32767)
                {
                    int preTableId = tbl.header.id;
                    tbl.header.id = tableManager.GetATableId();
                    // Example: a table loaded with id 40000 that receives id 12 is stored as
                    // tableLinkDic[12] = 40000.
                    tableLinkDic[tbl.header.id] = preTableId;
                }
            });

            #endregion

            #region 添加PresetGroup

            //取込PresetGroupを追加
            presetGroupManager.FromNeoXPresetGroupManager(data.presetGroupManager);

            #endregion

            #region 添加PresetSet

            //取込PresetSetを追加
            foreach (neoXPresetSet nset in data.presetSetManager.sets)
            {
                //取込PresetSetを作成
                PresetSet pstset = new PresetSet();
                pstset.set = nset.Copy();

                //取込PresetGroupに追加
                presetSetManager.sets.Add(pstset);
            }


            #endregion

            #region 添加DataSystem

            //システムを追加
            foreach (neoXDataSystem nsys in data.dataSystemManager.systems)
            {
                //システムを作成
                DataSystem partnerSys = new DataSystem();

                partnerSys.system = nsys.Copy();

                //一欄への追加
                systemManager.systems.Add(partnerSys);
            }

            #endregion

            #region 添加プリンタ設定

            //プリンタ設定　現在設定
            foreach (neoXSetting s in data.settingManager.optionList)
            {
                // Single-range entries are read only when their type is Current; the Single
                // Factory entry that ToNeoXData also writes is ignored on load.
                if (s.range == neoXOptionRangeEnum.Single)
                {
                    if (s.optionType == neoXOptionTypeEnum.Current)
                    {
                        // commData is rebuilt from the settings when the single Current entry is
                        // read, replacing the empty CommData that Init created.
                        setting.ReadFromJsonTextSingle(s.optionJson);

                        //通讯モード初期化
                        commData = setting.ToCommData();
                    }
                }
                else
                {
                    setting.ReadFromJsonText(s.optionJson, s.optionType);
                }
            }

            #endregion

            #region 添加log

            //印字ログ情報を追加
            foreach (neoXLog nlog in data.logManager.logs)
            {
                //印字ログを作成
                PrinterLog plog = new PrinterLog();
                plog.log = nlog.Copy();

                //一欄への追加
                logManager.logs.Add(plog);
            }

            #endregion

            #region 添加keepInput

            //セット商品登録を追加
            foreach (neoXKeepInput ninput in data.keepInputManager.inputs)
            {
                //セット商品登録を作成
                KeepInput input = new KeepInput();
                input.input = ninput.Copy();

                //一欄への追加
                keepInputManager.inputList.Add(input);
            }

            #endregion

            #region 添加強調印字

            //強調印字を追加
            foreach (neoXHighLightPrint nap in data.highLightPrintManager.apList)
            {
                //強調印字を作成
                HighLightPrint ap = new HighLightPrint();
                ap.ap = nap.Copy();

                //一欄への追加
                highLightPrintManager.apList.Add(ap);
            }

            #endregion


            #region 添加通し番号

            //通し番号を追加
            foreach (neoXComNumberRing nring in data.comNumberRingManager.neoXComNumberRings)
            {
                //通し番号を作成
                ComNumberRing ring = new ComNumberRing();
                ring.ring = nring.Copy();

                //一欄への追加
                comNumberRingManager.comNumberRings.Add(ring);
            }

            #endregion


            #region TableLinkDicのテーブルを変更する produceTableChange_130.json

            // Table id remapping runs only here, after layouts, tables and set-product inputs are
            // all loaded, because it rewrites references held in each of them; pair.Value is the
            // old id and pair.Key the new one.
            foreach (KeyValuePair<int, int> pair in tableLinkDic)
            {
                layoutManager.ModifyItemsTableNo(pair.Value, pair.Key, out var modLayouts);
                layoutManager.ModifyLayoutTableLink(pair.Value, pair.Key, out modLayouts);
                keepInputManager.ModifyKeepInputTableId(pair.Value, pair.Key);
                tableManager.ModifyTableLinkTable(pair.Value, pair.Key, out var tables);
            }

            #endregion


            #region 明細行回転

            // Every child layout of every layout is rotated by its own stored rot value, once
            // layouts and table remapping are complete.
            foreach (var lyt in layoutManager.layouts)
            {
                foreach (var chl in lyt.childLayouts)
                {
                    chl.Rotate(chl.header.rot, et);
                }
            }

            #endregion

            #region 添加メニュー

            foreach (neoXMenu nm in data.menuManager.menus)
            {
                PrinterMenu pm = new PrinterMenu();
                pm.menu = nm.Copy();

                //一欄への追加
                printerMenuManager.menus.Add(pm);
            }

            //メニューマネージャ情報再構築
            if (printerMenuManager.menus.Count <= 0)
            {
                // When data carries no menus a default menu set is built, and it is given the
                // image manager filled above.
                printerMenuManager.InitDefaultMenu(imageManager, et);
            }

            #endregion

            #region 添加印字ログ制御情報
            //印字ログ制御情報
            logManager.FromNeoXLogManager(data.logManager);
            #endregion

            #region 添加パートナー特有のデータ

            //パートナー特有のデータ
            //整理データからパートナー特有のデータを再構築
            ReadPartnerSpecialData(data.partnerData, et, data.isFromNeo7);

            #endregion

            #region 后处理

            // Post-processing runs in order: font data types first, then vertical text items are
            // recalculated for their possibly changed fonts, then user fonts are merged.
            this.fontManager.MakeCreateDataType(et);
            //垂直記入項目にフォントが変わるため再計算
            this.layoutManager.MakeVerTextItemFromFile();

            fontManager.MergAllUserFont();//合并用户字体

            //データからPresetNoLengthを分配する
            if (data.isFromNeo7 && data.presetNoLength >= 1)
            {
                // Only Neo7 data with a presetNoLength of at least 1 overrides the current
                // system's digit count; SetCurrentPresetNoLength does nothing if no loaded system
                // matches Std.
                SetCurrentPresetNoLength((byte)data.presetNoLength);
            }

            //取消、切上、切捨て丸め
            setting.GetTaxDecimalTreament(out var isUpgrade, out dtr, out bits, out isNotTax);
            // When GetTaxDecimalTreament reports isUpgrade, the rounding mode, bits and tax flag
            // read from the settings are pushed into every layout.
            if (isUpgrade)
            {
                layoutManager.layouts.ForEach(lyt =>
                {
                    lyt.SetCommTaxDecimal(dtr, bits, isNotTax);
                });
            }

            #endregion

            #region 添加ビデオ

            // Each video is rebuilt with FromNeoXVidio and appended; JS files and the manual are
            // then loaded through their own managers.
            foreach (var vd in data.vidios)
            {
                var vidio = new Vidio();
                vidio.FromNeoXVidio(vd);
                this.vidioManager.vidios.Add(vidio);
            }

            #endregion

            #region 添加JS

            jsManager.FromNeoXJSFileManager(data.jsFileMng);
            manual.FromNeoXManual(data.manual);


            #endregion

            // The remaining steps apply only to data marked isFromNeo7.
            if (data.isFromNeo7)
            {
                #region 添加FTP和連携設定

                // GetCurrentDataSystem is used without a null check, so Neo7 data is expected to
                // include a system whose id equals Std.
                var sys = this.GetCurrentDataSystem();
                sys.system.ftpLPFileName = data.ftpLPFileName;
                sys.system.ftpLPFileNameStyle = data.ftpLPFileNameStyle;
                sys.system.printerFTPMode = data.printerFTPMode;
                sys.system.layoutFTPColumnHeader = data.layoutFTPColumnHeader;
                sys.system.layoutFTPMode = data.layoutFTPMode;

                //パスワード取得
                passwordManager.isEnableEditPresetData = data.isEnableEditPreset;
                // The data becomes read-only whenever a password is present.
                passwordManager.isReadOnly = passwordManager.HasPassword();

                // For each child layout on a Contiue-type label, items are moved by half of that
                // label's gapD; dicLabel keeps the first label object seen per gid, and the break
                // stops at the first matching label.
                var dicLabel = new Dictionary<string, PartnerLabel>();
                foreach (var lyt in this.layoutManager.layouts)
                {
                    foreach (var chl in lyt.childLayouts)
                    {
                        var gid = chl.header.labelGid;
                        foreach (var lbl in this.labelManager.labels)
                        {
                            if (lbl.label.gid == gid && lbl.label.labelType == LabelType.Contiue)
                            {
                                if (!dicLabel.ContainsKey(lbl.label.gid))
                                {
                                    dicLabel[lbl.label.gid] = lbl;
                                }

                                var lbl2 = dicLabel[lbl.label.gid];
                                // GetLabelDot(0) is called before gapD is read, and label heights
                                // change only in the next loop, so this move sees each label
                                // before its gapF is folded into heightF.
                                lbl2.GetLabelDot(0);

                                var move = (int)lbl2.gapD;
                                // (int) truncates first and integer division then halves: gapD
                                // 25.6 gives 25, and the items shift by 12 through MoveAllItems'
                                // second argument, with 0 as the first.
                                chl.MoveAllItems(0, move / 2);
                                break;
                            }
                        }
                    }
                }

                foreach (var lbl in this.labelManager.labels)
                {
                    if (lbl.label.labelType == LabelType.Contiue)
                    {
                        // After the moves, every Contiue label absorbs its gap into its height:
                        // heightF 30 with gapF 3 becomes heightF 33 with gapF 0.
                        lbl.label.heightF += lbl.label.gapF;
                        lbl.label.gapF = 0;
                    }
                }

                #endregion

                #region 添加 通信モード、Neo7プリンタ設定

                if (data.neo7Setting.settings.Count > 0)
                {
                    // Neo7 settings overwrite commData only when there is at least one entry;
                    // otherwise the value derived from the settings list stays.
                    commData.FromNeo7Setting(data.neo7Setting);
                }

                #endregion

                #region 處理不需要印刷的明細

                // For Neo7 data the JS manager is replaced by a new empty one, discarding the JS
                // files loaded from data.jsFileMng earlier in this method; the manual is kept.
                jsManager = new JSManager();//修改對js做了錯誤的處理

                layoutManager.MoveNoPrintItemOutLabel();

                #endregion
            }
        }

        /// <summary>
        /// 整理データからパートナー特有のデータを再構築
        /// </summary>
        void ReadPartnerSpecialData(neoXPartnerData partnerData, EncodeTransfer et, bool isFromNeo7 = false)
        {
            // Neo7 data goes to ReadNeo7ParnterSpecialData without et, and other data to
            // ReadNeoXPartnerSpecialData with et; saving always goes through
            // WriteNeoXPartnerSpecialData, whichever reader was used on load.
            if (isFromNeo7)
            {
                partnerSpecialData.ReadNeo7ParnterSpecialData(partnerData.data);
            }
            else
            {
                partnerSpecialData.ReadNeoXPartnerSpecialData(partnerData.data, et);
            }
        }

        /// <summary>
        /// すべてのデータをUI管理センター中から整理データへ変換する
        /// </summary>
        /// <param name="et"></param>
        /// <returns></returns>
        public neoXData ToNeoXData(EncodeTransfer et, bool isTmpFile = false)
        {
            #region ヴァージョン情報を処理

            // Both version helpers return two strings; of the printer versions only the first is
            // stored, while both partner versions are stored.
            neoXData tmp = new neoXData();
            string printerVer = "";
            string printerVer2 = "";
            string partnerVer = "";
            string partnerVer2 = "";

            DataVersion.GetPrinterDataVersion(this, out printerVer, out printerVer2);
            DataVersion.GetPartnerDataVersion(this, out partnerVer, out partnerVer2);

            tmp.printerVer = printerVer;
            tmp.partnerVer = partnerVer;
            tmp.partnerVerString = partnerVer2;

            #endregion

            #region  アイテムのデフォルト値を初始化

            // PrepareToNeoXLayoutManager runs before any layout is converted, so every layout
            // below is serialized after that preparation.
            layoutManager.PrepareToNeoXLayoutManager();

            #endregion

            //第2パスワードのデータ版本
            tmp.userVersion = userVersion;

            //紹介文
            tmp.introduceText = introduceText;


            #region Layoutの生成

            LayoutList lstLyt = layoutManager.GetLayoutList();

            //Layoutを整理データに追加する
            foreach (Layout lyt in lstLyt.layouts)
            {
                // Layouts are written in list order, the same order FromNeoXData adds them back,
                // so the first layout becomes current again on reload.
                neoXLayout nlyt = lyt.ToNeoXLayout();
                tmp.layouts.Add(nlyt);
            }

            #endregion

            #region Presetの生成

            foreach (Preset pst in this.presetManager.presets)
            {
                // The GetLayout result is used without a null check, so every preset is expected
                // to refer to an existing layout.
                Layout lyt = GetLayout(pst.layoutid);

                //団体客レイアウト　割引レイアウト　個別食数レイアウト　カスタム
                if (lyt.IsDiscLayout() || lyt.IsCopyLayout() || lyt.IsBeefLayout()
                    || lyt.IsCustomLayout())
                {
                    //ここはスキップ
                    continue;
                }
                // Presets of the four special layout kinds are left out here; FromNeoXData
                // recreates them when it finds none.
                tmp.presets.Add(pst.ToNeoXPreset(lyt, et, isTmpFile));

            }

            #endregion

            #region Labelの生成

            foreach (PartnerLabel plabel in labelManager.labels)
            {
                tmp.labels.Add(plabel.label.Copy());
            }

            #endregion

            #region Tableの生成

            //テーブルを整理データに追加する
            foreach (Table tbl in tableManager.tables)
            {
                // Tables receive et and isTmpFile, matching the arguments FromNeoXTable gets on
                // load.
                neoXTable ntbl = tbl.ToNeoXTable(et, isTmpFile);
                tmp.tables.Add(ntbl);
            }

            #endregion

            #region Fontの生成

            // Fonts go through ToNeoXFontManager, the counterpart of FromNeoXFontManager used on
            // load.
            tmp.fontManager = fontManager.ToNeoXFontManager();

            #endregion

            #region Imageの生成

            //画像情報へ追加する
            foreach (PartnerImage pimg in imageManager.images)
            {
                tmp.imageManager.images.Add(pimg.img.Copy());
            }

            #endregion

            #region PresetGroupの生成

            tmp.presetGroupManager = presetGroupManager.ToNeoXPresetGroupManager();

            #endregion

            #region PresetSetの生成

            //PresetSetへ追加する
            foreach (PresetSet pst in presetSetManager.sets)
            {
                tmp.presetSetManager.sets.Add(pst.set.Copy());
            }

            #endregion

            #region DataSystemの生成

            //システムを追加
            foreach (DataSystem ds in systemManager.systems)
            {
                tmp.dataSystemManager.systems.Add(ds.system.Copy());
            }

            #endregion


            #region プリンタ設定の生成

            // setting is refreshed from commData before it is serialized, the reverse of the
            // ToCommData call on load, so communication changes reach the saved settings.
            setting.FromCommData(commData);

            //プリンタ設定　現在設定
            if (setting.currentItems.Count > 0)
            {
                // A Current entry is written only when there are current items; its range is not
                // set here.
                neoXSetting ns = new neoXSetting();
                ns.optionType = neoXOptionTypeEnum.Current;
                ns.optionJson = setting.WriteToJsonText(neoXOptionTypeEnum.Current);
                tmp.settingManager.optionList.Add(ns);
            }
            //プリンタ設定　工場設定
            if (setting.factoryItems.Count > 0)
            {
                neoXSetting ns = new neoXSetting();
                ns.optionType = neoXOptionTypeEnum.Factory;
                ns.optionJson = setting.WriteToJsonText(neoXOptionTypeEnum.Factory);
                tmp.settingManager.optionList.Add(ns);
            }

            //プリンタ設定　单独設定
            if (setting.singleItems.Count > 0)
            {
                // Single items are written twice with the same JSON, once tagged Current and once
                // Factory, both with Single range; FromNeoXData reads back only the Current one.
                neoXSetting ns = new neoXSetting();
                ns.optionType = neoXOptionTypeEnum.Current;
                ns.range = neoXOptionRangeEnum.Single;
                ns.optionJson = setting.WriteToJsonTextSingle();
                tmp.settingManager.optionList.Add(ns);

                ns = new neoXSetting();
                ns.optionType = neoXOptionTypeEnum.Factory;
                ns.range = neoXOptionRangeEnum.Single;
                ns.optionJson = setting.WriteToJsonTextSingle();
                tmp.settingManager.optionList.Add(ns);
            }

            #endregion

            #region プリンタログの生成

            //印字ログ情報へ追加する
            foreach (PrinterLog plog in logManager.logs)
            {
                tmp.logManager.logs.Add(plog.log.Copy());
            }

            #endregion

            #region SetInputの生成

            //セット商品登録へ追加する
            foreach (KeepInput input in keepInputManager.inputList)
            {
                tmp.keepInputManager.inputs.Add(input.input.Copy());
            }

            #endregion

            #region 強調印字の生成

            //強調印字へ追加する
            foreach (HighLightPrint hlp in highLightPrintManager.apList)
            {
                tmp.highLightPrintManager.apList.Add(hlp.ap.Copy());
            }

            #endregion

            #region PresetNoRingの生成

            //通し番号へ追加する
            foreach (ComNumberRing ring in comNumberRingManager.comNumberRings)
            {
                tmp.comNumberRingManager.neoXComNumberRings.Add(ring.ring.Copy());
            }

            #endregion

            #region PrinterMenuの生成

            //メニュー情報へ追加する
            foreach (PrinterMenu nm in printerMenuManager.menus)
            {
                tmp.menuManager.menus.Add(nm.menu.Copy());
            }

            #endregion

            #region LogManagerの生成

            //印字ログ制御情報
            tmp.logManager = this.logManager.ToNeoXLogManager();

            #endregion

            #region パートナー特有のデータ

            //パートナー特有のデータを送信する
            WritePartnerSpecialData(tmp.partnerData, et);

            #endregion

            //ビデオ
            foreach (var vd in this.vidioManager.vidios)
            {
                tmp.vidios.Add(vd.ToNeoXVidio());
            }

            //JSファイル
            tmp.jsFileMng = this.jsManager.ToNeoXJsFileManager();

            //マニュアル
            tmp.manual = this.manual.ToNeoXManual();



            // isTmpFile is recorded in the result as well; the same flag was already passed to
            // preset and table conversion.
            tmp.isTmpFile = isTmpFile;

            return tmp;
        }

        /// <summary>
        /// パートナー特有のデータを送信する
        /// </summary>
        void WritePartnerSpecialData(neoXPartnerData partnerData, EncodeTransfer et)
        {
            // Replaces the data member of the neoXPartnerData passed in; no new neoXPartnerData is
            // created.
            partnerData.data = partnerSpecialData.WriteNeoXPartnerSpecialData(et);
        }


        /// <summary>
        /// override
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Delegates to object equality, so two PartnerData values are equal only when they are
            // the same reference.
            return base.Equals(obj);
        }

        /// <summary>
        /// override
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Kept consistent with Equals by using the reference-based hash.
            return base.GetHashCode();
        }

        /// <summary>
        /// 将值从源复制到参数指定的实例中
        /// </summary>
        /// <param name="data"></param>
        public void CopyTo(PartnerData data)
        {
        }


        /// <summary>
        /// 返回当前实例的一个新实例
        /// </summary>
        /// <returns></returns>
        public PartnerData Copy()
        {
            // The returned object is produced only by the constructor, so it holds the empty state
            // Init creates.
            PartnerData inst = new PartnerData();

            return inst;
        }


        /// <summary>
        /// 返回现在取得的数据系统
        /// </summary>
        /// <returns></returns>
        public DataSystem GetCurrentDataSystem()
        {
            // Returns the first system whose id equals currentSystemId's integer value, or null
            // when none matches.
            foreach (DataSystem sys in systemManager.systems)
            {
                if (sys.system.id == (int)currentSystemId)
                {
                    return sys;
                }
            }

            return null;
        }



        /// <summary>
        /// プリセットNoの指定桁数を取得する
        /// </summary>
        /// <returns></returns>
        public byte GetCurrentPresetNoLength()
        {
            DataSystem sys = GetCurrentDataSystem();

            // Falls back to 5 digits when there is no current system.
            return sys == null ? (byte)5 : sys.system.presetNoLength;
        }

        public void SetCurrentPresetNoLength(byte len)
        {
            // Silently does nothing when there is no current system.
            DataSystem sys = GetCurrentDataSystem();

            if (sys != null)
            {
                sys.system.presetNoLength = len;
            }
        }
        /// <summary>
        /// プリセットのNo最大数を取得する
        /// </summary>
        /// <returns></returns>
        public int GetCurrentPresetNoMax()
        {
            // Example: length 5 gives 10^5 = 100000, times 10 is 1000000; cast to long and divided
            // by 10 that is 100000, and minus 1 gives 99999, the largest 5-digit preset number.
            return (int)((long)(Math.Pow(10d, this.GetCurrentPresetNoLength()) * 10d) / 10 - 1);
        }


        /// <summary>
        /// 获取LayoutList
        /// </summary>
        /// <returns></returns>
        public LayoutList GetLayoutList()
        {
            return layoutManager.GetLayoutList();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Dispose resets the contents through Init, which disposes and rebuilds the managers;
            // isDisposed turns any later call into a no-op, and no method shown here checks that
            // flag.
            if (!isDisposed)
            {
                Init();
                isDisposed = true;
            }
        }



        private bool isDisposed = false;

        /// <summary>
        /// 確認Layoutに対して指定データシステムリストを持っているか検索する
        /// </summary>
        /// <param name="sys">指定データシステム</param>
        /// <returns></returns>
        public bool HasDataSystem(DataSystemEnum sys)
        {
            // Only layouts are inspected, so a system listed in systemManager but used by no
            // layout reports false.
            foreach (var lyt in layoutManager.layouts)
            {
                if (lyt.header.dataSystem == sys)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// 指定したデータシステムに関するデータを削除する
        /// </summary>
        /// <param name="sys"></param>
        public void RemoveDataSystem(DataSystemEnum sys)
        {
            // Layout data is removed before preset data; NewDataSystem and the department methods
            // keep the same layouts-then-presets order.
            this.layoutManager.RemoveDataSystem(sys);
            this.presetManager.RemoveDataSystem(sys);

        }


        /// <summary>
        /// 指定したデータシステムに関するデータを準備
        /// </summary>
        /// <param name="sys"></param>
        public void NewDataSystem(DataSystemEnum sys)
        {
            this.layoutManager.NewDataSystem(sys);
            this.presetManager.NewDataSystem(sys);
        }

        /// <summary>
        /// 指定したデータ部門に関するデータを削除する
        /// </summary>
        /// <param name="dp"></param>
        public void RemoveDepartment(PartnerDerpartment dp)
        {
            this.layoutManager.RemoveDepartment(dp);
            this.presetManager.RemoveDepartment(dp);
        }


        /// <summary>
        /// 指定したデータ部門に関するデータを準備
        /// </summary>
        /// <param name="dp"></param>
        public void NewDepartment(PartnerDerpartment dp)
        {
            this.layoutManager.NewDepartment(dp);
            this.presetManager.NewDepartment(dp);
        }


        /// <summary>
        /// 指定したプリセットNo有効かどうかをチェックする
        /// </summary>
        /// <param name="q">指定プリセットNo</param>
        /// <param name="ret"></param>
        public bool CheckPresetNo(int q, out string ret)
        {
            // ret stays empty on success.
            ret = "";

            //プリセットNoの指定桁数を取得する
            double pn = this.GetCurrentPresetNoLength();

            // The upper limit is 10^length - 1: with length 5 the accepted range is 1 to 99999,
            // and both 0 and 100000 fail with the range message.
            pn = Math.Pow(10, pn) - 1;

            //0～9999999
            if (q < 1 || q > pn)
            {
                ret = string.Format(MessageRes.CheckPresetNo, 1, pn);
                return false;
            }

            // cnt sums how often q is used across all presets; a single use is accepted, and the
            // check fails as soon as the total exceeds 1, for example q used once in each of two
            // presets.
            int cnt = 0;

            //指定したプリセットNoが重複してるか
            foreach (Preset pst in this.presetManager.presets)
            {
                cnt += pst.GetPresetNoUsedCount(q);
                if (cnt > 1)
                {
                    ret = MessageRes.CheckPresetAlreadExist;
                    return false;
                }
            }

            //指定したプリセットNo有効
            return true;
        }



        /// <summary>
        /// すべてのデータをチェックする
        /// </summary>
        /// <param name="layoutId">出力場合LayoutID</param>
        /// <param name="cid">出力場合cid</param>
        /// <param name="rowIndex">行番号</param>
        /// <param name="columnName">列名</param>
        /// <param name="ret">エラー内容</param>
        /// <param name="systemId">システムID</param>
        /// <returns>true有効　false有効じゃない</returns>
        public bool CheckAllData(out int layoutId, out int cid, out int rowIndex, out string columnName, out string ret, DataSystemEnum systemId = DataSystemEnum.None)
        {
            // Out values start at neutral defaults, with cid at -1; cid is set only when a failure
            // belongs to a specific child layout.
            layoutId = 0;
            rowIndex = 0;
            columnName = "";
            ret = "";
            cid = -1;

            // Three passes over the layouts run in order and the first failure returns, so preset
            // number and item errors are reported before any tax error, and tax errors before
            // missing child conditions; each pass skips layouts outside systemId unless it is
            // None.
            foreach (Layout lyt in layoutManager.layouts)
            {
                //指定があれば不一致データスキップ
                if (systemId != DataSystemEnum.None && systemId != lyt.header.dataSystem)
                {
                    continue;
                }

                //団体客レイアウト　割引レイアウト　個別食数レイアウト　カスタム
                if (lyt.IsDiscLayout() || lyt.IsCopyLayout() || lyt.IsBeefLayout()
                    || lyt.IsCustomLayout())
                {
                    // Special layouts are skipped in the first two passes but not in the third.
                    continue;
                }

                //レイアウトのPresert取得
                Preset pst = presetManager.GetPreset(lyt.header.id);

                //指定Presetの部分入力NoがリストPresetNoListを取得する
                List<int> list = new List<int>();
                // A non-negative return from SetPresetNoList is taken as the failing row, and the
                // message quotes the range 1 to GetCurrentPresetNoMax; the preset is used without
                // a null check.
                int li = pst.SetPresetNoList(list, true, true);
                if (li >= 0)
                {
                    layoutId = lyt.header.id;
                    rowIndex = li;
                    columnName = "PresetNo";
                    ret = string.Format(MessageRes.CheckPresetNo, 1u, GetCurrentPresetNoMax());
                    return false;
                }

                //プリセットNo列
                bool chkPstNORet = true;

                //チェックPresetNo
                for (int i = 0; i < pst.PresetNoList.Count; i++)
                {
                    //プリセットNoチェック
                    if (false == CheckPresetNo(pst.PresetNoList[i], out ret))
                    {
                        // rowIndex here is the position within PresetNoList, and ret keeps the
                        // message that CheckPresetNo produced.
                        layoutId = lyt.header.id;
                        rowIndex = i;
                        columnName = "PresetNo";
                        chkPstNORet = false;
                        break;
                    }
                }

                if (!chkPstNORet)
                {
                    return false;
                }

                //レイアウトとPreset内容チェック
                bool chkRet = true;
                // CheckItemData fills rowIndex, columnName and ret itself; it receives this
                // instance's et field, not a parameter.
                if (false == pst.CheckItemData(out rowIndex, out columnName, out ret, et))
                {
                    layoutId = lyt.header.id;
                    chkRet = false;
                }

                //エラーがあったら
                if (!chkRet)
                {
                    return false;
                }
            }


            foreach (Layout lyt in layoutManager.layouts)
            {
                //指定があれば不一致データスキップ
                if (systemId != DataSystemEnum.None && systemId != lyt.header.dataSystem)
                {
                    continue;
                }

                //団体客レイアウト　割引レイアウト　個別食数レイアウト　カスタム
                if (lyt.IsDiscLayout() || lyt.IsCopyLayout() || lyt.IsBeefLayout()
                    || lyt.IsCustomLayout())
                {
                    continue;
                }

                //現在のレイアウトのプリセット取得する
                Preset preset = presetManager.GetPreset(lyt.header.id);

                List<ChildLayout> lstChl = lyt.childLayouts;

                //子レイアウトのデータをチェック
                foreach (var chl in lstChl)
                {
                    int j;
                    string columnN;
                    string retS;
                    // CheckTaxData receives the layout's preset and tableManager; on failure its
                    // row, column and message are copied out together with the child's cid.
                    if (false == chl.CheckTaxData(preset, out j, out columnN, out retS, this.tableManager))
                    {
                        //エラー詳細を設定
                        layoutId = lyt.header.id;
                        rowIndex = j;
                        columnName = columnN;
                        ret = retS;
                        cid = chl.cid;

                        return false;
                    }
                }
            }

            #region 2行目以降の子レイアウトの使用条件が未入力か確認を変更

            foreach (Layout lyt in layoutManager.layouts)
            {
                //指定があれば不一致データスキップ
                if (systemId != DataSystemEnum.None && systemId != lyt.header.dataSystem)
                {
                    continue;
                }

                //マスタ　子レイアウトが一つ　選択　全印字
                if (lyt.IsMasterLayout())
                {
                    // Only non-master layouts with more than one child and a childLayoutType other
                    // than Select or AllPrint need conditions on the children after the first.
                    continue;
                }
                if (!lyt.HasMultiChildLayout())
                {
                    continue;
                }
                if (lyt.header.childLayoutType == ChildLayoutType.Select
                    || lyt.header.childLayoutType == ChildLayoutType.AllPrint)
                {
                    continue;
                }

                List<ChildLayout> lstChl = lyt.childLayouts;

                //１番目の子レイアウトはスキップ
                for (int i = 1; i < lstChl.Count; i++)
                {
                    ChildLayout chl = lstChl[i];

                    // An empty printFormula on any child from index 1 onward fails; the child at
                    // index 0 never needs one.
                    if (chl.header.printFormula == "")
                    {
                        ret = string.Format("「{0}」の子レイアウトの使用条件を設定していません。",
                                    chl.header.caption
                                    );
                        // As in the other failure paths, layoutId here receives the layout's
                        // header id.
                        layoutId = lyt.header.id;
                        cid = chl.cid;
                        columnName = "PresetNo";
                        return false;
                    }
                }
            }

            #endregion


            // Reached only when all three passes found nothing.
            return true;
        }

        /// <summary>
        /// 指定した行で空のプリセットのNoがあるかどうかをチェックする
        /// </summary>
        /// <param name="layoutId"></param>
        /// <param name="rowIndex"></param>
        /// <param name="systemId"></param>
        /// <returns></returns>
        public bool CheckEmptyPresetNo(out int layoutId, out int rowIndex, DataSystemEnum systemId = DataSystemEnum.None)
        {
            layoutId = 0;
            rowIndex = 0;



            // Unlike CheckAllData, no layout kind is skipped here, so every layout in scope needs
            // a preset; pstRi is the row that Preset.CheckEmptyPresetNo reports.
            foreach (Layout lyt in layoutManager.layouts)
            {
                //指定があれば不一致データスキップ
                if (systemId != DataSystemEnum.None && systemId != lyt.header.dataSystem)
                {
                    continue;
                }

                //レイアウトを取得
                ChildLayout currentChildLayout = lyt.GetCurrentChildLayout();

                //プリセットデータを取得
                Preset currentPreset = this.presetManager.GetPreset(lyt.header.id);



                //レイアウトのPresert取得
                int pstRi = -1;
                //指定Presetの部分入力NoがリストPresetNoListを取得する
                if (!currentPreset.CheckEmptyPresetNo(out pstRi))
                {
                    layoutId = lyt.header.id;
                    rowIndex = pstRi;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 全データを必要入力があるかチェックする。
        /// </summary>
        /// <returns></returns>
        public bool CheckAllDataNotFull(out int layoutId, out int rowIndex, out string columnName, DataSystemEnum systemId = DataSystemEnum.None)
        {
            layoutId = 0;
            rowIndex = 0;
            columnName = "";

            // Only the current child layout's items are checked, and only those with the Input
            // data source and the MustFull property whose id is also a preset column.
            foreach (Layout lyt in layoutManager.layouts)
            {
                //指定があれば不一致データスキップ
                if (systemId != DataSystemEnum.None && systemId != lyt.header.dataSystem)
                {
                    continue;
                }

                //レイアウトを取得
                ChildLayout currentChildLayout = lyt.GetCurrentChildLayout();

                //プリセットデータを取得
                Preset currentPreset = this.presetManager.GetPreset(lyt.header.id);


                //明細先頭のNoをチェック
                LayoutItemBaseCollection items = currentChildLayout.items;


                //指定現在の子レイアウト明細に対して処理する
                foreach (LayoutItemBase itm in items)
                {
                    //いま入力場合、必要入力場合
                    if (itm.IsDataSource(DataSource.Input) && itm.IsInputProperty(InputProperty.MustFull))
                    {
                        //プリセットデータ中に存在している列
                        if (currentPreset.ContainsColumn(itm.itemBase.id))
                        {
                            //指定列のデータ比較して入力Noが全部入力されているか
                            for (int i = 0; i < currentPreset.data.Rows.Count; i++)
                            {
                                DataRow row = currentPreset.data.Rows[i];
                                // A missing value in a DataRow is DBNull rather than null, and its
                                // ToString() is an empty string, so unset cells pass.
                                if (row[itm.itemBase.id] != null)
                                {
                                    // Only non-empty values shorter than dataLen fail: if
                                    // GetLength returns 2 for a value and dataLen is 4, the check
                                    // fails with that row and column, while an empty value passes.
                                    string inputData = row[itm.itemBase.id].ToString();

                                    //データ場合、文字列長は合っているかをチェックする
                                    if (inputData != "" && DataCenter.GetET().GetLength
                                        (inputData) < itm.itemBase.dataLen)
                                    {
                                        layoutId = lyt.header.id;
                                        columnName = itm.itemBase.id;
                                        rowIndex = i;
                                        return false;
                                    }
                                }

                            }
                        }
                    }
                }
            }


            return true;
        }

        #region IUndoDataのリストを返す

        /// <summary>
        /// IUndoDataのリストを返す
        /// </summary>
        /// <returns></returns>
        public List<IUndoData> GetUndoDatas()
        {
            // Container managers come first, then each layout, each preset and each table
            // individually, followed by the table order, settings, JS and manual.
            List<IUndoData> list = new List<IUndoData>();


            list.Add(imageManager);
            list.Add(printerMenuManager);
            list.Add(logManager);
            list.Add(labelManager);
            list.Add(fontManager);
            list.Add(systemManager);
            list.Add(presetGroupManager);
            list.Add(commData);
            list.Add(comNumberRingManager);
            list.Add(layoutManager.GetLayoutList());
            layoutManager.layouts.ForEach(lyt =>
            {
                list.Add(lyt);
            });

            presetManager.presets.ForEach(pst =>
            {
                list.Add(pst);
            });
            tableManager.tables.ForEach(table =>
            {
                list.Add(table);
            });
            list.Add(tableManager.tableOrder);
            list.Add(setting);
            list.Add(jsManager);
            list.Add(manual);
            return list;
        }

        #endregion


        /// <summary>
        /// NormalWindowsFontsを窓口の共通フォントに切り替えます
        /// </summary>
        public void ReplaceNormalWindowsFontUse()
        {
            //フォント見本イメージを新規作成　
            //プロセス間通信でフォント見本を作成
            ProgramArgs.RunExeWithArgs.CreateFont();
            //等待创建
            CreateFontPool.WaitAllCreateFont();
        }


        /// <summary>
        /// 指定したJSファイルが使用されているか
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsUsedJsFile(int id)
        {
            foreach (var lyt in layoutManager.layouts)
            {
                if (lyt.IsUsedJsFile(id))
                    return true;
            }

            return false;
        }



        /// <summary>
        /// TableのIDが使われているかどうかを確認する
        /// </summary>
        /// <param name="id">TABLEのid</param>
        /// <returns></returns>
        public bool IsUseTable(int id)
        {
            // An id with no table returns false before any reference is searched; otherwise
            // layouts, other tables and set-product inputs are checked in that order.
            Table tbl = tableManager.GetTable(id);

            if (tbl == null)
                return false;

            //レイアウトで使われているか
            if (this.layoutManager.IsUseTable(id))
            {
                return true;
            }
            //テーブルで使われているか
            if (this.tableManager.IsUseTable(id))
            {
                return true;
            }
            //セット商品で使われているか
            if (this.keepInputManager.IsUseTable(id))
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// Imageが使用されているか
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsUseImage(int id)
        {
            //レイアウトで使われているか
            if (this.layoutManager.IsUseImage(id))
            {
                return true;
            }
            //プリセットで使われているか
            if (this.presetManager.IsUseImage(id))
            {
                return true;
            }
            //テーブルで使われているか
            if (this.tableManager.IsUseImage(id))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// マークが使用されているか
        /// </summary>
        /// <returns></returns>
        public bool IsUseMark()
        {
            //レイアウトで使われているか
            if (this.layoutManager.IsUseMark())
            {
                return true;
            }
            //テーブルで使われているか
            if (this.tableManager.IsUseMark())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定のImageIDを変更する。
        /// </summary>
        /// <param name="oldId"></param>
        /// <param name="newId"></param>
        public void ReplaceImageId(int oldId, int newId)
        {
            //プリセットで使われているか
            this.presetManager.ReplaceImageId(oldId, newId);
            //レイアウトで使われているか
            this.layoutManager.ReplaceImageId(oldId, newId);
            //テーブルで使われているか
            this.tableManager.ReplaceImageId(oldId, newId);
            //画像情報のIDを変更
            imageManager.ReplaceImageId(oldId, newId);
        }

        /// <summary>
        /// 指定したGidが使われているかどうかを確認する
        /// </summary>
        /// <param name="gid"></param>
        /// <returns></returns>
        public bool IsUseLabel(string gid)
        {
            // Labels count as used only through layouts.
            return layoutManager.IsUseLabel(gid);
        }

        /// <summary>
        /// 指定したラベルIDを変更する
        /// </summary>
        /// <param name="oldGid"></param>
        /// <param name="newGid"></param>
        public void ReplaceLabelGid(string oldGid, string newGid)
        {
            // Only layouts are rewritten; the label object in labelManager keeps its gid.
            this.layoutManager.RelpaceLabelGid(oldGid, newGid);
        }


        /// <summary>
        /// Logが使用されているか
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsUseLog(int id)
        {
            //レイアウトで使われているか
            if (this.layoutManager.IsUseLog(id))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 指定のlogのIDを変更する。
        /// </summary>
        /// <param name="oldId"></param>
        /// <param name="newId"></param>
        public void ReplaceLogId(int oldId, int newId)
        {
            //レイアウトで使われているか
            this.layoutManager.ReplaceLogId(oldId, newId);

            // References in layouts are rewritten before the log entry's own id; the JS and ring
            // replacements below follow the same order.
            logManager.ReplaceLogId(oldId, newId);
        }


        /// <summary>
        /// 指定のJsのIDを変更する。
        /// </summary>
        /// <param name="oldId"></param>
        /// <param name="newId"></param>
        public void ReplaceJsFileId(int oldId, int newId)
        {
            //レイアウトで使われているか
            this.layoutManager.ReplaceJsFileId(oldId, newId);

            jsManager.ReplaceJsFileId(oldId, newId);
        }


        /// <summary>
        /// 指定のプリセット通し番号を指定したIDに変更する
        /// </summary>
        /// <param name="oldId"></param>
        /// <param name="newId"></param>
        public void ReplaceComNumberRingId(int oldId, int newId)
        {
            //レイアウトで使われているか
            this.layoutManager.ReplaceComNumberRingId(oldId, newId);

            comNumberRingManager.ReplaceComNumberRingId(oldId, newId);
        }


        /// <summary>
        /// 指定したフォントのIDを変更
        /// </summary>
        /// <param name="oldId"></param>
        /// <param name="newId"></param>
        public void ReplaceFontNo(int oldId, int newId = 0)
        {
            // Layout references are changed before the font manager's own entry.
            this.layoutManager.ReplaceFontNo(oldId, newId);
            this.fontManager.ReplaceFontNo(oldId, newId);
        }


        /// <summary>
        /// テーブルのIDを変更する
        /// </summary>
        /// <param name="oldId"></param>
        /// <param name="newId"></param>
        public void ReplaceTableId(int oldId, int newId = 0)
        {
            // Table id changes reach layouts, tables and set-product inputs, the same three places
            // IsUseTable searches and FromNeoXData rewrites after renumbering.
            this.layoutManager.ReplaceTalbeId(oldId, newId);
            this.tableManager.ReplaceTalbeId(oldId, newId);
            this.keepInputManager.ReplaceTalbeId(oldId, newId);
        }


        /// <summary>
        /// 牛肉印字 肉タグ表file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public Table ImportBeefTable(string fileName, int tag)
        {
            //同一tag存在貯め移動
            foreach (var t in tableManager.tables)
            {
                // A table with the same tag already present is returned as it is, and the file is
                // never read.
                if (t.header.tag == tag)
                {
                    return t;
                }
            }

            //本体のassembli取得
            var fullPath = PartnerPath.GetExeTablePath() + @"\" + fileName;
            // The file is looked up under PartnerPath.GetExeTablePath(); a missing file yields
            // null and nothing is added.
            if (!File.Exists(fullPath))
            {
                return null;
            }
            var neo7Tbl = new neo7Table();
            var imgList = new List<neo7Image>();
            var partImgList = new List<neo7Image>();
            // The file goes through two conversions: first into a neo7Table, then into a
            // neoXTable, and finally into a Table through FromNeoXTable with isTmpFile false.
            neo7Tbl.ReadNeo7TableFile(fullPath, DataCenter.GetET(), imgList, partImgList);

            var xTable = new neoXTable();
            xTable.FromNeo7Table(neo7Tbl);

            Table xTable2 = new Table();
            xTable2.FromNeoXTable(xTable, DataCenter.GetET(), isTmpFile: false);

            //malti用
            xTable2.header.tag = tag;
            // The imported table is tagged and placed in Std, then receives a fresh id from
            // GetATableId.
            xTable2.header.dataSystemId = DataSystemEnum.Std;

            xTable2.header.id = this.tableManager.GetATableId();
            var capList = new List<string>();
            this.tableManager.tables.ForEach(tbl =>
            {
                capList.Add(tbl.header.caption);
            });
            // The caption is passed with every existing caption to GetDifferenceText, and the
            // result replaces it before the table is added.
            xTable2.header.caption = DifferenceText.GetDifferenceText(xTable2.header.caption, capList, DataCenter.GetET());
            this.tableManager.tables.Add(xTable2);

            return xTable2;
        }

        /// <summary>
        /// 全アイテムのフリーバーコード高さの最小値が印字可能高さを超えていないかチェック
        /// </summary>
        public bool CheckFreeBarcodeMinHeight(out int lytId, out int cid, out int rowIndex)
        {
            lytId = 0;
            rowIndex = 0;
            cid = 0;
            // lytId is updated for every layout visited, so on success it holds the last layout's
            // id, or 0 when there are none; rowIndex comes from CheckBarcodeMinHeight.
            for (int layoutIndex = 0; layoutIndex < layoutManager.layouts.Count; layoutIndex++)
            {
                Layout lyt = layoutManager.layouts[layoutIndex];
                lytId = lyt.header.id;

                foreach (ChildLayout chl in lyt.childLayouts)
                {
                    // Only child layouts with isFreeBarcode set are checked, and the first failing
                    // one supplies cid.
                    if (chl.header.isFreeBarcode)
                    {
                        if (!chl.freeBarcode.CheckBarcodeMinHeight(out rowIndex))
                        {
                            cid = chl.cid;
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// マスタデータ（同じデータシステム）にある指定タイプのレイアウトを、まだ無ければプリセットと共に追加する
        /// </summary>
        public void AddLayoutFromMasterLayout(LayoutType type)
        {
            // The master data for the current system comes from DataCenter; nothing happens when
            // there is none or when this instance is itself the master.
            PartnerData master = DataCenter.GetData().GetMasterData(currentSystemId);
            if (master == null || master == this) return;
            foreach (Layout mlyt in master.layoutManager.layouts)
            {
                if (mlyt.header.type != type) continue;
                // Layouts are matched to master layouts by guid, so one already brought in is not
                // added twice even if its id differs.
                if (layoutManager.layouts.Exists(l => l.guid.Equals(mlyt.guid))) continue;
                Layout lyt;
                Preset pst;
                ClipboardData.CloneLayout(mlyt, master.GetPreset(mlyt.header.id), out lyt, out pst, true);
                // The clone never keeps the master's id; it gets a free number in the current
                // system.
                lyt.header.id = layoutManager.GetAFreeLayoutNo(currentSystemId, null, false);
                lyt.owner = layoutManager;
                GetLayoutList().AddLayout(lyt);
                // If cloning yields no preset, an empty one-row preset is created so every added
                // layout still has a preset.
                if (pst == null)
                {
                    pst = new Preset();
                    pst.InitRowCount(1);
                }
                // The preset is tied to the new layout id before it joins presetManager.
                pst.layoutid = lyt.header.id;
                pst.owner = presetManager;
                presetManager.presets.Add(pst);
            }
        }

        /// <summary>
        /// 取込データのユーザー外字・カスタムフォントを、新しいファイル名でこのデータに複製する
        /// </summary>
        public void MergeFontList(PartnerData data)
        {
            // Font copying is handed to FontCopyTask, built with this instance and the imported
            // data.
            new MainFormNeoXMethod.LayoutEdit.FontCopyTask(this, data).CopyFonts();
        }

        /// <summary>
        /// 取込データのラベル（用紙）のうち、このデータに無いものを追加する
        /// </summary>
        public void MergeLabelList(PartnerData data)
        {
            foreach (PartnerLabel label in data.labelManager.labels)
            {
                // Labels are matched by gid: one already present is kept and the incoming one is
                // ignored, and labels that are added go in as Copy() results.
                if (!labelManager.ContainsLabel(label.label.gid))
                {
                    labelManager.labels.Add(label.Copy());
                }
            }
        }
    }
}
