/*
 * Builds two lists of option key/value entries, settings and infos, that the indexer searches by
 * key. The constructor first copies both lists from a new neo7SettingList. If opt.se10 exists in
 * the exe config folder, it then rebuilds settings from that file's Current options, read through
 * neoXFile, neoXData and PrinterSetting. Group and menu options are dropped, and so are Teltavik
 * options unless that data system is supported. Entries whose menu name is shared with another key
 * get a caption or group name added to their value.
 */
using System.Collections.Generic;
using System.IO;

namespace neoXPartner
{
    /// <summary>
    /// One option entry. Entries built from opt.se10 keep the defaults printLen 0 and check true;
    /// only FromNeo7SettingKeyValue copies real values into those fields.
    /// </summary>
    public class neoXSettingKeyValue
    {
        public string key = "";
        public string value = "";
        /// <summary>
        /// 印字長
        /// </summary>
        public int printLen = 0;
        /// <summary>
        /// OPT0軍のチェックボックス
        /// </summary>
        public bool check = true;

        /// <summary>
        /// Formats the entry as "key - value", so key "A1" with value "Color" gives "A1 - Color".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", key, value);
        }
    }


    public class neoXSettingList
    {

        /// <summary>
        /// OPT0リスト部分
        /// </summary>
        public List<neoXSettingKeyValue> settings = new List<neoXSettingKeyValue>();
        /// <summary>
        /// OPT0以下リスト部分
        /// </summary>
        public List<neoXSettingKeyValue> infos = new List<neoXSettingKeyValue>();

        public neoXSettingList()
        {
            // infos comes only from this copy and is never touched by the file path below.
            neo7SettingList nsl = new neo7SettingList();
            FromNeo7SettingList(nsl);

            string path = PartnerPath.GetExeConfigPath() + @"\opt.se10";
            if (File.Exists(path))
            {
                // settings is cleared before the read, so if the read fails and the constructor
                // returns early, settings stays empty while infos keeps the neo7 entries.
                settings.Clear();
                neoXFile nxfile = new neoXFile();
                bool bl;
                if (!nxfile.Read(path, DataCenter.GetET(), out bl))
                {
                    return;
                }
                neoXData nxdata = new neoXData();
                nxdata.ReadFromNeoXFile(nxfile, DataCenter.GetET());

                PrinterSetting ps = new PrinterSetting();

                // Each Current option found is passed in turn to the same PrinterSetting instance.
                foreach (neoXSetting setting in nxdata.settingManager.optionList)
                {
                    if (setting.optionType == neoXOptionTypeEnum.Current)
                    {
                        ps.ReadFromJsonText(setting.optionJson, neoXOptionTypeEnum.Current);
                    }
                }

                // First pass fills settings with plain menu names. The second pass needs this full
                // list to detect names shared by different keys.
                for(int i = 0; i < ps.currentItems.Count; i++)
                {
                    var item = ps.currentItems[i];

                    if (item.IsGroupOption() || item.IsMenuOption())
                    {
                        continue;
                    }

                    if (!ProgramSetting.IsSurportDataSystemTeltavik())
                    {
                        //石田のデータをサポートしない場合、石田のOPTはリストから除外
                        if(item.option.systemId == (int)DataSystemEnum.Teltavik)
                        {
                            continue;
                        }
                    }

                    neoXSettingKeyValue nkpv = new neoXSettingKeyValue();
                    nkpv.value = item.option.menuName;
                    nkpv.key = item.option.id;
                    settings.Add(nkpv);

                }

                // Second pass applies the same filters in the same order and builds a new list, so
                // settings keeps the same entries and order with possibly extended values.
                List<neoXSettingKeyValue> temp = new List<neoXSettingKeyValue>();
                for(int i = 0; i < ps.currentItems.Count; i++)
                {
                    var item = ps.currentItems[i];

                    if (item.IsGroupOption() || item.IsMenuOption())
                    {
                        continue;
                    }

                    if (!ProgramSetting.IsSurportDataSystemTeltavik())
                    {
                        //石田のデータをサポートしない場合、石田のOPTはリストから除外
                        if (item.option.systemId == (int)DataSystemEnum.Teltavik)
                        {
                            continue;
                        }
                    }

                    neoXSettingKeyValue nkpv = new neoXSettingKeyValue();
                    nkpv.value = item.option.menuName;
                    nkpv.key = item.option.id;
                    bool setValFlg = false;
                    foreach (var kv in settings)
                    {
                        // A name counts as duplicated only when another entry has a different key.
                        // For example, if keys "10" and "20" both have the menu name "Copy", each
                        // finds the other, so both entries get a suffix.
                        if (kv.value == nkpv.value && kv.key != nkpv.key)
                        {
                            setValFlg = true;
                            break;
                        }
                    }
                    if (setValFlg)
                    {
                        if (!string.IsNullOrEmpty(item.option.caption))
                        {
                            //オプションのキャプションを補足に追加
                            nkpv.value = item.option.menuName + @" - " + item.option.caption;
                        }
                        else
                        {
                            // This branch runs only when there is no caption and the option
                            // belongs to a group. The first group option with a matching groupId
                            // supplies the suffix. If no group matches, the value stays the plain
                            // menu name.
                            if (item.option.ownerGroupId > 0)
                            {
                                foreach (var t in ps.currentItems)
                                {
                                    if (t.IsGroupOption())
                                    {
                                        if (t.option.groupId == item.option.ownerGroupId)
                                        {
                                            //存在しているメニュー名の場合には、OPTの下にあるグループ名を補足に追加する

                                            nkpv.value = item.option.menuName + @" - " + t.option.menuName;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    temp.Add(nkpv);
                }
                // The fully suffixed list replaces the first-pass list.
                settings = temp;
            }
        }

        /// <summary>
        /// Looks up by key in settings first, then infos, and returns the first match or null.
        /// </summary>
        public neoXSettingKeyValue this[string key]
        {
            get
            {
                foreach (var t in settings)
                {
                    if (t.key == key)
                    {
                        return t;
                    }
                }

                foreach (var t in infos)
                {
                    if (t.key == key)
                    {
                        return t;
                    }
                }

                return null;
            }
            // Replaces the first entry with a matching key, checking settings before infos. If
            // neither list has the key, nothing is added. The key of the assigned object is not
            // checked against the lookup key.
            set
            {
                for (int i = 0; i < settings.Count; i++)
                {
                    if (settings[i].key == key)
                    {
                        settings[i] = value;
                        return;
                    }
                }
                for (int i = 0; i < infos.Count; i++)
                {
                    if (infos[i].key == key)
                    {
                        infos[i] = value;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new entry with all four fields copied, so later changes to it do not touch the
        /// neo7 entry.
        /// </summary>
        public neoXSettingKeyValue FromNeo7SettingKeyValue(neo7SettingKeyValue kv)
        {
            neoXSettingKeyValue kv2 = new neoXSettingKeyValue();
            kv2.key = kv.key;
            kv2.value = kv.value;
            kv2.printLen = kv.printLen;
            kv2.check = kv.check;
            return kv2;
        }
        public void FromNeo7SettingList(neo7SettingList nslist)
        {
            // Both lists are cleared first, so repeated calls replace the contents instead of
            // appending to them.
            settings.Clear();
            infos.Clear();
            nslist.settings.ForEach(kv =>
            {
                settings.Add(FromNeo7SettingKeyValue(kv));
            });
            nslist.infos.ForEach(kv =>
            {
                infos.Add(FromNeo7SettingKeyValue(kv));
            });
        }

    }
}
