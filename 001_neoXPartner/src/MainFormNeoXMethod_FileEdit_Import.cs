/*
 * Merges partner data read from a file (ndata) into the data on screen (pdata) through
 * ImportContext. Import runs a fixed sequence: AppendReadFile filters, reorders and renumbers the
 * file's layouts first, the Adapt steps run next, then the Import steps, and AdapterImportLayout
 * runs last. When importLayoutIds is null the whole file is merged, and the font steps and the
 * non-forced preset group step are skipped. Layout-count errors are thrown from AppendReadFile,
 * before any later step runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// ファイル-インポート-(neo-10標準プリセットファイル,フロントモニタプリセットファイル,プリンタメニューファイル)をインポートします
    /// 実処理は構成-(置き換え読込み,追加読込み)と同じです
    /// </summary>
    public partial class MainFormNeoXMethod
    {
        public partial class FileEdit
        {
          internal sealed partial class ImportContext
          {
            /// <summary>読込む内容</summary>
            internal PartnerData ndata;
            /// <summary>現在表示している内容</summary>
            internal PartnerData pdata;
            internal EncodeTransfer et;
            /// <summary>挿入位置のレイアウトID（-1:末尾）</summary>
            internal int insertPosId;
            internal List<IUndoData> undoObjs = new List<IUndoData>();
            internal List<string> infoMsgs;

            internal ImportContext(PartnerData ndata, PartnerData pdata, EncodeTransfer et, int insertPosId, List<string> infoMsgs)
            {
                this.ndata = ndata;
                this.pdata = pdata;
                this.et = et;
                this.insertPosId = insertPosId;
                // A null message list is replaced by an empty one, so later steps can add messages
                // without a null check.
                this.infoMsgs = infoMsgs ?? new List<string>();
            }

            /// <summary>
            /// ndata を pdata に取り込む。importLayoutIds が null ならファイル全体のマージ
            /// （フォントは呼び出し側で複製済み、プリセットグループは強制取込）
            /// </summary>
            internal void Import(List<int> importLayoutIds)
            {
                bool isAll = importLayoutIds == null;
                AppendReadFile(importLayoutIds);
                AdaptTables();
                AdaptImages();
                if (!isAll) AdaptFonts();
                AdaptComNumberRings();
                AdaptJsFiles();
                AdaptPrinterLogs();
                AdaptLabels();
                ImportTables();
                ImportImages();
                if (!isAll) ImportFonts();
                ImportComNumberRings();
                ImportJsFiles();
                ImportPrinterLogs();
                ImportLabels();
                if (!isAll) ImportPresetGroup();
                ImportPresetGroupForce();
                AdapterImportLayout();
            }

            /// <param name="importLayoutIds">取り込むレイアウトID（null:全て）</param>
            private void AppendReadFile(List<int> importLayoutIds)
            {

                // Walks backwards so RemoveAt does not shift layouts that have not been visited
                // yet; each dropped layout also loses its preset. With importLayoutIds null,
                // nothing is removed.
                for (int i = ndata.layoutManager.layouts.Count - 1; i >= 0; i--)
                {
                    if (null != importLayoutIds && !importLayoutIds.Contains(ndata.layoutManager.layouts[i].header.id))
                    {
                        ndata.presetManager.Remove(ndata.layoutManager.layouts[i].header.id);
                        ndata.layoutManager.layouts.RemoveAt(i);
                    }
                }
                //読み込んだレイアウトをダイアログで指定した順に並び変える。
                List<Layout> layouts = new List<Layout>();
                LayoutList lytLst = ndata.layoutManager.GetLayoutList();
                // Rebuilds the layout list in the order of lytOrder. Ids with no layout are
                // skipped, and layouts not named in lytOrder drop out.
                lytLst.lytOrder.ForEach((int id) =>
                {
                    Layout lyt = ndata.GetLayout(id);
                    if (lyt != null)
                    {
                        layouts.Add(lyt);
                    }
                });
                ndata.layoutManager.layouts = layouts;
                ndata.layoutManager.ResetLayoutList();

                // 2.5.0 No.3392 パートナーのレイアウト数がMaxを超えている場合、エラーにします。(100/99)
                int NormalLayoutCount = pdata.layoutManager.GetLayoutList().GetNormalLayoutCount() + ndata.layoutManager.GetLayoutList().GetNormalLayoutCount();
                int printLayoutCount = pdata.layoutManager.GetLayoutList().GetPrintLayoutCount() + ndata.layoutManager.GetLayoutList().GetPrintLayoutCount();

                if (NormalLayoutCount > 100 )

                {
                    throw new Exception(string.Format(MessageRes.ImportLayoutCountError, 100));
                }

                if (printLayoutCount > 99)
                {
                    throw new Exception(string.Format(MessageRes.ImportPrintLayoutCountError, 99));
                }
                // oldIds starts with all file ids and grows with each chosen id. A new id
                // therefore never equals a file id still waiting to be mapped, and no two layouts
                // get the same new id.
                List<int> oldIds = new List<int>();
                List<string> lytCaps = new List<string>();
                foreach (Layout oldLayout in ndata.layoutManager.layouts)
                {
                    oldIds.Add(oldLayout.header.id);
                }

                foreach (Layout oLayout in pdata.layoutManager.layouts)
                {
                    lytCaps.Add(oLayout.header.caption);
                }

                SortedDictionary<int, int> idmap = new System.Collections.Generic.SortedDictionary<int, int>();
                Dictionary<int, string> lytCap = new Dictionary<int, string>();
                foreach (Layout nLayout in ndata.layoutManager.layouts)
                {
                    // idmap records file id to new id. Each caption is made distinct from the
                    // partner's captions and from captions already given to earlier imported
                    // layouts.
                    int freeId = pdata.layoutManager.GetAFreeLayoutNo(nLayout.header.dataSystem, oldIds);
                    idmap[nLayout.header.id] = freeId;
                    oldIds.Add(freeId);

                    lytCap[nLayout.header.id] = DifferenceText.GetDifferenceText(nLayout.header.caption, lytCaps, DataCenter.GetET());
                    lytCaps.Add(lytCap[nLayout.header.id]);
                }

                //prtデータからインポートしたレイアウト情報を取得してIDを統一し、リストに登録
                foreach (Layout layout in ndata.layoutManager.layouts)
                {
                    // Ring layout numbers are matched against the old id before the header id is
                    // rewritten below. Because new ids avoid every file id, a ring that has
                    // already been remapped cannot match a later layout.
                    Preset pst = ndata.presetManager.GetPreset(layout.header.id);

                    //comNumberRingManagerのレイアウトNo更新をここで行う
                    foreach (ComNumberRing comRing in ndata.comNumberRingManager.comNumberRings)
                    {
                        //レイアウトの場合にレイアウトNoを書き換え
                        if (comRing.ring.useType == ComNumberRingType.Layout && comRing.ring.useTypeLayoutNo == layout.header.id)
                        {
                            comRing.ring.useTypeLayoutNo = idmap[layout.header.id];
                        }
                    }

                    layout.header.caption = lytCap[layout.header.id];

                    // The preset follows its layout's new id, so the two stay paired.
                    layout.header.id = idmap[layout.header.id];
                    pst.layoutid = layout.header.id;
                }
                //見出しの順を再度リセットする
                ndata.layoutManager.ResetLayoutList();

                // 2.2.5 No.3626（No.3724）【ファイル】ラベルパートナー④-2 指摘2由来、プリセットグループ部分の変更は本体データのみ
                // グループ化の同じデータは変更しない
                if (pdata.presetGroupManager.groups.Count > 0 && !ndata.presetGroupManager.Equals(pdata.presetGroupManager))
                {
                    // When the partner already has groups that differ from the file's, every
                    // imported row's groupId is set to 0, so no imported row joins a group. With
                    // no partner groups, or with equal managers, the group ids are kept.
                    foreach (var values in ndata.presetManager.presets)
                    {
                        foreach (var vitems in values.rowExtsDic)
                        {
                            vitems.Value.groupId = 0;
                        }
                    }
                }
            }
          }
        }
    }
}
