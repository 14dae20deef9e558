/*
 * Holds the data systems attached to a partner record and stores them in undo buffers.
 * DataSystemManager owns a list of DataSystem entries and adds a Std or Teltavik entry through
 * NewSystem unless an entry already shares a flag bit with it. It also copies and compares these
 * entries and writes them as a length-prefixed block: a header of fixed size followed by each
 * entry. Each DataSystem wraps one neoXDataSystem and passes reads, writes, copies and comparisons
 * to it. CheckSurportTeltavikDataSystem rejects a flag set that includes Teltavik when the program
 * setting reports no support.
 */
namespace neoXPartner
{
    using System;
    using System.Collections.Generic;

    public class DataSystemManager : IUndoData, IUndoWrite, IDisposable
    {
        #region Variable
        /// <summary>
        /// Size of the header window in the undo block; this value is also written into the header
        /// itself.
        /// </summary>
        private const int headSize = 128;

        /// <summary>
        /// 現在のリソース
        /// </summary>
        public List<DataSystem> systems = new List<DataSystem>();

        /// <summary>
        /// partnerId reads and writes this object's guid string, so after CopyTo replaces guid, the
        /// property follows the new object.
        /// </summary>
        public PartnerGUId guid = new PartnerGUId();

        public string partnerId
        {
            get
            {
                return guid.guid;
            }
            set
            {
                guid.guid = value;
            }
        }
        #endregion

        #region Method
        public bool ContainsDataSystem(DataSystemEnum systemId)
        {
            foreach (DataSystem d in systems)
            {
                // This is a bit test: it returns true when any entry's id shares at least one bit
                // with systemId, so a combined flag value matches an entry for either part.
                if ((d.system.id & (int)systemId) > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns></returns>
        public DataSystemManager Copy()
        {
            DataSystemManager dsm = new DataSystemManager();
            this.CopyTo(dsm);
            return dsm;
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns></returns>
        public void CopyTo(DataSystemManager dsm)
        {
            // dsm's old entries are cleared first and then each entry is added through Copy, so
            // dsm ends up with the same count and order.
            dsm.guid = this.guid.Copy();
            dsm.systems.Clear();
            foreach (DataSystem cs in this.systems)
            {
                dsm.systems.Add(cs.Copy());
            }
        }

        public override bool Equals(object obj)
        {
            // Two managers are equal when they are the same reference, or when they have equal
            // guids and pairwise equal entries in the same order; a reordered list is not equal.
            if (base.Equals(obj)) return true;

            var o = obj as DataSystemManager;
            if (o == null) return false;

            if (!o.guid.Equals(this.guid)) return false;
            if (!(o.systems.Count == this.systems.Count)) return false;

            for (int i = 0; i < this.systems.Count; i++)
            {
                if (!this.systems[i].Equals(o.systems[i])) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// 開放
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        public void NewSystem(DataSystemEnum systemId)
        {
            // Any shared bit already counts as present, so asking for a system that is already
            // covered adds nothing.
            if (ContainsDataSystem(systemId))
                return;

            switch (systemId)
            {
                // None, and any value not listed in this switch, adds no entry.
                case DataSystemEnum.None:
                    break;
                case DataSystemEnum.Std:
                    // Std is a layout system and Teltavik a data system. Both are
                    // single-department and take their caption from PartnerRes.
                    var dataSys = new DataSystem();
                    dataSys.system.id = (int)systemId;
                    dataSys.system.caption = PartnerRes.DataSystemStd;
                    dataSys.system.type = DataSystemType.Layout;
                    dataSys.system.isMultiDepartment = false;
                    systems.Add(dataSys);
                    break;
                case DataSystemEnum.Teltavik:
                    var dataSys2 = new DataSystem();
                    dataSys2.system.id = (int)systemId;
                    dataSys2.system.caption = PartnerRes.DataSystemTeltavik;
                    dataSys2.system.type = DataSystemType.Data;
                    dataSys2.system.isMultiDepartment = false;
                    systems.Add(dataSys2);
                    break;
            }
        }

        #region IUndoDataインターフェイスの実装
        public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
        {
            UndoRead(read, et);
        }
        #endregion


        #region IUndoWriteインターフェイスの実装

        public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
        {
            UndoWrite(write, et);
        }

        #endregion

        /// <summary>
        /// 読み込み
        /// ver1.0.0.0
        /// </summary>
        /// <returns></returns>
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            // First reads the total length written by UndoWrite and takes a window of that many
            // bytes. From that window it takes a headSize-byte header holding the entry count and
            // the header size.
            int allSize = read.ReadInt();
            PartnerBuffer rd = PartnerBuffer.MakeAPartnerBuffer(read, allSize, false);

            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(rd, headSize, false);

            int count = head.ReadInt();
            // The stored header size goes into neoXDataSystem.readSize, a static field, before any
            // entry is read.
            neoXDataSystem.readSize = head.ReadInt();

            head.Dispose();

            // Existing entries are replaced, not merged. Each entry is then read in turn from rd,
            // after the header.
            systems.Clear();
            for (int i = 0; i < count; i++)
            {
                var sys = new DataSystem();
                sys.UndoRead(rd, et);
                systems.Add(sys);
            }
            rd.Dispose();
        }

        /// <summary>
        /// 書き込む
        /// ver1.0.0.0
        /// </summary>
        /// <param name="write"></param>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            // Writes the total length as an int, then a headSize header buffer holding the entry
            // count and headSize, then each entry in list order. UndoRead expects exactly this
            // layout.
            PartnerBuffer writeBuf = PartnerBuffer.MakeAPartnerBuffer();

            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headSize);

            head.WriteInt(systems.Count);
            head.WriteInt(headSize);
            writeBuf.WritePartnerBuffer(head);
            head.Dispose();

            foreach (DataSystem D in systems)
            {
                D.UndoWrite(writeBuf, et);
            }
            // UndoRead reads this length first to cut out the block before it parses the header.
            write.WriteInt((int)writeBuf.Length);
            write.WritePartnerBuffer(writeBuf);
            writeBuf.Dispose();
        }

        /// <summary>
        /// サーバーがIshidaのデータシステムに対応しているかどうかをチェックする
        /// </summary>
        /// <param name="sys"></param>
        /// <returns></returns>
        public static bool CheckSurportTeltavikDataSystem(DataSystemEnum sys)
        {
            // Returns false only when sys has the Teltavik bit and the program setting reports no
            // support; every other value passes.
            if (DataSystem.IsIncludeTeltavik(sys) && !ProgramSetting.IsSurportDataSystemTeltavik())
                return false;

            return true;
        }
    }

    public class DataSystem : IUndoWrite, IDisposable
    {
        /// <summary>
        /// All of an entry's data lives in this field, and Copy, Equals, UndoRead and UndoWrite all
        /// go through it.
        /// </summary>
        public neoXDataSystem system = new neoXDataSystem();

        public static bool IsIncludeTeltavik(DataSystemEnum dsys)
        {
            // True when the Teltavik bit is set, including when it is combined with other flags.
            return ((int)dsys & (int)DataSystemEnum.Teltavik) > 0;
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns></returns>
        public DataSystem Copy()
        {
            DataSystem sys = new DataSystem();
            this.CopyTo(sys);
            return sys;
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns></returns>
        public void CopyTo(DataSystem sys)
        {
            // sys.system is replaced with the result of neoXDataSystem.Copy.
            sys.system = this.system.Copy();
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            var o = obj as DataSystem;
            if (o == null) return false;

            // Two entries are equal when their neoXDataSystem values are equal.
            return this.system.Equals(o.system);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region IDisposable
        /// <summary>
        /// 開放
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        #region IUndoWriteインターフェイスの実装

        /// <summary>
        /// 読み込み
        /// </summary>
        /// <returns></returns>
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            system.Read(read, et);
        }

        /// <summary>
        /// 書き込む
        /// </summary>
        /// <param name="write"></param>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            system.Write(write, et);
        }

        #endregion
    }
}
