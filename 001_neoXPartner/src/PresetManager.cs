/*
 * Keeps the presets of one PartnerData, one per layout id, and creates, finds, removes and
 * serializes them. The owner field must be set before NewDataSystem, GetAllPresetSize or WriteTail
 * run, since they read layouts through it without a null check; NewPreset instead returns null.
 * WriteTail and ReadTail share one format: an outer length, a length-prefixed preset count, then
 * for each preset its layout id followed by the preset's own record. Image queries and
 * CheckAllData are passed on to the presets, CheckAllData on parallel tasks.
 */
using neoXPartner;
using System;
using System.Threading.Tasks;

namespace neoXPartner
{
    /// <summary>
    /// 出荷情報を管理する
    /// </summary>
    public class PresetManager
    {
        #region メンバ変数
        public PartnerData owner = null;
        public PartnerGUId guid = new PartnerGUId();

        public PresetList presets = new PresetList();
        private bool isDisposed = false;
        #endregion
        #region メソッド
        public Preset GetPreset(int layoutId)
        {
            foreach (Preset preset in presets)
            {
                // Linear scan that returns the first preset for the layout id, or null. ReadTail
                // relies on the null to skip records it has no preset for.
                if (preset.layoutid == layoutId) return preset;
            }
            return null;
        }
        public void Dispose()
        {   
            if (isDisposed) return;
            // The flag is set before disposing, so a second call does nothing even though the
            // presets stay in the list.
            isDisposed = true;
            foreach (Preset prs in presets)
            {
                prs.Dispose();
            }
        }
        /// <summary>
        /// 新規プリセットの作成する
        /// </summary>
        public Preset NewPreset(int layoutNo)
        {
            PartnerData data = owner;
            if (data == null) return null;
            // Only the Std data system gets a preset here. Any other system, or a missing owner,
            // yields null and adds nothing.
            if (data.currentSystemId == DataSystemEnum.Std)
            {
                Preset newPreset = new Preset();
                newPreset.layoutid = layoutNo;
                newPreset.owner = this;

                //ラインの種類によってReadTail処理時の行数が異なる
                Layout L = owner.layoutManager.GetLayout(layoutNo);
                // For example, a layout for which IsNoneLayout is true gets InitRowCount(200), and
                // any other layout gets InitRowCount(1).
                newPreset.InitRowCount((L.IsNoneLayout())? 200: 1);

                presets.Add(newPreset);

                return newPreset;
            }
            return null;
        }
        //グローバルで削除を行っているので不要
        public void RemoveDataSystem(DataSystemEnum sys)
        {
        }
        public void NewDataSystem(DataSystemEnum sys)
        {
            PartnerData data = owner;

            if (sys == DataSystemEnum.Std)
            {
                //レイアウトの数分作成する
                foreach (Layout l in data.layoutManager.layouts)
                {
                    // Every layout belonging to the Std system gets a new preset with 200 rows.
                    if (l.header.dataSystem == sys)
                    {
                        Preset preset = new Preset();
                        preset.layoutid = l.header.id;
                        preset.owner = data.presetManager;
                        preset.InitRowCount(200);
                        data.presetManager.presets.Add(preset);
                    }
                }
            }

            if (sys == DataSystemEnum.Teltavik)
            {
                DataCenter center = DataCenter.GetData();
                // When there is no master data for Teltavik, nothing is created.
                PartnerData teltavikData = center.GetMasterData(sys);
                if (teltavikData != null)
                {
                    //レイアウトの数分作成する
                    foreach (Layout l in data.layoutManager.layouts)
                    {
                        // The preset comes from the master data. A copy of pst is taken, so the
                        // inserted columns and new owner stay out of the object in that master
                        // data.
                        if (l.header.dataSystem == sys && l.IsMasterLayout())
                        {
                            Preset pst = teltavikData.GetPreset(l.header.id);
                            if (pst != null)
                            {
                                Preset newPreset = pst.Copy();
                                // LayoutName is inserted first, so Department, when added, lands
                                // at index 2 right after it.
                                newPreset.InsertColumn(1, "LayoutName", "LayoutName");   //フィールドを追加したので関数を通す。ユーザー定義部分はオフセットを1する
                                // 部門が存在するときのみ部門フィールドを表示する
                                if (data.departmentManager.departnerments.Count > 0)
                                {
                                    newPreset.InsertColumn(2, "Department", "Department");
                                }
                                // The copy keeps the master's columns but takes this layout's id
                                // and this data's manager as owner.
                                newPreset.layoutid = l.header.id;
                                newPreset.owner = data.presetManager;

                                newPreset.InitRowCount(200);

                                data.presetManager.presets.Add(newPreset);
                            }
                        }
                    }
                }
            }
        }
        //グローバルで削除を行っているので不要
        public void RemoveDepartment(PartnerDerpartment dp)
        {
        }
        public void NewDepartment(PartnerDerpartment dp)
        {
        }
        public void DeletePreset(int lytId)
        {
            // Scans from the front and removes only the first preset with the id; Remove scans
            // from the back instead.
            for (int i = 0; i < presets.Count; i++)
            {
                if (presets[i].layoutid == lytId)
                {
                    presets.RemoveAt(i);//ラインのプリセット削除
                    return;
                }
            }
            return;
        }
        /// <summary>
        /// プリセットに設定されているすべっデータ配列の数
        /// </summary>
        /// <returns></returns>
        public void GetAllPresetSize(out int count)
        {
            // Only layouts for which IsNoneLayout is true are counted, and those without a preset
            // add nothing. An empty layout list leaves count at 0.
            count = 0;

            LayoutList ll = owner.GetLayoutList();

            foreach (var v in ll.layouts)
            {
                if (v.IsNoneLayout() == false) continue;

                Preset p = GetPreset(v.header.id);

                if (p == null)
                {
                    continue;
                }

                count += p.GetPresetCount();
            }
        }
        /// <summary>
        /// 後ろ部分
        /// </summary>
        /// <param name="write"></param>
        /// <param name="et"></param>
        public void WriteTail(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer newBuffer = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer tmpBuffer = PartnerBuffer.MakeAPartnerBuffer();
            // The count gets its own length prefix inside the outer buffer, so ReadTail reads it
            // from a sub-buffer of that length.
            tmpBuffer.WriteInt(presets.Count);
            newBuffer.WriteInt((int)tmpBuffer.Length);
            newBuffer.WritePartnerBuffer(tmpBuffer);
            //プリセットの数分繰り返す
            tmpBuffer.Dispose();
            foreach (Preset p in presets)
            {
                //プリセットの番号
                newBuffer.WriteInt(p.layoutid);
                //プリセットの電文
                Layout l = owner.layoutManager.GetLayout(p.layoutid);
                bool isCustomLayout = l.IsCustomLayout();
                // Each preset's record follows its layout id, and the preset is told whether its
                // layout is custom.
                p.WriteTail(newBuffer, et, isCustomLayout);
            }
            // The whole section is written after its length, which lets a reader take it as one
            // block.
            write.WriteInt((int)newBuffer.Length);
            write.WritePartnerBuffer(newBuffer);
            newBuffer.Dispose();
        }
        public void ReadTail(PartnerBuffer read, EncodeTransfer et)
        {
            int backLen = read.ReadInt();
            PartnerBuffer newBuffer = PartnerBuffer.MakeAPartnerBuffer(read, backLen, false);

            int expBackLen = newBuffer.ReadInt();
            PartnerBuffer tmpBuffer = PartnerBuffer.MakeAPartnerBuffer(newBuffer, expBackLen, false);
            int presetCount = tmpBuffer.ReadInt();
            tmpBuffer.Dispose();

            //プリセットの数分繰り返す
            for (int i = 0; i < presetCount; i++)
            {
                // Ids are read in the order WriteTail wrote them. A preset in memory whose id
                // never appears here keeps its current contents.
                int preid = newBuffer.ReadInt();
                // A preset whose layout id has no preset here is not read. Its record is skipped by
                // the length prefix Preset.WriteTail puts first, so the records after it are still
                // read from the right position.
                Preset p = GetPreset(preid);
                if (p != null)
                {
                    p.ReadTail(newBuffer, et);
                }
                else
                {
                    int preLength = newBuffer.ReadInt();
                    newBuffer.Position += preLength;
                }
            }
            newBuffer.Dispose();
        }
        public bool IsUseImage(int id)
        {
            // Returns true as soon as any preset reports the image id, and false for an empty
            // list.
            for (int i = presets.Count - 1; i >= 0; i--)
            {
                Preset pst = presets[i];
                if (pst.IsUseImage(id)) return true;
            }
            return false;
        }
        public void Remove(int id)
        {
            for (int i = presets.Count - 1; i >= 0; i--)
            {
                Preset pst = presets[i];
                if (pst.layoutid == id)
                {
                    presets.RemoveAt(i);
                    return;
                }
            }
        }
        public void ReplaceImageId(int oldId, int newId)
        {
            foreach (Preset pst in presets)
            {
                pst.ReplaceImageId(oldId, newId);
            }
        }
        #region 起動時にプリセットに保存してあるファイル名に置き換えファイルが無い場合、空文字にしネットアクセスエラー予防

        /// <summary>
        /// CheckAllDataを管理する
        /// </summary>
        public void CheckAllData()
        {
            // パフォーマンスの最適化を図るため、マルチスレッド化する
            System.Collections.Generic.List<Task> tasks = new System.Collections.Generic.List<Task>();
            // Tasks are created and added on the calling thread, so only one thread touches the
            // tasks list. Each Preset.CheckAllData may run on thread pool threads at the same time
            // as the others.
            presets.ForEach(pst =>
            {
                Task task = Task.Run(() => { pst.CheckAllData(); });
                tasks.Add(task);
            });

            foreach (Task tmp in tasks)
            {
                // Waits in list order. If a task faulted, Wait throws an AggregateException and
                // the later tasks are no longer waited for, though they keep running.
                tmp.Wait();
            }
        }
        #endregion
        #endregion
    }
}
