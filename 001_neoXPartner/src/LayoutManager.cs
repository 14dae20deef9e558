/*
 * Holds the layouts that belong to one PartnerData owner and acts on all of them together. New
 * layouts get a free id from a fixed range and a caption built from their label's size and type,
 * and they are registered through a lazily built LayoutList that orders them by its lytOrder. A
 * new data system is seeded with one layout per department for Std, or through InitMaster, which
 * imports a master layout file for Teltavik. Bulk methods rewrite table, image, label, font and
 * other ids in every layout, collect font usage, and report whether an id is still used. WriteTail
 * and ReadTail persist the current layout id and each layout's tail data in the order of layouts,
 * and ReadTail only fills layouts that already exist. owner must be set before the creating and
 * checking methods run, because they read its current data system, encoder, label list and ordered
 * list.
 */
using System;
using System.Collections.Generic;
using neoXPartner;
using System.IO;

namespace neoXPartner
{
    /// <summary>
    /// layouts holds the layout objects themselves, while lytList is a cached view of them ordered
    /// by its lytOrder; most bulk methods walk layouts, and the check methods walk the ordered
    /// view.
    /// </summary>
    public class LayoutManager : IDisposable , IWriteTail
    {
        /// <summary>
        /// Returns the lowest id in a fixed range that no layout in layouts uses and that exceptIds
        /// does not exclude. The range is 1 to 99 when isFixPrintLayout is set and 101 to 200
        /// otherwise, so 100 is never handed out. For example, with layouts 101 and 102 and
        /// exceptIds {103}, the result is 104. A data system other than Std or None, or a range
        /// with no free id, yields 0, and the callers in this class store that value without
        /// checking it.
        /// </summary>
        public int GetAFreeLayoutNo(DataSystemEnum dataSystem , List<int> exceptIds = null,bool isFixPrintLayout=false)
        {
            List<Layout> lyts = this.layouts;
            if (dataSystem == DataSystemEnum.Std || dataSystem==DataSystemEnum.None)
            {
                if(isFixPrintLayout)
                {
                    for (int i = 1; i <= 99; i++)
                    {
                        if (exceptIds != null)
                        {
                            // A null exceptIds means there are no extra exclusions.
                            if (exceptIds.Contains(i)) continue;
                        }
                        bool isUse = false;
                        foreach (Layout lyt in lyts)
                        {
                            if (lyt.header.id == i)
                            {
                                isUse = true;
                                break;
                            }
                        }
                        // Each candidate costs a full pass over layouts, but with at most 99 or
                        // 100 candidates the search stays small.
                        if (!isUse) return i;
                    }
                }
                else
                {
                    // This is the ordinary layout range, and it is the one every caller in this
                    // class gets, since none of them passes isFixPrintLayout.
                    for (int i = 101; i <= 200; i++)
                    {
                        if (exceptIds != null)
                        {
                            if (exceptIds.Contains(i)) continue;
                        }
                        bool isUse = false;
                        foreach (Layout lyt in lyts)
                        {
                            if (lyt.header.id == i)
                            {
                                isUse = true;
                                break;
                            }
                        }
                        if (!isUse) return i;
                    }
                }

            }
            // Reached for other data systems, and also when every id in the range is taken or
            // excluded.
            return 0;
        }

        /// <summary>
        /// Linear search that returns the first layout with the id, or null when none matches. When
        /// several layouts share an id, as can happen with 0 from GetAFreeLayoutNo, only the first
        /// of them is found.
        /// </summary>
        public Layout GetLayout(int id)
        {
            foreach(Layout lyt in this.layouts)
            {
                if (lyt.header.id == id) return lyt;
            }
            return null;
        }

        public string GetLayoutCaption(Layout lyt, EncodeTransfer et , DataSystemEnum systemId)
        {
            //このレイアウトを初めて開いたとき＝キャプションが設定されていないとき
            //ラベルの寸法でキャプションを設定する
            ChildLayout child = lyt.childLayouts[0];
            // The caption is built from the first child only, so childLayouts must hold at least
            // one entry. Passing -1 as exceptNo keeps every existing layout in the duplicate
            // check.
            PartnerLabel lbl = child.GetLabel();
            return GetLayoutCaption(lbl,lyt.header.type,-1,child.header.isFreeSize,child.header.isFreeBarcode, et , systemId);

        }

        //他のレイヤへ
        public string GetLayoutCaption(PartnerLabel lbl , LayoutType lytType, int exceptNo, bool freeSize, bool freeBarcode, EncodeTransfer et , DataSystemEnum systemId)
        {
            //ラベルの寸法でキャプションを設定する
            //旧タイプの寸法があれば、それを記載
            neoXConst.LayoutCaptionFromLabel.CaptionLabel cl = neoXConst.LayoutCaptionFromLabel.GetCaptionLabel(lbl.label.labelType, lbl.label.widthF, lbl.label.heightF);
            // This is the candidate size text, with width and height rounded up to whole
            // millimetres. For example, 39.2 by 30 gives "40×30mm", and a free-size label shows
            // only the width, as in "40mm幅".
            string a = string.Format("{0}×{1}mm", Math.Ceiling(lbl.label.widthF), Math.Ceiling(lbl.label.heightF));
            if(freeSize)
            {
                a = string.Format("{0}mm幅", Math.Ceiling(lbl.label.widthF));
            }
            // When the label type and size match an entry for an older size, that entry's width
            // and height replace the measured ones. The same rounding and the same free-size rule
            // still apply.
            if (cl!=null)
            {
                a = string.Format("{0}×{1}mm", Math.Ceiling(cl.oldWidth), Math.Ceiling(cl.oldHeight));
                if (freeSize)
                {
                    a = string.Format("{0}mm幅", Math.Ceiling(cl.oldWidth));
                }
            }
            //レイヤの種類を接頭語にして加える
            if (lytType == LayoutType.CopyLayout)
            {
                // Copy layouts and table layouts get a suffix instead of a prefix, and then no
                // free-size, free-barcode or label-type prefix is added.
                a = a + "コピー発行";
            }
            else if (lytType == LayoutType.TableLayout)
            {
                a = a + "テーブル一覧発行";
            }
            else if(freeSize)
            {
                a = "フリーサイズ" + a;
            }
            else if(freeBarcode)
            {
                a = "フリーバーコード" + a;
            }
            else
            {
                // This branch is reached only for a layout that is neither copy nor table, not
                // free-size and not free-barcode. A label type other than the three listed leaves
                // the text without a prefix. For example, a gap label of 40×30 becomes
                // "ギャップ40×30mm".
                switch(lbl.label.labelType)
                {
                    case LabelType.Contiue :
                        // マークなし
                        a = "マークなし" + a;
                        break;
                    case LabelType.Gap :
                        // ギャップ
                        a = "ギャップ" + a;
                        break;
                    case LabelType.Mark :
                        // マーク
                        a = "マーク" + a;
                        break;
                }
            }
            // This is applied after every other choice, so the discount prefix always comes first,
            // as in "値下ギャップ40×30mm".
            if(lytType == LayoutType.Discount)
            {
                a = "値下" + a;
            }
            //すでに登録している別のレイヤーとキャプションが重複しないように
            List<string> except = new List<string>();
            // Only captions of layouts in the requested data system or in None are compared, so
            // the same caption may still exist in another data system.
            foreach (Layout o in this.layouts)
            {
                if (o.header.id == exceptNo)
                {
                    //指定があれば、除外する
                    continue;
                }
                if(o.header.dataSystem!=systemId&&o.header.dataSystem!=DataSystemEnum.None) continue;
                except.Add(o.header.caption);
            }
            //キャプションをリネーム
            return DifferenceText.GetDifferenceText(a, except, et);
        }
        //既存のラベルのキャプションとで重複しないように
        public string GetDifferentLayoutCaption(Layout lyt , EncodeTransfer et)
        {
            // Unlike the caption builder above, this collects captions from every data system.
            // Only layouts with this layout's own id are skipped, so another layout that shares
            // the id is skipped too.
            List<string> except = new List<string>();
            foreach (Layout o in this.layouts)
            {
                if (lyt.header.id == o.header.id)
                {
                    //自分のidは除外
                    continue;
                }
                except.Add(o.header.caption);
            }

            // The layout's current caption is the starting text. Its header is not changed here,
            // so the caller has to store the returned value.
            return DifferenceText.GetDifferenceText(lyt.header.caption, except, et);
        }

        //WriteTailを追加
        public PartnerData owner = null;
        public PartnerGUId guid = new PartnerGUId();
        /// <summary>
        /// WriteTail saves layouts in this order, while the order shown in the list comes from
        /// lytList.
        /// </summary>
        public List<Layout> layouts = new List<Layout>();
        /// <summary>
        /// GetLayoutList builds this lazily and ResetLayoutList drops it, and its owner points back
        /// to this manager.
        /// </summary>
        private LayoutList lytList = null;
        /// <summary>
        /// GetCurrentLayout looks this id up, and the tail methods write and read it. A value of 0
        /// matches no layout unless some layout was given 0 as its id.
        /// </summary>
        public int currentLayoutId = 0;
        /// <summary>
        /// Makes a second call to Dispose do nothing.
        /// </summary>
        private bool isDisposed = false;

        // まだ、なにもない
        public LayoutManager()
        {
        }
        //IDisposable -------------------------------------
        public void Dispose()
        {
            if (this.isDisposed) return;

            this.isDisposed = true;

            //レイアウトの破棄
            foreach (Layout lyt in this.layouts)
            {
                // Each layout is disposed, but the entries stay in layouts afterwards.
                lyt.Dispose();
            }
        }
        public Layout GetCurrentLayout()
        {
            // Returns null when currentLayoutId matches no layout.
            return this.GetLayout(this.currentLayoutId);
        }

        //レイアウトリスト用の操作クラスを得る
        // この操作クラスは使い終わったら捨てること
        public LayoutList GetLayoutList()
        {
            //用意されていないとき
            if (this.lytList == null)
            {
                // On first use the cached list is created and each layout in layouts is passed to
                // its AddLayout once.
                this.lytList = new LayoutList();
                this.lytList.owner = this;
                this.layouts.ForEach((Layout lyt) =>
                {
                    this.lytList.AddLayout(lyt);
                });
            }
            //リセット
            this.lytList.layouts.Clear();
            // The list is rebuilt on every call from lytOrder, so the returned layouts follow that
            // order. Ids in lytOrder that GetLayout can no longer resolve are dropped, for example
            // after DeleteLayout, and layouts whose id is not in lytOrder do not appear. The loop
            // runs over a copy of lytOrder, so any change AddLayout makes to lytOrder does not
            // disturb it.
            List<int> temps = new List<int>(this.lytList.lytOrder);
            temps.ForEach((int id) =>
            {
                Layout a = GetLayout(id);
                if (a != null)
                {
                    this.lytList.AddLayout(a);
                }
            });
            // The same cached instance is returned each time until ResetLayoutList clears it.
            return this.lytList;
        }

        //新規レイアウトを作成して一覧に登録する 通常新規
        //layoutTypeはコピーとビーフ用
        public Layout NewLayout(string labelGid, LayoutType layoutType=LayoutType.None)
        {
            // Creates a layout with one child and takes an id from GetAFreeLayoutNo for the
            // owner's current data system, which gives an id in the 101 to 200 range. The layout
            // is registered through the ordered list before its caption is computed. The child
            // receives the same caption as its parent.
            Layout lyt = new Layout();
            //校正レイアウトを１つ作成
            ChildLayout child = lyt.AddAChildLayout();
            //選択しているラベル
            lyt.header.id = this.GetAFreeLayoutNo(owner.currentSystemId);
            // The new layout starts with its only child selected.
            lyt.currentChildLayoutCid = child.cid;
            //デフォルトラベル
            child.header.labelGid = labelGid;
            lyt.owner = this;
            //フリーサイズラベル
            child.header.isFreeSize = child.GetLabel().label.isFreesizeLabel;
            //レイアウト一覧で管理するため
            LayoutList lytList = GetLayoutList();
            // Copy and Beef layouts keep the requested type and join the None data system, and
            // GetLayoutCaption includes None layouts in every system's duplicate check. Any other
            // layoutType value is not stored, so the header keeps its default type.
            if(layoutType == LayoutType.CopyLayout || layoutType == LayoutType.Beef)
            {
                lyt.header.type = layoutType;
                lyt.header.dataSystem = DataSystemEnum.None;
            }
            else
            {
                lyt.header.dataSystem = owner.currentSystemId;
            }
            lytList.AddLayout(lyt);

            // The id was already chosen at this point, and it is 0 when the current system is
            // neither Std nor None or when the range is full.
            lyt.header.caption = this.GetLayoutCaption(lyt, owner.et , owner.currentSystemId);
            //子レイヤもフォーマットする場合があるのでキャプションを更新しておく
            child.header.caption = lyt.header.caption;
            return lyt;
        }

        //指定したIDのレイアウトの次にレイアウトを作成して一覧に登録する 挿入
        public Layout InsertNewLayout(int curId, string labelGid, LayoutType layoutType = LayoutType.None)
        {
            // Setup is the same as in NewLayout, but the new layout is placed right after the
            // layout with curId in the ordered list.
            Layout lyt = new Layout();
            // The type and data system are set here and set again once the insert point is found.
            // A layout whose curId is missing therefore keeps its Copy or Beef settings, while
            // other types keep the header's default data system.
            if (layoutType == LayoutType.CopyLayout || layoutType == LayoutType.Beef)
            {
                lyt.header.type = layoutType;
                lyt.header.dataSystem = DataSystemEnum.None;
            }
            // 校正レイアウトを１つ作成
            ChildLayout child = lyt.AddAChildLayout();
            lyt.header.id = this.GetAFreeLayoutNo(owner.currentSystemId);
            lyt.currentChildLayoutCid = child.cid;
            child.header.labelGid = labelGid;
            lyt.owner = this;
            child.header.isFreeSize = child.GetLabel().label.isFreesizeLabel;
            LayoutList lytList = GetLayoutList();
            // 指定したレイアウトの次に登録
            int count = lytList.layouts.Count;
            // count is read before AddLayout, so the scan covers only the layouts that were in the
            // list before, and i is the index of the layout with curId. If no layout has curId,
            // the new layout is never added to the list, but it is still captioned and returned.
            for(int i=0; i<count ; i++)
            {
                if(lytList.layouts[i].header.id==curId)
                {
                    // The layout is added first and moved second. ResetLayoutOrder receives the
                    // new id and the index i of the layout it should follow.
                    lytList.AddLayout(lyt);

                    //指定したレイアウトの次にくるように指定する
                    lytList.ResetLayoutOrder(lyt.header.id, i);

                    if (layoutType == LayoutType.CopyLayout || layoutType == LayoutType.Beef)
                    {
                        lyt.header.type = layoutType;
                        lyt.header.dataSystem = DataSystemEnum.None;
                    }
                    else
                    {
                        lyt.header.dataSystem = owner.currentSystemId;
                    }
                    break;
                }
            }

            // The caption uses the owner's current system whether or not the insert point was
            // found.
            lyt.header.caption = this.GetLayoutCaption(lyt, owner.et, owner.currentSystemId);
            //子レイヤもフォーマットする場合があるのでキャプションを更新しておく
            child.header.caption = lyt.header.caption;
            return lyt;
        }

        //上に対して、sysに指定しているデータシステムのレイアウトを新規作成して一覧へ
        //追加のみ
        public Layout NewLayout(string labelGid , DataSystemEnum sys)
        {
            // This variant is used when seeding a data system. The id, data system and caption all
            // come from sys instead of the owner's current system. isFreeSize and the layout type
            // stay at their defaults, and the layout is appended to the ordered list rather than
            // inserted.
            Layout lyt = new Layout();
            //校正レイアウトを１つ作成
            ChildLayout child = lyt.AddAChildLayout();
            //選択しているラベル
            lyt.header.id = this.GetAFreeLayoutNo(sys);
            lyt.currentChildLayoutCid = child.cid;
            lyt.header.dataSystem = sys;
            //デフォルトラベル
            child.header.labelGid = labelGid;
            lyt.owner = this;
            //レイアウト一覧で管理するため
            LayoutList lytList = GetLayoutList();
            lytList.AddLayout(lyt);

            // The id, caption and dataSystem all come from sys.
            lyt.header.caption = this.GetLayoutCaption(lyt, owner.et, sys);
            //子レイヤもフォーマットする場合があるのでキャプションを更新しておく
            child.header.caption = lyt.header.caption;
            return lyt;
        }

        //指定したIDのレイアウトが所属しているデータシステムを返す
        public DataSystemEnum GetLayoutSystemId(int id)
        {
           
                // The first layout with the id decides the result. An unknown id also yields None,
                // so None cannot tell a missing layout apart from a layout in the None system.
                foreach (Layout lyt in this.layouts)
                {
                    if (lyt.header.id == id)
                    {
                        return lyt.header.dataSystem;
                    }
                }
            
            return DataSystemEnum.None;
        }

        public void RemoveDataSystem(DataSystemEnum sys)
        {
            //存在しないシステムの用紙を削除
            for (int cc = this.layouts.Count - 1; cc >= 0; cc--)
            {
                // Walking from the end lets RemoveAt run without skipping the entry that slides
                // into the freed slot. Removed layouts are not disposed here, and the cached list
                // only drops them on the next GetLayoutList call.
                if (this.layouts[cc].header.dataSystem == sys) this.layouts.RemoveAt(cc);
            }
        }

        /// <summary>
        /// For Std this creates one layout per department, or a single layout when there are no
        /// departments. Each of these layouts uses the gid of the last label in the owner's label
        /// list, so that list must not be empty. Every other system goes through InitMaster
        /// followed by a font reload.
        /// </summary>
        public void NewDataSystem(DataSystemEnum sys)
        {
            PartnerData d = this.owner;
                if (sys == DataSystemEnum.Std)
                {
                    if (d.departmentManager.departnerments.Count > 0)
                    {
                        foreach (PartnerDerpartment dpm in d.departmentManager.departnerments)
                        {
                            //レイアウトリスト
                            LayoutList lytList = this.GetLayoutList();
                            // The department from the loop is not passed in, so every layout made
                            // here uses the same label gid and differs from the others by id and
                            // caption.
                            Layout lyt = this.NewLayout(
                                d.labelManager.labels[d.labelManager.labels.Count - 1].label.gid,
                                sys);

                        }
                    }
                    else
                    {
                        //レイアウトリスト
                        LayoutList lytList = this.GetLayoutList();
                        // Only this branch switches the owner's current system to sys, and it does
                        // so before the layout is created.
                        d.currentSystemId = sys;
                        Layout lyt = this.NewLayout(
                            d.labelManager.labels[d.labelManager.labels.Count - 1].label.gid,
                            sys);

                    }
                }
                else
                {
                    //レイアウトリスト
                    LayoutList lytList = this.GetLayoutList();
                    // InitMaster acts only for Teltavik. For any other non-Std system, this branch
                    // creates no layout and only reloads fonts.
                    this.InitMaster(sys);
                    //マスターレイアウトをインポートすると
                    //ユーザーフォントのリロードも必要かな？
                    d.fontManager.ReloadDLLUserAndCustomFont();

                }
            
        }

        /// <summary>
        /// Imports the master layout for sys from the master folder. Only Teltavik is handled. A
        /// missing folder, or a folder with no matching file, leaves everything unchanged.
        /// </summary>
        private void InitMaster(DataSystemEnum sys)
        {
            if (sys == DataSystemEnum.Teltavik)
            {
                string folderPath = PartnerPath.GetNeoFixMasterFolder();
                DirectoryInfo di = new DirectoryInfo(folderPath);
                if(di.Exists)
                {
                    FileInfo[] files = di.GetFiles();
                    foreach(FileInfo fi in files)
                    {
                        // The first file whose extension equals ".lp10m" exactly is taken. The ==
                        // comparison is ordinal and case-sensitive, so ".LP10M" does not match,
                        // and the order GetFiles returns decides between several matches.
                        if(fi.Extension == ".lp10m")       //パートナー用マスター
                        {
                            folderPath = fi.FullName;       //フルパスに書き換えて
                            break;                          //ループから抜ける
                        }
                    }

                    // folderPath also serves as the result of the search, and it differs from the
                    // folder path only when a file was found above.
                    if(folderPath != PartnerPath.GetNeoFixMasterFolder())
                    {
                        //マスターレイアウトをインポートする
                        neoXData neoData = new neoXData();
                        neoXFile file = new neoXFile();
                        bool isNew;                         //マスターは新形式に対応
                        // The file is read into a neoXFile, which is converted to neoXData and
                        // then to MasterData.
                        file.Read(folderPath, owner.et, out isNew);
                        neoData.ReadFromNeoXFile(file, owner.et);
                        //データベースにパートナーとして登録する
                        MasterData md = new MasterData();
                        md.FromNeoXData(neoData, owner.et);
                        md.masterSystem = sys;
                        // Only the first layout of the imported master is tagged with sys, so the
                        // import must contain at least one layout.
                        md.layoutManager.layouts[0].header.dataSystem = sys;

                        DataCenter dc = DataCenter.GetData();
                        // The imported data is registered in the shared DataCenter twice, as
                        // printer data and as a partner entry.
                        dc.AddAPrinterData(neoData);
                        dc.partnerDatas.Add(md);        //これを参照するおそらく　なくていいのかも

                        
                        Layout newLyt = null;
                        // layouts[0] was just tagged with sys, so this loop stops at layouts[0].
                        // That layout becomes newLyt if it is a MasterLayout, and its type is set
                        // to PrintLayout when its id lies from 1 to 99.
                        foreach (Layout lyt in md.layoutManager.layouts)
                        {
                            if (lyt.header.dataSystem == sys)
                            {
                                if (lyt.header.type == LayoutType.MasterLayout)
                                {
                                    newLyt = lyt;
                                }
                                if (lyt.header.id >= 1 && lyt.header.id <= 99)
                                {
                                    foreach (ChildLayout cl in lyt.childLayouts)
                                    {
                                        lyt.header.type = LayoutType.PrintLayout;
                                    }
                                }
                                break;
                            }
                        }
                        if (newLyt != null) //iSheet & iCarrot
                        {
                            LayoutList lytList = GetLayoutList();
                            if (lytList != null)
                            {
                                if (lytList.layouts.Count <= 0)         //レイアウトリストが空のときだけマスターを登録する
                                {
                                    // The master layout is adopted by this manager and added
                                    // through the ordered list. The label its first child refers
                                    // to is also copied into the owner's label list whenever
                                    // MasterData resolves it.
                                    newLyt.owner = this;
                                    lytList.AddLayout(newLyt);
                                    PartnerLabel pl = md.GetLabel(newLyt.childLayouts[0].header.labelGid);
                                    if (pl != null)
                                    {
                                        owner.labelManager.labels.Add(pl);
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }

        public Layout GetMasterLayout(DataSystemEnum sys)
        {
            // The search runs over the ordered list from GetLayoutList, not over layouts, and
            // returns the first MasterLayout it finds, or null.
            LayoutList lytList = GetLayoutList();
            foreach (Layout lyt in lytList.layouts)
            {
                if (lyt.header.type == LayoutType.MasterLayout) return lyt;
            }
            return null;
        }

        //部門情報が削除された時は、部門で参照している用紙を整理を考える。部門情報で用紙を参照しているため。
        public void RemoveDepartment(PartnerDerpartment dp)
        {
        }
        //部門情報が新規登録された時は、部門で参照している用紙の整理を考える。部門情報で用紙を参照しているため。
        public void NewDepartment(PartnerDerpartment dp)
        {
        }

        //アイテムが常に表示しているテキストのヒントを隠す
        public void HideAllTextToolTip()
        {
            // Visits every child of every layout, not just the current one.
            foreach (Layout lyt in this.layouts)
            {
                foreach (ChildLayout cl in lyt.childLayouts)
                {
                    cl.HideTextTip();
                }
            }
        }

        //表の番号に変更があったとき
        public void ModifyItemsTableNo(int oldId, int id, out List<Layout> mlytList)
        {
            // mlytList is created before the early returns, so callers always get a list, and that
            // list is empty when nothing changed.
            mlytList = new List<Layout>();
            //表番号に変更がなければ、処理は不要
            if (oldId == id) return;
            //表番号を解除していれば、処理は不要
            if (id <= 0) return;
            // Keyed by layout id, so a layout with many changed items is reported once. The output
            // order is the dictionary's enumeration order.
            Dictionary<int, Layout> lytMap = new Dictionary<int, Layout>();
            foreach (Layout lyt in this.layouts)
            {
                foreach (ChildLayout cl in lyt.childLayouts)
                {
                    LayoutItemBaseCollection items = cl.items;
                    foreach (LayoutItemBase item in items)
                    {
                        //バーコードも表参照可能に対応
                        //表DBオブジェクトを参照しているとき
                        if (item.IsDataSource(DataSource.Table) || item.IsInputProperty(InputProperty.TableLink))
                        {
                            //古い表番号であれば、新しい表番号に置き換える
                            if ((ushort)item.itemBase.tableId == oldId)
                            {
                                // tableId is compared after a cast to ushort and stored back as a
                                // short, so ids are handled as 16-bit values. For example,
                                // renumbering table 3 to 5 rewrites every item that holds 3,
                                // whether it links through its data source or through the
                                // TableLink input property.
                                item.itemBase.tableId = (short)id;
                                if (!lytMap.ContainsKey(lyt.header.id))
                                {
                                    lytMap[lyt.header.id] = lyt;
                                }
                            }
                        }
                        // The extended table reference is checked separately, so one item can have
                        // both its main link and its extended link rewritten.
                        if (item.IsExtendDataSource(DataSource.Table))
                        {
                            if ((ushort)item.itemBase.extendTableId == oldId)
                            {
                                item.itemBase.extendTableId = (short)id;
                                if (!lytMap.ContainsKey(lyt.header.id))
                                {
                                    lytMap[lyt.header.id] = lyt;
                                }
                            }
                        }
                    }
                }
            }
            foreach (KeyValuePair<int, Layout> kvp in lytMap)
            {
                mlytList.Add(kvp.Value);
            }
        }
        //表の番号に変更があったとき　用紙側
        public void ModifyLayoutTableLink(int oldId, int id, out List<Layout> mlytList)
        {
            // Follows the same pattern as ModifyItemsTableNo, but for the layout-level link, and
            // only on table layouts. Unlike that method, there is no early return for an id of
            // zero or less.
            mlytList = new List<Layout>();
            //表番号に変更がなければ、処理は不要
            if (oldId == id) return;
            Dictionary<int, Layout> lytMap = new Dictionary<int, Layout>();
            foreach (Layout lyt in this.layouts)
            {
                if (!lyt.IsTableLayout()) continue;

                //表DBオブジェクトを参照しているとき
                //古い表番号であれば、新しい表番号に置き換える
                if ((ushort)lyt.header.linkTableId == oldId)
                {
                    lyt.header.linkTableId = id;

                    if (!lytMap.ContainsKey(lyt.header.id))
                    {
                        lytMap[lyt.header.id] = lyt;
                    }
                }
            }
            foreach (KeyValuePair<int, Layout> kvp in lytMap)
            {
                mlytList.Add(kvp.Value);
            }
        }

        //表番号は違わないけど、フィールド番号が違うケースがあるかもしれないから
        public void ModifyItemsTableFieldNo(List<Dictionary<int, Dictionary<string, int>>> list , List<Dictionary<int, Dictionary<string, int>>> list2  ,short id ,out List<Layout> mlytList)
{
            mlytList = new List<Layout>();
            Dictionary<int, Layout> lytMap = new Dictionary<int, Layout>();
            for (int i = 0; i < this.layouts.Count; i++)
            {
                Layout lyt = this.layouts[i];
                // list and list2 are indexed in step with this.layouts; a shorter list ends the
                // scan early, and the layouts changed so far are still reported.
                if(i>=list.Count)
                {
                    break;
                }
                Dictionary<int, Dictionary<string, int>> cmap = list[i];
                // list2 must have an entry at every index that list has, or this indexer throws.
                Dictionary<int, Dictionary<string, int>> cmap2 = list2[i];
                List<ChildLayout> cllyt = lyt.childLayouts;
                foreach (ChildLayout cl in cllyt)
                {
                    // A child is handled only when both maps contain its cid. Each inner map goes
                    // from an item key to the new field number.
                    if (!cmap.ContainsKey(cl.cid)) continue;
                    if (!cmap2.ContainsKey(cl.cid)) continue;
                    Dictionary<string, int> cmap_cl = cmap[cl.cid];
                    foreach (KeyValuePair<string, int> k in cmap_cl)
                    {
                        LayoutItemBase item = cl.items[k.Key];
                        // An item that comes back as null for a key is skipped.
                        if (item != null)
                        {
                            //固定値に変更した場合もあるので、固定値のケースも含む
                            if (item.IsDataSource(DataSource.Table) && item.itemBase.tableId == id)
                            {
                                //フィールドが変わっていれば用紙が更新対象
                                if (item.itemBase.tableFieldNo != k.Value)
                                {
                                    if (!lytMap.ContainsKey(lyt.header.id))
                                    {
                                        lytMap[lyt.header.id] = lyt;
                                    }
                                }
                                // The field number is written back even when it has not changed,
                                // but only a different value puts the layout in the result. For
                                // example, an item on table id with field 3 and a map value of 4
                                // is set to 4, and its layout is reported. The cast to byte keeps
                                // only the low 8 bits.
                                item.itemBase.tableFieldNo = (byte)k.Value;
                            }
                        }
                    }
                    // The second map does the same for the extended table reference and
                    // extendTableField.
                    cmap_cl = cmap2[cl.cid];
                    foreach (KeyValuePair<string, int> k in cmap_cl)
                    {
                        LayoutItemBase item = cl.items[k.Key];
                        if (item != null)
                        {
                            //固定値に変更した場合もあるので、固定値のケースも含む
                            if (item.IsExtendDataSource(DataSource.Table) && item.itemBase.extendTableId == id)
                            {
                                //フィールドが変わっていれば用紙が更新対象
                                if (item.itemBase.extendTableField != k.Value)
                                {
                                    if (!lytMap.ContainsKey(lyt.header.id))
                                    {
                                        lytMap[lyt.header.id] = lyt;
                                    }
                                }
                                item.itemBase.extendTableField = (byte)k.Value;
                            }
                        }
                    }
                }
            }
            foreach (KeyValuePair<int, Layout> kvp in lytMap)
            {
                mlytList.Add(kvp.Value);
            }
        }

        //表のフィールドの長さが変わった時。アイテムの長さが表の長さを超えていたら、アイテムの長さも更新。
        public bool ModifyItemsDataLenth(Table t , EncodeTransfer et ,out List<Layout> mlytList)
        {
            // Returns true when any item's lengths changed, and lists each touched layout once in
            // mlytList.
            Dictionary<int, Layout> lytMap = new Dictionary<int, Layout>();
            mlytList = new List<Layout>();
            bool isUpdate = false;
            //コードテーブルであれば、バーコードに対してのみ
            if (t.IsCodeTable())
            {
                foreach (Layout lyt in this.layouts)
                {
                    foreach (ChildLayout cl in lyt.childLayouts)
                    {
                        LayoutItemBaseCollection items = cl.items;
                        foreach (LayoutItemBase item in items)
                        {
                            if(item.IsDataSource(DataSource.Table))
                            {
                                if(item.itemBase.tableId==t.header.id)
                                {
                                    // For a code table, field 0 sets dataLen and field 1 sets
                                    // printLen, so t.fields needs at least two entries. An item
                                    // whose lengths already match is left alone and is not
                                    // resized.
                                    if (item.itemBase.dataLen != t.fields[0].fieldSize
                                        || item.itemBase.printLen != t.fields[1].fieldSize)
                                    {
                                        if(item.itemBase.dataLen != t.fields[0].fieldSize
                                            || item.itemBase.printLen != t.fields[1].fieldSize)
                                        {    
                                            if (!lytMap.ContainsKey(lyt.header.id))
                                            {
                                                lytMap[lyt.header.id] = lyt;
                                            }
                                        }
                                        //CodeValueのみ対象
                                        item.itemBase.dataLen = t.fields[0].fieldSize;
                                        item.itemBase.printLen = t.fields[1].fieldSize;
                                        //アイテムの描画を実施
                                        item.MakeSize(et);
                                        isUpdate = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (Layout lyt in this.layouts)
                {
                    foreach (ChildLayout cl in lyt.childLayouts)
                    {
                        //デフォルト属性であれば対象外　実際はここに来ないはず
                        LayoutItemBaseCollection items = cl.items;
                        foreach (LayoutItemBase item in items)
                        {
                            if (item.IsDataSource(DataSource.Table))
                            {
                                if (item.itemBase.tableId == t.header.id)
                                {
                                    bool isML = false;
                                    //キーフィールドの時は、アイテム側は０を保持していても、常にキーフィールドが書ける
                                    if (item.itemBase.tableFieldNo == t.header.keyFieldIndex)
                                    {
                                        // keyFieldIndex is 1-based, hence the -1. A key-field item
                                        // gets dataLen and printLen both equal to that field's
                                        // size, so a key field of size 13 gives 13 and 13.
                                        if(item.itemBase.dataLen != t.fields[t.header.keyFieldIndex-1].fieldSize 
                                            || item.itemBase.printLen != t.fields[t.header.keyFieldIndex - 1].fieldSize)
                                        {
                                            if (!lytMap.ContainsKey(lyt.header.id))
                                            {
                                                lytMap[lyt.header.id] = lyt;
                                            }
                                            item.itemBase.dataLen = t.fields[t.header.keyFieldIndex - 1].fieldSize;
                                            item.itemBase.printLen = item.itemBase.dataLen;
                                            isUpdate = true;
                                            isML = true;
                                        }
                                    }
                                    else
                                    {
                                        //日時型の時は、絶対に元の文字列を適用するため、以下の対象からは除外する
                                        if (!(item is DateTimeItem))
                                        {
                                            //対象のフィールドを取得
                                            short fs = t.fields[item.itemBase.tableFieldNo - 1].fieldSize;
                                            //価格のフィールドは８益必要
                                            if (item is PriceItem && fs > 8) fs = 8;

                                            // Non-key items take dataLen 0 and take the field size
                                            // as printLen, with price items capped at 8. For
                                            // example, a price field of size 10 gives printLen 8
                                            // and dataLen 0. tableFieldNo is 1-based here as well.
                                            if (item.itemBase.printLen != fs
                                                || item.itemBase.dataLen != 0)
                                            {
                                                if (!lytMap.ContainsKey(lyt.header.id))
                                                {
                                                    lytMap[lyt.header.id] = lyt;
                                                }
                                                item.itemBase.dataLen = 0;
                                                item.itemBase.printLen = fs;

                                                isUpdate = true;
                                                isML = true;
                                            }
                                        }
                                    }
                                    // MakeSize runs only for items whose lengths were changed, so
                                    // unchanged items keep their current size.
                                    if (isML)
                                    {
                                        item.MakeSize(et);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            foreach (KeyValuePair<int, Layout> kvp in lytMap)
            {
                mlytList.Add(kvp.Value);
            }
            return isUpdate;
        }

        //指定したIDのレイアウトの次にレイアウトを作成して一覧に登録する 挿入
        public void InsertLayout(int curId, Layout nlyt)
        {
            // Unlike InsertNewLayout, the layout is added before the scan, so count already
            // includes it. If curId is not found, the layout stays wherever AddLayout placed it.
            LayoutList lytList = GetLayoutList();
            // 指定したレイアウトの次に登録
            lytList.AddLayout(nlyt);
            int count = lytList.layouts.Count;
            for (int i = 0; i < count; i++)
            {
                if (lytList.layouts[i].header.id == curId)
                {
                    //指定したレイアウトの次にくるように指定する
                    lytList.ResetLayoutOrder(nlyt.header.id, i);
                    break;
                }
            }
        }

        //１つ先のレイアウトIdを得る
        public int GetNextLayoutId(int insertPosId)
        {
            //削除対象
            int nextId = -1;
            // Uses the ordered list obtained through the owner, so the answer follows the
            // displayed order. For example, with order 101, 105, 102 and insertPosId 105, the
            // result is 102.
            LayoutList lytList = this.owner.GetLayoutList();
            for (int i = 0; i < lytList.layouts.Count; i++)
            {
                if (lytList.layouts[i].header.id == insertPosId)
                {
                    if (i < lytList.layouts.Count - 1)
                    {
                        nextId = lytList.layouts[i + 1].header.id;
                        break;
                    }
                    else
                    {
                        //一覧の一番後ろだから、削除用紙の次はなし
                        break;
                    }
                }
            }
            // -1 is returned both when insertPosId is last and when it is not in the list.
            return nextId;
        }

        //値下レイアウトの入力項目とプリセット項目を初期化
        public void InitDiscountLayoutInputItemAndPreset(EncodeTransfer et)
        {
            foreach (Layout lyt in this.layouts)
            {
                // Only layouts that report themselves as discount layouts are reinitialised, and
                // they use the given encoder.
                if (lyt.IsDiscLayout())
                {
                    lyt.InitDiscountInputItemAndPreset(et);
                }
            }
        }

        //すげーシンプルなのに
        //いままで、layoutManagerを経由してない印象が。。
        public void DeleteLayout(int id)
        {
            // Removes only the first layout with the id from layouts. The layout is not disposed.
            // The next GetLayoutList call leaves the id out, because GetLayout no longer finds it.
            for (int i = 0; i < this.layouts.Count; i++)
            {
                if (this.layouts[i].header.id == id)
                {
                    layouts.RemoveAt(i);
                    return;
                }
            }
        }

        public void AddLayout(Layout lyt)
        {
            // Appends to layouts only. The layout shows up in GetLayoutList only when lytOrder
            // contains its id.
            this.layouts.Add(lyt);
        }



        //すべてのアイテムフォント情報を取得 ユーザーフォント
        //Key は、フォントID  VALUE の　Tupleは　Item1 がレイアウトID Item2　が アイテムリスト
        public Dictionary<int, List<Tuple<int, List<neoXItemFont>>>> GetAllItemUserFontInfo()
        {
            // The result maps a font id to a list of (layout id, items) pairs. For example, if
            // layout 101 uses font 7 in items a and b and layout 102 uses it in item c, result[7]
            // holds (101, [a, b]) and (102, [c]).
            Dictionary<int, List<Tuple<int, List<neoXItemFont>>>> result =
                new Dictionary<int, List<Tuple<int, List<neoXItemFont>>>>();

            foreach (Layout lyt in this.layouts)
            {
                Dictionary<int, List<neoXItemFont>> fonts = lyt.GetAllItemUserFontInfo();
                foreach (KeyValuePair<int, List<neoXItemFont>> kvp in fonts)
                {
                    if (!result.ContainsKey(kvp.Key))
                    {
                        result[kvp.Key] = new List<Tuple<int, List<neoXItemFont>>>();
                    }
                    List<neoXItemFont> ill = null;
                    // An existing pair for this layout id is reused, so layouts that share an id
                    // have their items merged into one pair.
                    foreach (Tuple<int, List<neoXItemFont>> tp in result[kvp.Key])
                    {
                        if (tp.Item1 == lyt.header.id)
                        {
                            ill = tp.Item2;
                        }
                    }
                    if (ill == null)
                    {
                        Tuple<int, List<neoXItemFont>> tp2 = new Tuple<int, List<neoXItemFont>>(lyt.header.id, new List<neoXItemFont>());
                        result[kvp.Key].Add(tp2);
                        ill = tp2.Item2;
                    }
                    ill.AddRange(kvp.Value);
                }
            }
            return result;
        }
        
        //すべてのアイテムフォント情報を取得 カスタムフォント
        public Dictionary<int, List<neoXItemFont>> GetAllItemCustomFontInfo()
        {
            // Merges each layout's map into one map keyed by font id. Unlike the user-font
            // version, this map does not record which layout an item came from.
            Dictionary<int, List<neoXItemFont>> result = new Dictionary<int, List<neoXItemFont>>();

            foreach (Layout lyt in this.layouts)
            {
                Dictionary<int, List<neoXItemFont>> fonts = lyt.GetAllItemCustomFontInfo();
                foreach (KeyValuePair<int, List<neoXItemFont>> kvp in fonts)
                {
                    if (!result.ContainsKey(kvp.Key))
                    {
                        result[kvp.Key] = new List<neoXItemFont>();
                    }
                    result[kvp.Key].AddRange(kvp.Value);
                }
            }
            return result;
        }

        //すべてのアイテムフォント情報を取得 TTFファイル
        public Dictionary<int, List<neoXItemFont>> GetAllItemFontInfo()
        {
            // Uses the same merge as the custom-font version, over each layout's TTF font
            // information, and IsUsedFontId tests only the keys of this map.
            Dictionary<int, List<neoXItemFont>> result = new Dictionary<int, List<neoXItemFont>>();

            foreach (Layout lyt in this.layouts)
            {
                Dictionary<int, List<neoXItemFont>> fonts = lyt.GetAllItemFontInfo();
                foreach (KeyValuePair<int, List<neoXItemFont>> kvp in fonts)
                {
                    if (!result.ContainsKey(kvp.Key))
                    {
                        result[kvp.Key] = new List<neoXItemFont>();
                    }
                    result[kvp.Key].AddRange(kvp.Value);
                }
            }
            return result;
        }

        public bool IsUsedFontId(int id)
        {
            // Builds the full map just to test one key, so the cost grows with every item in every
            // layout.
            Dictionary<int, List<neoXItemFont>> result = this.GetAllItemFontInfo();
            if (result.ContainsKey(id)) return true;
            return false;

        }

        //IWriteTail ----------------------
        public void WriteTail(PartnerBuffer write , EncodeTransfer et)
        {
            //独自用
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer();
            //作業用
            PartnerBuffer temp = PartnerBuffer.MakeAPartnerBuffer();

            //カレントID
            temp.WriteInt(this.currentLayoutId);
            //用紙数
            temp.WriteInt(this.layouts.Count);
            //ここまでのデータ長
            buffer.WriteInt((int)temp.Length);
            //ここまでのデータ
            buffer.WritePartnerBuffer(temp);
            // The block written is an outer length, then a header length, then the current layout
            // id and the layout count. After that comes one record per layout, made of its id
            // followed by Layout.WriteTail's data.
            temp.Dispose();

            // Layouts are written in the order of layouts, not in the displayed order.
            foreach (Layout lyt in this.layouts)
            {
                //用紙IDを保存しておく
                buffer.WriteInt(lyt.header.id);
                //用紙の書き込み
                lyt.WriteTail(buffer,et);

            }

            //レイアウトマネージャのテールの書き込み
            //MEMO:サイズを保持したいため
            write.WriteInt((int)buffer.Length);
            // The total length prefix lets a reader take the whole block as one unit.
            write.WritePartnerBuffer(buffer);

            buffer.Dispose();
        }
        /// <summary>
        /// Reads the block that WriteTail writes, in the same order. No layout is created here, and
        /// only layouts already in layouts with a matching id are filled, so the layouts must be
        /// loaded before this is called.
        /// </summary>
        public void ReadTail(PartnerBuffer read , EncodeTransfer et)
        {
            //ヘッダの長さ分読み込む
            int headSize = read.ReadInt();
            //先頭からヘッダの長さ分をバッファに確保
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(read, headSize, false);

            //ヘッダSize
            int headerSize = head.ReadInt();

            // This sub-buffer holds only the current layout id and the count. head goes on with
            // the per-layout records after it.
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(head, headerSize, false);

            //カレントレイヤから
            currentLayoutId = buffer.ReadInt();
            //レイアウトの数
            int layoutCount = buffer.ReadInt();
            buffer.Dispose();
            // A record whose id has no matching layout in this.layouts is skipped by the length
            // prefix Layout.WriteTail puts first, so the records after it are still read from the
            // right position.
            for (int i = 0; i < layoutCount; i++)
            {
                int id = head.ReadInt();
                Layout lyt = GetLayout(id);
                if(lyt != null)
                {
                    lyt.ReadTail(head,et);
                }
                else
                {
                    int lytLength = head.ReadInt();
                    head.Position += lytLength;
                }
            }

            head.Dispose();

        }

        public bool IsUseTaxRate()
        {
            // ForEach cannot stop early, so every layout is asked even after a match. The result
            // is true if any layout uses a tax rate.
            bool rst = false;
            this.layouts.ForEach((Layout lyt) =>
            {
                if (lyt.IsUseTaxRate())
                {
                    rst = true;
                }
            });
            return rst;
        }

        //レイアウトの選択エリア外にアイテムが存在するかで下限選択エリアに収まっているかどうかで判断します

        public int CheckLayoutItemOutLabel(out string itemId , out int cid)
        {
            itemId = "";
            cid = 0;
            // Scans the ordered list through the owner and skips master layouts. It returns the id
            // of the first layout whose child fails the out-of-label check, along with that
            // child's cid and the item id the check reported. An exception from one child's check
            // is swallowed and the scan moves on. When 0 is returned, itemId holds whatever the
            // last completed check wrote, which is not necessarily the empty string.
            LayoutList lstList = this.owner.GetLayoutList();
            foreach (Layout lyt in lstList.layouts)
            {
                if (lyt.IsMasterLayout()) continue;
                foreach (ChildLayout cl in lyt.childLayouts)
                {
                    try
                    {
                        if (!cl.CheckItemOutLabelWarning(out itemId))
                        {
                            cid = cl.cid;
                            return lyt.header.id;
                        }
                    }
                    catch (Exception)
                    {
                        //例外は発生しても、処理を止めない
                    }
                }
            }
            return 0;
        }

        public void ResetItemAllOutLabel()
        {
            // Clears the out-of-label state on every child of every non-master layout, going in
            // display order.
            LayoutList lstList = this.owner.GetLayoutList();
            foreach (Layout lyt in lstList.layouts)
            {
                if (lyt.IsMasterLayout()) continue;
                foreach (ChildLayout cl in lyt.childLayouts)
                {
                    cl.ResetItemAllOutLabel();
                }
            }
        }

        //同一のレイアウト名が存在しないかのチェック
        //存在していた場合は、falseが帰ってきます。
        //同一の名称が存在していた場合は、リネームをしていただくように促す処理です。
        public bool CheckLayoutSameName(out int lytId)
        {
            lytId = 0;
            // Compares captions in display order using ordinal string equality, and reports the
            // second layout that carries a caption already seen. For example, captions A, B, A on
            // ids 101, 102, 103 give false with lytId 103. Captions from different data systems
            // also count as duplicates here.
            LayoutList lstList = this.owner.GetLayoutList();
            List<string> lst = new List<string>();
            foreach (Layout lyt in lstList.layouts)
            {
                if (!lst.Contains(lyt.header.caption))
                {
                    lst.Add(lyt.header.caption);
                }
                else
                {
                    lytId = lyt.header.id;
                    return false;
                }
            }
            return true;
        }


        public bool HasMasterLayout()
        {
            // Scans layouts rather than the ordered list, so it also sees layouts whose ids are
            // missing from lytOrder.
            foreach (Layout lyt in this.layouts)
            {
                if (lyt.IsMasterLayout())
                    return true;
            }
            return false;
        }


        public bool IsUseTable(int id)
        {
            // Like the other IsUse checks below, this returns true as soon as any layout reports
            // the id, and false when there are no layouts.
            foreach (Layout lyt in this.layouts)
            {
                if (lyt.IsUseTable(id))
                    return true;
            }
            return false;
        }

        public bool IsUseImage(int id)
        {
            foreach (Layout lyt in this.layouts)
            {
                if (lyt.IsUseImage(id))
                    return true;
            }
            return false;
        }

        public bool IsUseMark()
        {
            foreach (Layout lyt in this.layouts)
            {
                if (lyt.IsUseMark())
                    return true;
            }
            return false;
        }


        public void ReplaceImageId(int oldId, int newId)
        {
            // Every layout receives the call, and nothing reports which layouts changed, unlike
            // the table-number methods above.
            foreach (Layout lyt in this.layouts)
            {
                lyt.ReplaceImageId(oldId, newId);
            }
        }

        public bool IsUseLabel(string gid)
        {
            foreach (Layout lyt in this.layouts)
            {
                if (lyt.IsUseLabel(gid))
                    return true;
            }
            return false;
        }

        public void RelpaceLabelGid(string oldGid, string newGid)
        {
            foreach (Layout lyt in this.layouts)
            {
                lyt.ReplaceLabelGid(oldGid, newGid);
            }
        }

        public bool IsUseLog(int id)
        {
            foreach (Layout lyt in this.layouts)
            {
                if (lyt.IsUseLog(id))
                    return true;
            }
            return false;
        }


        public void ReplaceLogId(int oldId, int newId)
        {
            this.layouts.ForEach((lyt) =>
            {
                lyt.ReplaceLogId(oldId, newId);
            });
        }

        public void ReplaceJsFileId(int oldId, int newId)
        {
            this.layouts.ForEach((lyt) =>
            {
                lyt.ReplaceJsFileId(oldId, newId);
            });
        }


        public bool IsUseComNumberRing(int id)
        {
            foreach (Layout lyt in this.layouts)
            {
                if (lyt.IsUseComNumberRing(id))
                    return true;
            }
            return false;
        }

        public void ReplaceComNumberRingId(int oldId, int newId)
        {
            this.layouts.ForEach((lyt) =>
            {
                lyt.ReplaceComNumberRingId(oldId, newId);
            });
        }

        public void ReplaceFontNo(int oldId, int newId = 0)
        {
            // newId defaults to 0 when only the old font number is given, and each layout then
            // receives 0.
            this.layouts.ForEach((lyt) =>
            {
                lyt.ReplaceFontNo(oldId, newId);
            });
        }


        public void ReplaceTalbeId(int oldId, int newId = 0)
        {
            // As with ReplaceFontNo, newId defaults to 0 and is passed to every layout.
            this.layouts.ForEach((lyt) =>
            {
                lyt.ReplaceTalbeId(oldId, newId);
            });
        }


        public void PrepareToNeoXLayoutManager()
        {

        }

        //リストの作り直しを実施（レイアウトの切り替えの際に実施をしていただくとよいと思います）
        public void ResetLayoutList()
        {            
            // Only drops the cache. The next GetLayoutList creates a new LayoutList, passes it
            // every layout in layouts, and then orders the layouts by that list's lytOrder.
            this.lytList = null;
        }

        /// <summary>
        /// ndata の指定レイアウト（とその参照データ）を取り込む。取り込んだオブジェクトは undoObjs に返す
        /// </summary>
        public void ImportLayouts(PartnerData ndata, List<int> importLayoutIds, EncodeTransfer et, out List<IUndoData> undoObjs, int insertPosId = -1, List<string> infoMsgs = null)
        {
            // The import is done by ImportContext, built from ndata and this manager's owner.
            // undoObjs is bound to the context's undo list before Import runs, and insertPosId is
            // passed through unchanged.
            MainFormNeoXMethod.FileEdit.ImportContext ctx = new MainFormNeoXMethod.FileEdit.ImportContext(ndata, owner, et, insertPosId, infoMsgs);
            undoObjs = ctx.undoObjs;
            ctx.Import(importLayoutIds);
        }

        //移動し損ねてしまった移動アイテムを強制的に移動させる処理
        public void MoveNoPrintItemOutLabel()
        {
            this.layouts.ForEach((Layout lyt) =>
            {
                // Each layout moves its own stray no-print items, and this method only passes the
                // call to each one.
                lyt.MoveNoPrintItemOutLabel();
            });
        }
        //かなり恥ずかしいのですが、入替元の縦テキスト
        //縦テキストのインポートでは、パートナーデータが手元にないので、ここで実施します
        public void MakeVerTextItemFromFile()
        {
            // Passes the call to every layout, in the order of layouts.
            this.layouts.ForEach((Layout lyt) =>
            {
                lyt.MakeVerTextItemFromFile();
            });
        }
    }
}
