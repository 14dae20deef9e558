/*
 * Holds a flat list of preset groups that form a hierarchy through each group's ownerId, and
 * serializes them as one block with a length prefix. Write appends a uint length, then a header
 * sized 64 (version 1, group count, deepest hierarchy level) and one record sized 128 per group.
 * Read consumes the prefix and the header, then reads the counted records. Only the group count
 * from the header steers Read; the version and the level are read but not stored. GetPresetGroup
 * resolves owner ids, and GetParents follows it upward to compute the level.
 */
using neoXPartner;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace neoXPartner
{
    public class neo7PresetGroupManager
    {
        public List<neo7PresetGroup> presetGroups = new List<neo7PresetGroup>();
        public const int headerSize = 64;

        /// <summary>
        /// True only when at least one group exists.
        /// </summary>
        public bool IsWriteFile()
        {
            return this.presetGroups.Count > 0;
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // This length prefix, written by Write, bounds the sub-buffer from which the header
            // and the groups are then read.
            uint totalSize = read.ReadUint();
            PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(read, (long)totalSize, false);

            {
                PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(data, headerSize, false);

                uint dataVer = header.ReadUint();
                uint dataCount = header.ReadUint();
                uint parentLevel = header.ReadUint();

                header.Dispose();

                // Cleared first so that groups from an earlier Read are replaced; a count of zero
                // leaves the list empty.
                this.presetGroups.Clear();
                for (long i = 0; i < dataCount; i++)
                {
                    neo7PresetGroup pg = new neo7PresetGroup();
                    pg.Read(data, et);
                    this.presetGroups.Add(pg);
                }
            }

            data.Dispose();
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // Created without a size, so it can hold the header and every group before its final
            // length is known.
            PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer();
            {
                PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(headerSize);

                header.WriteUint(1);
                header.WriteUint((uint)this.presetGroups.Count);
                header.WriteUint(GetParentLever());

                data.WritePartnerBuffer(header);
                header.Dispose();
            }

            foreach (var group in this.presetGroups)
            {
                group.Write(data, et);
            }

            // The length goes first because Read needs it to take out the data block before it
            // parses the header.
            write.WriteUint((uint)data.Length);
            write.WritePartnerBuffer(data);
            data.Dispose();
        }

        /// <summary>
        /// Returns the length of the longest owner chain, counting the group itself. For example, A
        /// with no owner in the list, B owned by A and C owned by B give chains of 1, 2 and 3, so 3
        /// is written; an empty list gives 0.
        /// </summary>
        private uint GetParentLever()
        {
            uint parentLever = 0;
            foreach (var group in this.presetGroups)
            {
                var parents = this.GetParents(group);
                parents.Add(group);
                if (parents.Count > parentLever)
                {
                    parentLever = (uint)parents.Count;
                }
            }
            return parentLever;
        }

        /// <summary>
        /// Walks ownerId upward through GetPresetGroup, nearest owner first, and stops when an id
        /// matches no group in the list.
        /// </summary>
        private List<neo7PresetGroup> GetParents(neo7PresetGroup grp)
        {
            List<neo7PresetGroup> parents = new List<neo7PresetGroup>();
            neo7PresetGroup owner = this.GetPresetGroup(grp.ownerId);
            while (owner != null)
            {
                parents.Add(owner);
                owner = this.GetPresetGroup(owner.ownerId);
            }
            return parents;
        }

        /// <summary>
        /// Linear search that returns the first group with the id, or null; when ids repeat, the
        /// later groups with that id are never returned.
        /// </summary>
        public neo7PresetGroup GetPresetGroup(uint id)
        {
            foreach (var grp in this.presetGroups)
            {
                if (grp.id == id) return grp;
            }

            return null;
        }
    }

    public class neo7PresetGroup
    {
        public uint id = 0;
        public string caption = "";
        public uint tax = 0;
        public uint csvId = 0;
        public uint ownerId = 0;
        public Color groupColor = Color.White;

        public const int size = 128;

        public neo7PresetGroup Copy()
        {
            neo7PresetGroup grp = new neo7PresetGroup();
            this.CopyTo(grp);
            return grp;
        }

        public void CopyTo(neo7PresetGroup grp)
        {
            grp.id = this.id;
            grp.caption = this.caption;
            grp.tax = this.tax;
            grp.csvId = this.csvId;
            grp.ownerId = this.ownerId;
            grp.groupColor = this.groupColor;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neo7PresetGroup grp = obj as neo7PresetGroup;
            if (grp == null) return false;
            if (grp.id != this.id) return false;
            if (grp.caption != this.caption) return false;
            if (grp.tax != this.tax) return false;
            if (grp.csvId != this.csvId) return false;
            if (grp.ownerId != this.ownerId) return false;
            // Color equality in System.Drawing also compares whether a colour is a known named
            // colour, so Color.White and a FromArgb value with the same RGB compare unequal here.
            if (grp.groupColor != this.groupColor) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}({1}) - Owner: {2}", caption, id, ownerId);
        }

        /// <summary>
        /// Reads one record sized 128 in the order Write produces: id, caption at width 32, tax,
        /// csvId, ownerId, then the colour bytes.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer grpData = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

            this.id = grpData.ReadUint();
            this.caption = grpData.ReadString(et, 32);
            this.tax = grpData.ReadUint();
            this.csvId = grpData.ReadUint();
            this.ownerId = grpData.ReadUint();
            // The colour is stored as three RGB bytes plus one more byte that is read but not
            // used. FromArgb(r, g, b) gives full opacity, so alpha is lost across a round trip.
            byte r = grpData.ReadByte();
            byte g = grpData.ReadByte();
            byte b = grpData.ReadByte();
            byte iscolor = grpData.ReadByte();
            this.groupColor = Color.FromArgb(r, g, b);

            grpData.Dispose();
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer grpData = PartnerBuffer.MakeAPartnerBuffer(size);

            grpData.WriteUint(this.id);
            grpData.WriteString(this.caption, et, 32);
            grpData.WriteUint(this.tax);
            grpData.WriteUint(this.csvId);
            grpData.WriteUint(this.ownerId);
            grpData.WriteByte(this.groupColor.R);
            grpData.WriteByte(this.groupColor.G);
            grpData.WriteByte(this.groupColor.B);
            // The fourth colour byte is always written as 1; Read reads it and ignores it.
            grpData.WriteByte(1);

            write.WritePartnerBuffer(grpData);
            grpData.Dispose();
        }
    }
}
