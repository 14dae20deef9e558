/*
 * Merges a table file's marks and graphic images into pdata's image manager. A mark is added only
 * when no image already has its id. Each graphic image either reuses an equivalent existing image
 * or is added under a fresh id and a caption that does not clash. The table's references are then
 * renumbered, in an order that never overwrites an id still waiting to be renumbered.
 */
using System.Collections.Generic;

namespace neoXPartner
{
    public partial class MainFormNeoXMethod
    {
        public partial class FileEdit
        {
            /// <summary>
            /// テーブルファイルのマークを登録する。マークは番号で共有するので、同じ番号のマークが無いものだけ追加する
            /// </summary>
            private void AddTableImage(Table table, List<PartnerImage> marks, ref PartnerData pdata)
            {
                foreach (PartnerImage mark in marks)
                {
                    // When the id is already taken, the existing image stays, and the table's mark
                    // number now refers to it.
                    if (pdata.imageManager.GetImage(mark.img.id) != null) continue;
                    pdata.imageManager.AddImage(mark.Copy());
                }
            }

            /// <summary>
            /// テーブルファイルの画像を登録する。同じ画像があればそれを使い、無ければ新しい番号と重ならない名称で追加して、
            /// テーブルの画像番号を付け替える
            /// </summary>
            private void AddTableGraphicImage(Table table, List<PartnerImage> images, ref PartnerData pdata)
            {
                // The incoming ids are excluded from the start, so a fresh id never equals an id
                // the table still uses before renumbering.
                List<int> exceptIds = images.ConvertAll(i => i.img.id);
                List<string> caps = new List<string>();
                pdata.imageManager.images.ForEach(i => caps.Add(i.img.caption));
                List<KeyValuePair<int, int>> todo = new List<KeyValuePair<int, int>>();
                foreach (PartnerImage img in images)
                {
                    PartnerImage same = pdata.imageManager.images.Find(p => p.IsImage() && p.ImportUseExistEnable(img));
                    int newId;
                    if (same != null)
                    {
                        newId = same.img.id;
                    }
                    else
                    {
                        newId = pdata.imageManager.GetImageId(0, exceptIds);
                        if (newId > 0)
                        {
                            exceptIds.Add(newId);
                            PartnerImage n = img.Copy();
                            n.img.id = newId;
                            // The caption is made distinct both from existing captions and from
                            // captions added earlier in this loop.
                            n.img.caption = DifferenceText.GetDifferenceText(n.img.caption, caps, DataCenter.GetET());
                            caps.Add(n.img.caption);
                            pdata.imageManager.AddImage(n);
                        }
                    }
                    if (newId != img.img.id)
                    {
                        todo.Add(new KeyValuePair<int, int>(img.img.id, newId));
                    }
                }

                // 付け替え先がまだ付け替えていない番号と重ならない順に置き換える（循環は一時番号で切る）
                while (todo.Count > 0)
                {
                    // Picks a pair whose target is not still the source of another pending pair.
                    // Example: with {3→5, 5→7}, 5→7 runs first and then 3→5. A cycle {3→5, 5→3}
                    // has no such pair, so 3 is first moved to a temporary id t, giving {t→5,
                    // 5→3}. Then 5→3 runs, and finally t→5.
                    int i = todo.FindIndex(kv => !todo.Exists(o => o.Key == kv.Value));
                    if (i < 0)
                    {
                        int tmp = pdata.imageManager.GetImageId(0, exceptIds);
                        exceptIds.Add(tmp);
                        table.ReplaceImageId(todo[0].Key, tmp);
                        todo[0] = new KeyValuePair<int, int>(tmp, todo[0].Value);
                        continue;
                    }
                    table.ReplaceImageId(todo[i].Key, todo[i].Value);
                    todo.RemoveAt(i);
                }
            }
        }
    }
}
