/*
 * Holds one child layout of a label: its items, their groups and key table, fixed data and
 * formulas, and the free-size and free-barcode helpers. AddItem registers an item, wraps it in a
 * new top group and, for data-source input items, links it into the input-order chain. The
 * RefreshData overloads store preset data and a table manager, then rebuild this layout and any
 * free-size or free-barcode siblings through MakeAllItem. MakeAllItem sets each item's inputData
 * and isNull, rebuilds size and drawing, adjusts free text boxes, then resizes every group.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace neoXPartner
{
    // --------------------------------------------------------------
    // 子スレ
    // --------------------------------------------------------------
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        public const string undoFlag   = "ChildLayout";
        public const int    undoFlagSize = 32;

        // 固有番号。ｎネストフォームでに使用する。
        public PartnerGUId guid           = new PartnerGUId();

        //ビュー間を移動するときの識別子。
        public int cid = 0;

        /// <summary>
        /// The header steers much of this code: caption feeds ToString, firstItem starts the
        /// input-order chain in AddItem, labelGid selects the label in GetLabel, and isFreeSize and
        /// isFreeBarcode pick the free-layout branches in MakeAllItem.
        /// </summary>
        public neoXChildLayoutHeader  header          = new neoXChildLayoutHeader();

        // 印刷設定
        public neoXLayoutPrintSetting printSetting    = new neoXLayoutPrintSetting();

        // フリーサイズに関する情報
        public ChildLayoutFreeSize    freeSize        = new ChildLayoutFreeSize();

        // フリーバーコードに関する情報
        public ChildLayoutFreeBarcode freeBarcode     = new ChildLayoutFreeBarcode();


        // 固定データ。内部テーブルサイズではなく、36キーで固定する。
        public Dictionary<short , string> fixDatas    = new Dictionary<short, string>();

        // 数式データ。内部テーブルサイズではなく、36キーで固定する。
        public Dictionary<short, string>  formulas    = new Dictionary<short, string>();

        // アイテム
        public LayoutItemBaseCollection   items       = new LayoutItemBaseCollection();

        // アイテムグループ
        public List<ItemGroup>            groups      = new List<ItemGroup>();

        // キー管理テーブル
        public ItemKey                    keys        = new ItemKey();

        // 親レイアウト。レイアウト内部でのデータ共有の為の情報。
        public Layout                     owner       = null;

        // 印刷プレビューの時に値が変化するアイテムを調整するフラグ。
        public bool                       isPreview   = false;

        // レイアウトの向き
        public LabelRotation              rotation    = LabelRotation.R0;

        // データの更新をする必要がある場合に使用する。
        public Dictionary<string, string> refreshPresetData = new Dictionary<string, string>();

        // データの更新をする必要がある場合に使用する
        public TableManager               refreshDataTableManager = null;

        // 2019/04/26 軽減税率対応
        public PrintAreaCopy              area1 = new PrintAreaCopy();
        public PrintAreaCopy              area2 = new PrintAreaCopy();

        // 2022/04/07 納品書に連番印刷設定を追加
        public ChildLayoutItemViewOption  itemsViewOp    = new ChildLayoutItemViewOption();

        // 表示オプションの情報
        public LayoutViewPreviewOption    pviewOp        = new LayoutViewPreviewOption();

        // 表示オプションの情報
        public LayoutViewOption           vop            = new LayoutViewOption()
                                                           {
                                                               scalePercent = 100.0f,
                                                           };

        // 2020/01/09 10% 8%配分を制御するフラグを追加。8％がセットされている品物の場合は出力しない
        public bool                       goAhead        = true;

        // オンライン印刷 印刷ログ用 ラベルに出力されない値かどうか 
        // Key:ItemId Item1:生値 Item2:出力結果
        public Dictionary<string, Tuple<string, string>>  onlinePrintLogData = new Dictionary<string, Tuple<string, string>>();

        // 2023/03/28 日時カラーの対応。
        List<DateTimeColor> dateTimeColorList = new List<DateTimeColor>();

        // 頒布会初回の表示制御
        public DiscountGroupsEnum currentDiscount = DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT;

        // 画像を背景に引き伸ばして印刷するためのフィールド
        public Bitmap backGroudImage  = null;

        //イメージ有り線の対応
        private Dictionary<string, string> itemMakeDatas = new Dictionary<string, string>();

        // 2024/02/07 vs2022 対応
        private Dictionary<string, string> discDatas = new Dictionary<string, string>();

        private string inputTaxString = "";

        private bool isDisposed = false;

        // ALT＋Delで複数フォーカス時に削除するので何度も削除要求が来るのでフラグで管理する
        public bool isMultiDeleteItem = false;

        // 2019/03/08 チェック項目テストを作る
        private string checkItemId = "";
        private List<System.Collections.Generic.Dictionary<string, string>> checkDic = null;
        private int checkDicIndex = 0;

        // --------------------------------------------------------------
        //
        // コンストラクタ
        //
        // --------------------------------------------------------------
        public ChildLayout()
        {
            // The free-size and free-barcode helpers get a back reference to this layout before
            // any item is added. MakeAllItem later reads their isEdit flags and calls their
            // GetItem and ResetItemLoc.
            freeSize.owner    = this;
            freeBarcode.owner = this;
        }

        /// <summary>
        /// Equality compares fields one by one: guid, cid, header and settings, both dictionaries
        /// by key and value, items and groups in list order, the key table, flags, print areas,
        /// discount mode, date-time colours and view options. owner, refresh data, goAhead,
        /// onlinePrintLogData and backGroudImage are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            // A match from base.Equals returns true at once, without any of the field checks
            // below.
            if (base.Equals(obj)) return true;

            // A null or any object that is not a ChildLayout becomes null here and returns false
            // on the next line.
            ChildLayout src = obj as ChildLayout;

            if (src == null)              return false;
            if (!src.guid.Equals(guid))   return false;
            if (src.cid != cid)           return false;
            if (!src.header.Equals(header)) return false;
            if (!src.printSetting.Equals(printSetting)) return false;
            if (!src.freeSize.Equals(freeSize)) return false;
            if (!src.freeBarcode.Equals(freeBarcode)) return false;
            // Counts are checked before the loop, so checking keys in one direction is enough.
            // With equal counts, if every src key exists here with the same value, the two
            // dictionaries hold exactly the same pairs.
            if (src.fixDatas.Count != fixDatas.Count ) return false;

            foreach(KeyValuePair<short , string> kvp in src.fixDatas)
            {
                if ( ! fixDatas.ContainsKey( kvp.Key ) ) return false;
                if ( kvp.Value != fixDatas[ kvp.Key ] )  return false;
            }

            // The same count-then-lookup check as fixDatas, applied to the formula strings.
            if (src.formulas.Count != formulas.Count)  return false;

            foreach (KeyValuePair<short, string> kvp in src.formulas)
            {
                if (!formulas.ContainsKey(kvp.Key)) return false;
                if (kvp.Value != formulas[kvp.Key]) return false;
            }

            // Items must match position by position. The same items in a different order compare
            // unequal.
            if (src.items.Count != items.Count)        return false;

            for (int i = 0; i < src.items.Count; i++)
            {
                if (!src.items[i].Equals(items[i])) return false;
            }

            // Groups are also compared in list order, using each group's own Equals.
            if (src.groups.Count != groups.Count)      return false;

            for (int i = 0; i < src.groups.Count; i++)
            {
                if ( ! src.groups[i].Equals( groups[i] ) ) return false;
            }

            if (!src.keys.Equals(keys))             return false;
            if (src.isPreview   != isPreview)       return false;
            if (src.rotation    != rotation)        return false;
            if (!src.area1.Equals(area1))           return false;
            if (!src.area2.Equals(area2))           return false;

            // 頒布会初回の表示制御
            if (src.currentDiscount != currentDiscount) return false;

            // 2023/03/28 日時カラーの対応。
            if (src.dateTimeColorList.Count!= dateTimeColorList.Count) return false;

            // Date-time colours are compared in list order on id1, id2 and colorIndex only. The
            // entries' own Equals is not called.
            for (int i = 0; i < src.dateTimeColorList.Count; i++)
            {
                DateTimeColor a = src.dateTimeColorList[i];
                DateTimeColor b = dateTimeColorList[i];
                if (a.id1 != b.id1 ) return false;
                if (a.id2 != b.id2) return false;
                if (a.colorIndex != b.colorIndex) return false;
            }

            if (!src.itemsViewOp.Equals(itemsViewOp))  return false;
            if (!src.pviewOp.Equals(pviewOp))          return false;
            if (!src.vop.Equals(vop))                  return false;

            return true;

        }

        /// <summary>
        /// The hash comes from base.GetHashCode, not from the fields that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Produces cid followed by the caption in parentheses. For example, cid 3 with caption
            // "A" gives "3(A)".
            return string.Format("{0}({1})", cid, header.caption);
        }


        /// <summary>
        /// アイテム追加時の処理
        /// </summary>
        /// <param name="item"></param>
        public void AddItem( LayoutItemBase item , bool isFromNeoXData = false)
        {
            // The item takes this layout as owner. It is then registered in the key table and
            // appended to items, and every added item also gets its own group below.
            item.owner = this;
            keys.AddItemKey( item );

            items.Add( item );

            // 個々でグループを作成するのは必ずトップグループである。
            ItemGroup g = new ItemGroup();
            // The new group is owned by this layout and takes its id from the key table. It is
            // then registered back there, so group ids stay managed by the same table as item
            // keys.
            g.owner = this;
            // グループの固有IDはキー管理テーブルから取得。
            g.id = keys.GetItemGroupKey();
            // グループのキー管理にも登録の必要あり。
            keys.AddItemGroupKey(g);
            // The group wraps just this one item. Resize runs once the group is in the list, and
            // the group is marked top-level afterwards.
            g.item = item;

            groups.Add(g);
            g.Resize();
            g.isTopGroup = true;

            // When isFromNeoXData is true, the item is only registered and grouped. The
            // input-order links and the owner's key item are left untouched.
            if ( ! isFromNeoXData ) 
            {
                // 親アイテムが文字列定義出なければこちらの効果はない。
                if (item.IsDataSourceInput())
                {
                    // 入力順リストの更新。
                    LayoutItemBase lastItem = GetLastInputItem();
                    // If no earlier input item is found, the new item's id becomes
                    // header.firstItem and its prev and next links are left as they are. Otherwise
                    // it is appended after the last one: for a returned last item B, B.next
                    // becomes the new id, the new item's prev becomes B, and its next is emptied.
                    if (lastItem == null)
                    {
                        header.firstItem = item.itemBase.id;
                    }
                    else
                    {
                        // 直前の入力アイテムの次のアイテムを追加したアイテムにする。
                        lastItem.itemBase.nextItemId = item.itemBase.id;

                        // 追加したアイテムの入力順前アイテムを直前の入力アイテムにする。
                        item.itemBase.prevItemId = lastItem.itemBase.id;

                        // 追加したアイテムの入力順次アイテムは空にする。
                        item.itemBase.nextItemId = "";
                    }

                    // 対象を探すキーワードを設定
                    if (item is TextItem)
                    {
                        // Only the first text input item added while the owner's keyItem is empty
                        // becomes the key item. owner must be set at this point, because its
                        // header is dereferenced directly.
                        if (owner.header.keyItem == "")
                        {
                            owner.header.keyItem = item.itemBase.id;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 入力順で最後のアイテムを取得する。
        /// </summary>
        private LayoutItemBase GetLastInputItem()
        {
            // The last entry of the input-order list is looked up in items by its id. An empty
            // list returns null, and AddItem then starts a new chain.
            List<LayoutInputStruct> inputItems = GetInputOrder();
            if ( inputItems.Count > 0 )
            {
                return items[inputItems[inputItems.Count - 1].id];
            }
            else
            {
                // 最後のアイテムを取得できなかった場合は当然NULLを返却。
                return null;
            }
        }


        /// <summary>
        /// アイテムが所持する印刷情報を取得する。
        /// </summary>
        public PartnerLabel GetLabel()
        {
            // -----------------------------------------------------
            // ラベル情報の参照を取得する。
            // -----------------------------------------------------
            if (owner == null)              return null;
            // The label is found three owner levels up. Any missing link in that chain returns
            // null instead of throwing.
            if (owner.owner == null)        return null;
            if (owner.owner.owner == null)  return null;

            // header.labelGid selects the label. GetLabelDot(0.0f) is called on it before it is
            // returned, so callers receive it after that step.
            PartnerLabel ll = owner.owner.owner.GetLabel(header.labelGid);
            if (ll == null) return null;
            ll.GetLabelDot(0.0f);
            return ll;
        }

        /// <summary>
        /// ラベルの再作成要求。
        /// </summary>
        public void RefreshData(Dictionary<string, string> data, TableManager tmg, EncodeTransfer et)
        {
            // The data and table manager are kept in fields rather than passed on, because
            // RefreshData(et) reads them from there. A null table manager makes that overload do
            // nothing.
            refreshPresetData          = data;
            refreshDataTableManager    = tmg;

            // 2024/02/07 vs2022 対応
            if (owner.IsDiscLayout())
            {
                // For a disc layout, discDatas is set to null. Otherwise it is emptied.
                discDatas             = null;
            }                         
            else                      
            {
                discDatas.Clear();
            }

            // The rebuild runs at once with the data just stored.
            RefreshData(et);
        }

        // --------------------------------------------------------------
        //
        // 旧来のRefreshDataとほぼ同一だがプリセットではなく
        // ディクショナリ型のDataSourceでデータを指定する。
        // 第二引数(this以外)には一致条件も格納して渡すのでフィルター状態で自動再調整といった操作が可能。
        //
        // --------------------------------------------------------------
        public void RefreshData(Preset cpst, int index, TableManager tmg, EncodeTransfer et)
        {
            // A null preset returns at once. Nothing is stored and nothing is rebuilt.
            if (cpst == null) return;

            // Each column name maps to the cell text of the chosen row. For example, a PresetNo
            // column holding 12 gives presetData["PresetNo"] = "12", which MakeAllItem reads to
            // decide whether empty items are hidden.
            Dictionary<string, string> presetData = new Dictionary<string, string>();

            // An index below zero or past the last row does nothing. The previously stored refresh
            // data stays in place.
            if (index < 0 || index >= cpst.data.Rows.Count) { }
            else
            {
                //
                // プリセットを行単位でロードして目的の行を探索。
                //
                DataRow row = cpst.data.Rows[index];

                //
                // 13キーまでの情報はデータベースで扱うフォーマット。
                //
                foreach( DataColumn c in cpst.data.Columns )
                {
                    // データの様々な情報をディクショナリに格納する。
                    presetData[ c.ColumnName ] = row[c].ToString();
                }

                //プリセット行のファイルフラグ値。
                long rowFlag = cpst.GetRowFlagFromRowIndex(index);

                //ファイルフラグ値を行の拡張情報に格納されているか確認する。
                if (cpst.rowExtsDic.ContainsKey(rowFlag))
                {
                    // If the row's file flag has extension data, its group id is added under a
                    // reserved key next to the column values.
                    presetData["____PresetGroupId____"] = cpst.rowExtsDic[rowFlag].groupId.ToString();
                }

                // This runs only for a valid row. It goes through the dictionary overload, so the
                // data and table manager are stored before the rebuild.
                RefreshData( presetData , tmg , et );
            }

        }

        // --------------------------------------------------------------
        //
        // 18キーを使用するように通知された時に自身の内容を更新する。
        // ただし18キーに依存する性質のアイテムを所持している場合に再調整を掛ける
        // 通常のラベニングで使用ずる時は行データのレイアウトが断定しえない状態にある可能性がある為、このメソッドを運用する事は無い。
        // レイアウトのみのデータから動的な情報を取得する処理で使用する。
        //
        // --------------------------------------------------------------
        public void RefreshData(EncodeTransfer et)
        {
            //------------------------------------------------
            // データ更新の要求を受けていなければ何もしない。
            //------------------------------------------------
            if (refreshDataTableManager == null) return;

            // This layout is rebuilt with fixDataMake and discMake false and no single target
            // item. The default page arguments 0 and 0 make MakeAllItem skip the number-ring step.
            MakeAllItem(refreshPresetData, refreshDataTableManager, et, false, false, null);

            // Every sibling in the owner that is free-size or free-barcode is then rebuilt with
            // the same data. This layout is skipped by matching cid, so it is built only once, and
            // other siblings are not touched.
            foreach (ChildLayout childLayout in owner.childLayouts)
            {
                // 2023/04/11 vs2022対応
                if (childLayout.cid == cid) { }

                else if (childLayout.header.isFreeSize)
                {
                    childLayout.MakeAllItem(refreshPresetData, refreshDataTableManager, et, false, false, null);
                }
                else if (childLayout.header.isFreeBarcode)
                {
                    childLayout.MakeAllItem(refreshPresetData, refreshDataTableManager, et, false, false, null);
                }
            }

        }

        /// <summary>
        /// 登録されたアイテムの作成処理
        /// 各サブ領域でもこれを用いる
        /// ロジカルサブでみてはならない。
        /// </summary>
        private void MakeAllItem(Dictionary<string, string> presetData, TableManager tmg, EncodeTransfer et,
                                 bool fixDataMake, bool discMake, LayoutItemBase sitem
                                 ,int pageIndex = 0 , int totalPage = 0, bool isWriteOnlineLogData = false)
        {
            // When logging is on, the previous log is dropped, so the log holds only the items
            // handled in this run.
            if (isWriteOnlineLogData)
            {
                this.onlinePrintLogData.Clear();
            }

            // Collects free text items that use the extended text box. Their box height may be
            // raised for measuring below, and it is restored from textBoxExFreeHeight after the
            // free layout reset.
            List<LayoutItemBase> freeItems = new List<LayoutItemBase>();

            // isNulll becomes true only when presetData holds a PresetNo that parses as a long.
            // For example, "12" gives true, while "", "A1" or a missing key give false. When true,
            // empty or invalid items can be hidden below.
            bool isNulll = false;
            // 20/11/03 保留つき品番対応
            // 保留つき品番必要な場合は保留つき品番をNullに置き換える
            if ( presetData.ContainsKey( "PresetNo" ))
            {
                long no;
                if ( long.TryParse( presetData[ "PresetNo" ] , out no ))
                {
                    isNulll = true;
                }
            }

            //イメージ有り線を対応
            this.itemMakeDatas.Clear();

            // Number-ring text is computed up front only when a total page count is given. For
            // example, pageIndex 2 passes page 3 to GetNumberRingText.
            if( pageIndex >= 0 && totalPage > 0 )
            {
                foreach( LayoutItemBase item in items)
                {
                    // Only data-source input items with a number ring qualify. The ring must have
                    // no common ring id (comNumberRingId of zero or less) and a type other than
                    // None.
                    INumberRing iNumberRing = item as INumberRing;
                    if (iNumberRing != null && item.IsDataSourceInput() )
                    {
                        if ((iNumberRing.numberRing.comNumberRingId <= 0) &&
                            (iNumberRing.numberRing.type != NumberRingType.None))
                        {
                            string itemData = GetItemData(item, presetData, tmg, et, true, false, null, false);
                            itemData = NumberRing.GetNumberRingText(itemData, pageIndex + 1, 
                                       iNumberRing);

                            // Non-empty results are stored under the item id. itemMakeDatas is
                            // cleared before this step and again at the end of the method, so
                            // these texts last for one run only.
                            if ( ! string.IsNullOrEmpty(itemData) )
                            {
                                this.itemMakeDatas[item.itemBase.id] = itemData;
                            }
                        }
                    }
                }
            }

            // Main pass: each item gets its print-out status, then its data and visibility, then
            // size and drawing.
            foreach (LayoutItemBase item in items)
            {
                // 2019/11/14 フリーサイズ、フリーバーコードの時は印刷対象年月を受け取ったかで判定
                if (item.itemBase.formulaPrintOut > 0)
                {
                    // In free-size or free-barcode edit mode, any item with a print-out formula is
                    // forced to print, so it stays visible while editing.
                    if( (this.header.isFreeSize && this.freeSize.isEdit) || 
                        (this.header.isFreeBarcode && this.freeBarcode.isEdit)  )
                    {
                        item.isFormulaPrintOutStatus = true;
                    }
                    else
                    {
                        // 未計算の時は計算
                        if (item.isFormulaPrintOut == null)
                        {
                            // 印刷条件がセットされていたら印刷条件で計算
                            string formula = formulas[item.itemBase.formulaPrintOut];
                            // The formula is looked up by the item's formulaPrintOut key. That key
                            // must exist in formulas, because the dictionary indexer throws
                            // otherwise. Only the result flag from GetItemFormulaData sets the
                            // status.
                            bool result;
                            GetItemFormulaData(formula, presetData, tmg, et, item.isFormulaInput, out result);
                            if (result)
                            {
                                item.isFormulaPrintOutStatus = true;
                            }
                            else
                            {
                                item.isFormulaPrintOutStatus = false;
                            }
                        }
                        // A known isFormulaPrintOut value sets the status directly, after the null
                        // case above has run.
                        if (item.isFormulaPrintOut == true)
                        {
                            item.isFormulaPrintOutStatus = true;
                        }
                        if (item.isFormulaPrintOut == false)
                        {
                            item.isFormulaPrintOutStatus = false;
                        }
                    }
                }

                // 2020/03/23 更新要素指定がある場合はその要素しか更新しない。
                if( sitem != null )
                {
                    // With sitem given, only the item with that id gets its data rebuilt. The
                    // print-out status above has still been updated for every item, because that
                    // step runs before this filter.
                    if (item.itemBase.id != sitem.itemBase.id) continue;
                }

                // 2022/04/07 納品書に連番印刷設定を追加
                if (item.itemBase.printProperty.isHidden) { }
                else
                {
                    // Hidden items are skipped entirely and keep their data and isNull. Line items
                    // get no data and are only marked visible.
                    LineItem lineItem = item as LineItem;
                    if (lineItem != null)
                    {
                        lineItem.isNull = false;
                    }
                    else
                    {
                        // プレセットのディスクライアウト時処理
                        if( ! owner.IsDiscLayout() )
                        {
                            // Outside a disc layout, discount items are skipped and keep their
                            // previous state.
                            if (item is DiscountItem)
                            {
                                continue;
                            }
                        }

                        #region ■ lp
                        // The item's data comes from GetItemData, using the same arguments as the
                        // number-ring step above.
                        string itemData = GetItemData(item, presetData, tmg, et, true, false, null, false);

                        // オンラインログ対応
                        if (isWriteOnlineLogData)
                        {
                            // Key:ItemId Item1:生値 Item2:出力結果
                            this.onlinePrintLogData[item.itemBase.id] = new Tuple<string, string>(itemData, itemData);
                        }

                        // 2021/07/02 フリーサイズ、フリーサイズ対応
                        if (((this.header.isFreeSize && freeSize.isEdit) ||
                             (this.header.isFreeBarcode && freeBarcode.isEdit)) &&
                             ! item.IsDataSourceFix() && item.isFreeItem)
                        {
                            // In free edit mode, free items that are not fixed-data show their
                            // defaultText instead of the row data.
                            itemData = item.defaultText;
                        }

                        // isNull is reset and then set true only when all of these hold: the data
                        // is empty, keepInputId is 0 or less, a numeric PresetNo is present, the
                        // item is not exactly a DateTimeItem, and it is not a CounterItem without
                        // a data source. Free edit mode keeps it false. For example, PresetNo "5"
                        // with an empty text item hides that item.
                        item.isNull = false;
                        if ( ( string.IsNullOrEmpty( itemData ) && item.itemBase.keepInputId <= 0)
                            && isNulll && item.GetType() != typeof(DateTimeItem)
                                       && ! ( item is CounterItem && item.IsDataSourceNone() ) ) 
                        {
                            if( (this.header.isFreeSize    && this.freeSize.isEdit) || 
                                (this.header.isFreeBarcode && this.freeBarcode.isEdit) )
                            {
                                item.isNull = false;
                            }
                            else
                            {
                                item.isNull = true;
                            }
                        }
                        else
                        {
                            bool isClear = false;

                            // 2020/11/04 日時は不正な文字列の場合は0日としていたが、2022-02-31に文字列を
                            // 印刷したいという要件が発生したので
                            // 文字列が不正であれば要件も行わないグループ内では、表示・印刷しないという
                            // ようにして欲しいという規格で改修
                            if (item is DateTimeItem)
                            {
                                DateTimeItem dateItem = item as DateTimeItem;
                                // For input date items, non-empty data must parse as an int. The
                                // value 0 is accepted as is, other numbers must pass CheckData,
                                // and non-numeric text is cleared. Empty data is cleared only when
                                // isNulll is set.
                                if (dateItem.item.isInputDateTimeData)
                                {
                                    if (itemData != "")
                                    {
                                        int len = et.GetLength(itemData);

                                        int days = -1;
                                        bool result = int.TryParse(itemData, out days);

                                        if (result)
                                        {
                                            if (days == 0)
                                            {
                                                // 特殊扱いで0日を認める
                                            }
                                            else
                                            {
                                                string series;
                                                if (!dateItem.CheckData(itemData, out series, et))
                                                {
                                                    isClear = true;
                                                }
                                            }

                                        }
                                        else
                                        {
                                            isClear = true;
                                        }

                                    }
                                    else
                                    {
                                        if (isNulll)
                                        {
                                            isClear = true;
                                        }
                                    }
                                }
                            }

                            // A cleared date item is hidden, except in free edit mode, where
                            // invalid data stays visible.
                            if( isClear )
                            {
                                // フリーサイズでは不正でも非表示にはしない
                                if ( ( this.header.isFreeSize && this.freeSize.isEdit ) ||
                                     ( this.header.isFreeBarcode && this.freeBarcode.isEdit ) )
                                {
                                    item.isNull = false;
                                }
                                else
                                {
                                    item.isNull = true;
                                }
                            }
                            else
                            {
                                // 2020/12/10 日時が空で非表示の場合
                                //            選択がEmptyの場合は印刷する
                                item.isNull = false;
                                // An item flagged isFromDateTimeEmpty is hidden outside free edit
                                // mode. The flag is reset to false near the end of each item's
                                // pass.
                                if (item.isFromDateTimeEmpty)
                                {
                                    // フリーサイズでは不正でも非表示にはしない
                                    if ((this.header.isFreeSize && this.freeSize.isEdit) ||
                                         (this.header.isFreeBarcode && this.freeBarcode.isEdit))
                                    {
                                        item.isNull = false;
                                    }
                                    else
                                    {
                                        item.isNull = true;
                                    }
                                }
                            }
                        }

                        // 20/11/03 保留つき品番対応
                        // 保留つき品番必要な場合は保留つき品番をNullに置き換える
                        if( item is PresetNoItem )
                        {
                            // A row with no "PresetNo" column leaves the PresetNoItem as it is.
                            if( presetData.ContainsKey( "PresetNo" ) && presetData["PresetNo"] != "" )
                            {
                                // A non-empty PresetNo that does not parse as a long, such as
                                // "A-12", blanks the PresetNo item's data and hides it outside
                                // free edit mode. A parseable value such as "12" is kept.
                                long no;
                                if( ! long.TryParse( presetData[ "PresetNo" ] , out no ))
                                {
                                    // フリーサイズでは不正でも非表示にはしない
                                    if ((this.header.isFreeSize && this.freeSize.isEdit) ||
                                         (this.header.isFreeBarcode && this.freeBarcode.isEdit))
                                    {
                                        item.isNull = false;
                                    }
                                    else
                                    {
                                        item.isNull = true;
                                    }

                                    itemData = "";
                                }
                            }
                        }

                        // Discount items are rebuilt only when their data changed, size first and
                        // then drawing. Every other item always gets its data set, then Make, then
                        // MakeSize.
                        DiscountItem dItem = item as DiscountItem;
                        if( dItem != null )
                        {
                            
                            if( item.inputData != itemData )
                            {
                                item.inputData = itemData;
                                item.MakeSize( et );
                                item.Make( et );
                            }

                        }
                        else
                        {
                            // 2019/04/26 イメージ管理で選択された対象がない場合は、空を設定（管理から削除しているので）
                            if (item is ImageItem)
                            {
                                ImageItem imageItem = (ImageItem)item;

                                bool isOK = false;
                                // The image data is an image id. It is checked against the label's
                                // image manager: mark images for a mark item, non-mark images
                                // otherwise.
                                if (imageItem.IsMark())
                                {
                                    foreach (PartnerImage san in this.owner.owner.owner.imageManager.images)
                                    {
                                        if (san.IsMark())
                                        {
                                            if (san.img.id.ToString() == itemData)
                                            {
                                                isOK = true;
                                                break;
                                            }
                                        }
                                    }

                                    // An id that is not found blanks the data. If the data was
                                    // non-empty, the item is also hidden, except in free edit
                                    // mode. For example, data "7" with no mark image of id 7
                                    // becomes an empty, hidden item.
                                    if (!isOK)
                                    {
                                        // フリーサイズでは不正でも非表示にはしない
                                        if (itemData != "")
                                        {
                                            if ((this.header.isFreeSize && this.freeSize.isEdit) ||
                                                 (this.header.isFreeBarcode && this.freeBarcode.isEdit))
                                            {
                                                item.isNull = false;
                                            }
                                            else
                                            {
                                                item.isNull = true;
                                            }
                                        }

                                        itemData = "";
                                    }
                                }
                                else
                                {
                                    foreach (PartnerImage san in this.owner.owner.owner.imageManager.images)
                                    {
                                        if (!san.IsMark())
                                        {
                                            if (san.img.id.ToString() == itemData)
                                            {
                                                isOK = true;
                                                break;
                                            }
                                        }
                                    }
                                    // The same rule applies to non-mark images: an unknown id
                                    // blanks the data and, outside free edit mode, hides an item
                                    // whose data was non-empty.
                                    if (!isOK)
                                    {
                                        // フリーサイズでは不正でも非表示にはしない
                                        if (itemData != "")
                                        {
                                            if ((this.header.isFreeSize && this.freeSize.isEdit) ||
                                                 (this.header.isFreeBarcode && this.freeBarcode.isEdit))
                                            {
                                                item.isNull = false;
                                            }
                                            else
                                            {
                                                item.isNull = true;
                                            }
                                        }

                                        itemData = "";
                                    }
                                }
                            }


                            // The checked or blanked data is applied, and the item is drawn and
                            // then sized.
                            item.inputData = itemData;
                            item.Make(et);
                            item.MakeSize(et);
                        }

                        // オフセットされた商品コードは、10、8％の配分オフセットにあわせるためにここで寸法合わせ
                        if (item is TextItem)
                        {
                            TextItem textItem = item as TextItem;
                            // A text item without a text box gets one sized from its current width
                            // and height. After this, every text item here has isTextBox set.
                            if (!textItem.item.isTextBox)
                            {
                                textItem.item.isTextBox = true;
                                textItem.item.textBox.width = (short)textItem.width;
                                textItem.item.textBox.height = (short)textItem.height;
                            }
                            // 通常は税率テキストを表示する
                            textItem.isShowTaxText = true;

                            // When items[taxId] yields an item, it must be a PriceItem, because
                            // the direct cast throws otherwise.
                            if (items[textItem.item.taxId] != null)
                            {
                                PriceItem taxItem = (PriceItem)items[textItem.item.taxId];
                                // The tax text is hidden only when the price item does not print
                                // zero prices, its data parses as zero, and neither free edit mode
                                // is active. For example, "0" or "0.00" hides it, while "abc"
                                // keeps it.
                                if ( ! taxItem.item.isPrintZeroPrice )
                                {
                                    string text = GetItemData(taxItem, presetData, tmg, et, true, false, null, false);
                                    decimal o;

                                    if (decimal.TryParse(text, out o))
                                    {
                                        if( ( ! header.isFreeSize    || ! freeSize.isEdit   ) &&
                                            ( ! header.isFreeBarcode || ! freeBarcode.isEdit ) )
                                        {
                                            if (o == decimal.Zero)
                                            {
                                                textItem.isShowTaxText = false;
                                            }
                                        }
                                    }
                                }

                                // The text item is rebuilt so the tax-text flag set above takes
                                // effect.
                                textItem.Make(et);
                                textItem.MakeSize(et);
                            }

                            if (header.isFreeSize)
                            {
                                // In free-size mode, free items that are not fixed-data and are in
                                // edit show defaultText. In all other cases, an empty inputData
                                // falls back to defaultText.
                                if (freeSize.isEdit && !textItem.IsDataSource(DataSource.Fix) && textItem.isFreeItem)
                                {
                                    textItem.inputData = textItem.defaultText;
                                }
                                else
                                {
                                    if (textItem.inputData == "")
                                    {
                                        textItem.inputData = textItem.defaultText;
                                    }
                                }

                                if (textItem.isFreeItem)
                                {
                                    // The print height is measured between the font-check start
                                    // and end calls, using the item's font number. Results below
                                    // 12 are raised to 12, so 9 becomes 12.
                                    DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)textItem.myFont.fontNo);
                                    int printSize = 0;
                                    textItem.GetPrintSize(textItem.inputData, out printSize, et, null);
                                    DalvenexFontAndBarcodeAPI.EndCheckFontData();

                                    // 品番が１２より小さい時表示がおかしくなるので
                                    if (printSize < 12)
                                    {
                                        printSize = 12;
                                    }

                                    if (textItem.isUseTextBoxExFree)
                                    {
                                        freeItems.Add(textItem);

                                        // The box height before growth is saved in
                                        // textBoxExFreeHeight. If the measured height is taller,
                                        // box and item grow to it: box 20 with print 30 gives 30.
                                        // Outside edit mode, 20 is written back after the layout
                                        // reset. In edit mode, the saved value becomes 30 and the
                                        // growth is kept.
                                        textItem.textBoxExFreeHeight = textItem.item.textBox.height;

                                        if (printSize > textItem.item.textBox.height)
                                        {
                                            textItem.item.textBox.height = (short)printSize;

                                            textItem.height = printSize;

                                            if (freeSize.isEdit)
                                            {
                                                textItem.textBoxExFreeHeight = textItem.item.textBox.height;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Other free items take the measured height outright. In
                                        // edit mode the text box is switched off for this rebuild,
                                        // with the align width set from the box width. It is
                                        // switched back on after MakeSize and Make.
                                        textItem.height = printSize;
                                        textItem.item.textBox.height = (short)printSize;

                                        if (freeSize.isEdit)
                                        {
                                            textItem.item.isTextBox = false;
                                            textItem.align.width = textItem.item.textBox.width;
                                        }
                                    }

                                    textItem.MakeSize(et);
                                    textItem.Make(et);
                                    textItem.item.isTextBox = true;
                                }
                            }

                            if (header.isFreeBarcode)
                            {
                                // The free-barcode rules match the free-size ones above, but use
                                // freeBarcode.isEdit. A layout with both header flags set runs
                                // both blocks.
                                if (freeBarcode.isEdit && ! textItem.IsDataSource(DataSource.Fix) && textItem.isFreeItem)
                                {
                                    textItem.inputData = textItem.defaultText;
                                }
                                else
                                {
                                    if (textItem.inputData == "")
                                    {
                                        textItem.inputData = textItem.defaultText;
                                    }
                                }

                                if (textItem.isFreeItem)
                                {
                                    DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)textItem.myFont.fontNo);
                                    int printSize = 0;
                                    textItem.GetPrintSize(textItem.inputData, out printSize, et, null);
                                    DalvenexFontAndBarcodeAPI.EndCheckFontData();

                                    // 品番が１２より小さい時表示がおかしくなるので
                                    if (printSize < 12)
                                    {
                                        printSize = 12;
                                    }

                                    if (textItem.isUseTextBoxExFree)
                                    {
                                        freeItems.Add(textItem);

                                        textItem.textBoxExFreeHeight = textItem.item.textBox.height;

                                        if (printSize > textItem.item.textBox.height)
                                        {
                                            textItem.item.textBox.height = (short)printSize;
                                            textItem.height = printSize;

                                            if (freeBarcode.isEdit)
                                            {
                                                textItem.textBoxExFreeHeight = textItem.item.textBox.height;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        textItem.height = printSize;
                                        textItem.item.textBox.height = (short)printSize;

                                        if (freeBarcode.isEdit)
                                        {
                                            textItem.item.isTextBox = false;
                                            textItem.align.width = textItem.item.textBox.width;
                                        }
                                    }

                                    textItem.MakeSize(et);
                                    textItem.Make(et);
                                    textItem.item.isTextBox = true;
                                }
                            }
                        }

                        CounterItem counter = item as CounterItem;
                        if (counter != null)
                        {
                            // Page counters take their text from the page arguments. For example,
                            // pageIndex 1 of totalPage 4 gives printed 2, not printed 4 − 1 − 1 =
                            // 2, and total 4. Other counter types keep their data but are still
                            // rebuilt.
                            if (counter.item.coutner.type == CounterType.PrintedPage) counter.inputData = (pageIndex + 1).ToString();
                            if (counter.item.coutner.type == CounterType.NotPrintedPage) counter.inputData = (totalPage - pageIndex - 1).ToString();
                            if (counter.item.coutner.type == CounterType.TotalPages) counter.inputData = totalPage.ToString();
                            item.Make(et);
                            item.MakeSize(et);
                        }

                        item.isFromDateTimeEmpty = false;

                        if ( (this.header.isFreeSize    && this.freeSize.isEdit) || 
                             (this.header.isFreeBarcode && this.freeBarcode.isEdit) )
                        {
                            if (item is ImageItem)
                            {
                                // In free edit mode, image and barcode items that freeSize lists
                                // as FreeSizeItem are reset. Images get empty data, barcodes get
                                // defaultText, and both are resized and redrawn.
                                neoXLayoutFreeSizeItem freeSizeItem = freeSize.GetItem(item.itemBase.id);

                                // 2021/06/30
                                // イメージアイテム初期化の追加（固定項目が非表示になっていると値が残るため）
                                if (freeSizeItem != null && freeSizeItem.type == FreeSizeItemType.FreeSizeItem)
                                {
                                    item.inputData = "";
                                    item.MakeSize(et);
                                    item.Make(et);
                                }
                            }

                            if (item is BarcodeItem)
                            {
                                neoXLayoutFreeSizeItem freeSizeItem = freeSize.GetItem(item.itemBase.id);

                                // 2021/06/30
                                // バーコードアイテム初期化の追加（固定項目が非表示になっていると値が残るため）
                                if (freeSizeItem != null && freeSizeItem.type == FreeSizeItemType.FreeSizeItem)
                                {
                                    item.inputData = item.defaultText;
                                    item.MakeSize(et);
                                    item.Make(et);
                                }
                            }
                        }

                        // オンラインログ対応
                        if (isWriteOnlineLogData)
                        {
                            // Key:ItemId Item1:生値 Item2:出力結果
                            this.onlinePrintLogData[item.itemBase.id] = new Tuple<string, string>(itemData, (item as LayoutItemBase).printText);
                        }

                        #endregion
                    }
                }
            }

            // 2021/06/09 FreeSize時のみ
            // 2023/03/29 vs2022対応

            if (this.header.isFreeSize)
            {
                // 元々ラベル上にあって、Openで追加した項目を再度調整し
                // 見えない位置に来ているのて、ここで条件をつかって非表示にする
                List<LayoutItemBase> listItems = new List<LayoutItemBase>(items);
                // After every item is built, a text item linked to a tax item is hidden when that
                // item is hidden or when its own tax text is off. The loop runs over a copy of the
                // item list.
                foreach (LayoutItemBase item in listItems)
                {
                    TextItem textItem = item as TextItem;
                    if (textItem != null)
                    {
                        if (textItem.item.taxId != "")
                        {
                            if (items[textItem.item.taxId] != null)
                            {
                                // nullの場合
                                if (items[textItem.item.taxId].isNull)
                                {
                                    item.isNull = true;
                                }

                                // 税テキストを表示しない場合
                                if (!textItem.isShowTaxText)
                                {
                                    item.isNull = true;
                                }
                            }
                        }
                    }

                    PriceItem priceItem = item as PriceItem;
                    if (priceItem != null)
                    {
                        // A price item with isShowZero false is hidden, whatever its value.
                        if (!priceItem.isShowZero) priceItem.isNull = true;
                    }
                }

                // ３行が３行表示になった場合、列位置が左右で揃わなくという状態に対応
                //      上の行が３行になったら下の行も表示するとして調整
                freeSize.ResetItemLoc();
                // Item positions are reset first and vertical lines after, once visibility is
                // final. The free-barcode branch below calls only ResetItemLoc.
                freeSize.ResetVLine();

                foreach (LayoutItemBase freeItem in freeItems)
                {
                    TextItem freeTextItem = freeItem as TextItem;
                    if (freeTextItem == null) continue;

                    // Each collected free item's box height is restored to the value saved in
                    // textBoxExFreeHeight during the main pass.
                    freeTextItem.item.textBox.height = (short)freeTextItem.textBoxExFreeHeight;
                }
            }
            else if (this.header.isFreeBarcode)
            {
                // 元々ラベル上にあって、Openで追加した項目を再度調整し
                // 見えない位置に来ているのて、ここで条件をつかって非表示にする
                List<LayoutItemBase> listItems = new List<LayoutItemBase>(items);
                // The same hide rules for tax-linked text and price items as in the free-size
                // branch, followed by the free-barcode position reset.
                foreach (LayoutItemBase item in listItems)
                {
                    TextItem textItem = item as TextItem;
                    if (textItem != null)
                    {
                        if (textItem.item.taxId != "")
                        {
                            if (items[textItem.item.taxId] != null)
                            {
                                // nullの場合
                                if (items[textItem.item.taxId].isNull)
                                {
                                    item.isNull = true;
                                }

                                // 税テキストを表示しない場合
                                if (!textItem.isShowTaxText)
                                {
                                    item.isNull = true;
                                }
                            }
                        }
                    }

                    PriceItem priceItem = item as PriceItem;
                    if (priceItem != null)
                    {
                        if (!priceItem.isShowZero) priceItem.isNull = true;
                    }
                }

                // ３行が３行表示になった場合、列位置が左右で揃わなくという状態に対応
                //      上の行が３行になったら下の行も表示するとして調整
                freeBarcode.ResetItemLoc();

                foreach (LayoutItemBase freeItem in freeItems)
                {
                    TextItem freeTextItem = freeItem as TextItem;
                    if (freeTextItem == null) continue;

                    // The box height is restored the same way as in the free-size branch.
                    freeTextItem.item.textBox.height = (short)freeTextItem.textBoxExFreeHeight;
                }
            }
            else
            {
                // 元々ラベル上にあって、Openで追加した項目を再度調整し
                // 見えない位置に来ているのて、ここで条件をつかって非表示にする
                List<LayoutItemBase> listItems = new List<LayoutItemBase>(items);
                // Plain layouts apply only the same hide rules. No position reset runs and no box
                // heights are restored.
                foreach (LayoutItemBase san in listItems)
                {
                    TextItem itemSan = san as TextItem;
                    if (itemSan != null)
                    {
                        if (itemSan.item.taxId != "")
                        {
                            if (items[itemSan.item.taxId] != null)
                            {
                                // nullの場合
                                if (items[itemSan.item.taxId].isNull)
                                {
                                    san.isNull = true;
                                }

                                // 税テキストを表示しない場合
                                if (!itemSan.isShowTaxText)
                                {
                                    san.isNull = true;
                                }
                            }
                        }
                    }

                    PriceItem priceItem = san as PriceItem;
                    if (priceItem != null)
                    {
                        if (!priceItem.isShowZero) priceItem.isNull = true;
                    }
                }
            }

            // Number-ring texts are cleared here so they do not carry over into the next run.
            this.itemMakeDatas.Clear();


            // --------------------------------------
            // ２：アイテムグループの再調整。
            // --------------------------------------
            ResizeAllItemGroup();

        }
    }
}
