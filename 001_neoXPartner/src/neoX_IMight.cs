/*
 * Models a family of typed settings entries that share twelve common fields. Each entry can be
 * serialized to JSON in a fixed property order, compared field by field, cloned, and written to or
 * read back from a PartnerBuffer. Each subclass adds its value fields and overrides Equals, Copy,
 * CopyTo, UndoWrite and UndoRead, calling the base version first so the shared fields are handled
 * before its own. The binary form is nested: every UndoWrite collects its fields in a fresh
 * buffer, then emits an int length prefix followed by that buffer, so the base block sits inside
 * the subclass block. UndoRead must consume fields in exactly the order UndoWrite produced them,
 * so any change to one side has to be mirrored on the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    using Newtonsoft.Json;

    /// <summary>
    /// Base entry holding the fields shared by every option type; on its own it cannot be cloned,
    /// since Copy returns null here and only the subclasses build a copy.
    /// </summary>
    public class neoX_Option : IUndoWrite, IDisposable
    {
        /// <summary>
        /// The Order values fix the JSON property sequence; subclasses continue numbering from 13
        /// so their own fields follow these twelve.
        /// </summary>
        [JsonProperty(Order = 1)]
        public string type { get; set; }

        [JsonProperty(Order = 2)]
        public int groupId { get; set; }

        [JsonProperty(Order = 3)]
        public string title { get; set; }
        
        [JsonProperty(Order = 4)]
        public string menuName { get; set; }

        [JsonProperty(Order = 5)]
        public int ownerGroupId { get; set; }

        [JsonProperty(Order = 6)]
        public string id { get; set; }

        [JsonProperty(Order = 7)]
        public string version { get; set; }

        [JsonProperty(Order = 8)]
        public int systemId { get; set; }

        [JsonProperty(Order = 9)]
        public int departmentNo { get; set; }

        [JsonProperty(Order = 10)]
        public string caption { get; set; }

        [JsonProperty(Order = 11)]
        public bool isHidden { get; set; }

        [JsonProperty(Order = 12)]
        public string reserved { get; set; }

        /// <summary>
        /// Value equality over the twelve shared fields; strings are compared with the string !=
        /// operator, so two nulls count as equal while null and "" do not.
        /// </summary>
        public override bool Equals(object obj)
        {
            // object.Equals here is reference equality, so the same instance returns true at once
            // without checking any field.
            if (base.Equals(obj))
                return true;
            else
            {
                // Any object that is not a neoX_Option, including null, yields false through the
                // failed cast. A subclass instance passes this check, so the base alone cannot
                // tell two different option types apart; the subclass overrides add that check
                // with their own cast.
                var o = obj as neoX_Option;
                if (o == null)
                    return false;
                else if (this.type != o.type)
                    return false;
                else if (this.groupId != o.groupId)
                    return false;
                else if (this.title != o.title)
                    return false;
                else if (this.menuName != o.menuName)
                    return false;
                else if (this.ownerGroupId != o.ownerGroupId)
                    return false;
                else if (this.id != o.id)
                    return false;
                else if (this.version != o.version)
                    return false;
                else if (this.systemId != o.systemId)
                    return false;
                else if (this.departmentNo != o.departmentNo)
                    return false;
                else if (this.caption != o.caption)
                    return false;
                else if (this.isHidden != o.isHidden)
                    return false;
                else if (this.reserved != o.reserved)
                    return false;
                else
                    return true;

            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Builds a one-line label; for id "A1", title "Size", caption "Width" and type "number" it
        /// gives "A1 - Size - Width (number)". A null field appears as empty text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1} - {2} ({3})",
                this.id, this.title, this.caption, this.type);
        }

        /// <summary>
        /// Subclasses override this to create an instance of their own type and fill it through
        /// CopyTo; the base itself returns null.
        /// </summary>
        public virtual neoX_Option Copy()
        {
            return null;
        }

        /// <summary>
        /// Copies all twelve shared fields onto op, which must not be null. Each subclass CopyTo
        /// overload calls this first and then copies its own fields.
        /// </summary>
        public void CopyTo(neoX_Option op)
        {
            op.type = this.type;
            op.groupId = this.groupId;
            op.title = this.title;
            op.ownerGroupId = this.ownerGroupId;
            op.id = this.id;
            op.caption = this.caption;
            op.isHidden = this.isHidden;
            op.reserved = this.reserved;
            op.systemId = this.systemId;
            op.departmentNo = this.departmentNo;
            op.version = this.version;
            op.menuName = this.menuName;
        }

        /// <summary>
        /// Writes the shared fields into a temporary buffer in a fixed order (type, groupId, title,
        /// menuName, ownerGroupId, id, version, systemId, departmentNo, caption, isHidden,
        /// reserved), then appends the byte length and the contents to write. When a subclass calls
        /// this, write is the subclass's own temporary buffer, so the base block ends up nested
        /// inside it.
        /// </summary>
        public virtual void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            // A separate buffer is needed because the length prefix can only be known after every
            // field has been written.
            var pb = PartnerBuffer.MakeAPartnerBuffer();
            pb.WriteString(this.type, et);
            pb.WriteInt(this.groupId);
            pb.WriteString(this.title, et);
            pb.WriteString(this.menuName, et);
            pb.WriteInt(this.ownerGroupId);
            pb.WriteString(this.id, et);
            pb.WriteString(this.version, et);
            pb.WriteInt(this.systemId);
            pb.WriteInt(this.departmentNo);
            pb.WriteString(this.caption, et);
            pb.WriteBool(this.isHidden);
            pb.WriteString(this.reserved, et);
            // The length prefix lets UndoRead set apart exactly this block before parsing it; the
            // cast assumes the block fits in an int.
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            // The temporary buffer is released only after its contents have been copied into
            // write.
            pb.Dispose();
        }

        /// <summary>
        /// Mirror of UndoWrite: reads the int length, builds a sub-buffer from read using that
        /// length, and reads the twelve fields back in the same order they were written.
        /// </summary>
        public virtual void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            // This must be the length the writer recorded; a wrong prefix shifts every later field
            // of the entry.
            var size = read.ReadInt();
            var pb = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            this.type = pb.ReadString(et);
            this.groupId = pb.ReadInt();
            this.title = pb.ReadString(et);
            this.menuName = pb.ReadString(et);
            this.ownerGroupId = pb.ReadInt();
            this.id = pb.ReadString(et);
            this.version = pb.ReadString(et);
            this.systemId = pb.ReadInt();
            this.departmentNo = pb.ReadInt();
            this.caption = pb.ReadString(et);
            this.isHidden = pb.ReadBool();
            this.reserved = pb.ReadString(et);
            pb.Dispose();
        }

        /// <summary>
        /// Nothing is held that needs releasing; the empty Dispose satisfies IDisposable so options
        /// can appear in using blocks.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Option holding a bool value, an optional three-state emphasis, and a list of choices that
    /// each pair a text with a bool.
    /// </summary>
    public class neoX_BoolOption : neoX_Option
    {
        [JsonProperty(Order = 13)]
        public bool value { get; set; } = false;

        /// <summary>
        /// Backing field for emphasis, hidden from debugger variable windows so only the property
        /// shows there.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool? ts = null;
        /// <summary>
        /// Order 15 puts emphasis after choiceList (Order 14) in the JSON output, although it is
        /// declared first here.
        /// </summary>
        [JsonProperty(Order = 15)]
        public bool? emphasis
        {
            get
            {
                return this.ts;
            }
            set
            {
                this.ts = value;
            }
        }

        /// <summary>
        /// Starts empty; InitChoiceList or UndoRead fill it.
        /// </summary>
        [JsonProperty(Order = 14)]
        public List<ChoiceListItem> choiceList { get; set; } = new List<ChoiceListItem>();

        /// <summary>
        /// One choice: first is its text, which ToString returns, and second is its bool.
        /// </summary>
        public class ChoiceListItem
        {
            public string first { get; set; }
            public bool second { get; set; }

            public override string ToString()
            {
                return this.first;
            }
        }

        /// <summary>
        /// Appends two fixed entries, the first paired with true and the second with false. It does
        /// not clear the list, so calling it twice leaves four entries.
        /// </summary>
        public void InitChoiceList()
        {
            var ch = new ChoiceListItem();
            ch.first = "する";
            ch.second = true;
            this.choiceList.Add(ch);
            ch = new ChoiceListItem();
            ch.first = "しない";
            ch.second = false;
            this.choiceList.Add(ch);
        }

        /// <summary>
        /// Equal only when the shared fields match and value, emphasis and the choice lists match;
        /// the choice lists are compared by text, not by position.
        /// </summary>
        public override bool Equals(object obj)
        {
            // neoX_Option.Equals checks the shared fields and also returns true for the same
            // instance; the fields of this subclass are still compared afterwards.
            if (!base.Equals(obj))
                return false;
            else
            {
                // The cast fails when obj is an option of another subclass whose shared fields
                // happen to be identical, so such pairs are unequal.
                var o = obj as neoX_BoolOption;
                if (o == null)
                    return false;
                else if (o.value != this.value)
                    return false;
                else if (o.emphasis != this.emphasis)
                    return false;
                else if (o.choiceList.Count != this.choiceList.Count)
                    return false;
                else
                {
                    // For each entry here, the first entry in o with the same text must carry the
                    // same bool. Order is ignored: [("a",true),("b",false)] equals
                    // [("b",false),("a",true)], but not [("a",true),("b",true)].
                    foreach (var ch in this.choiceList)
                    {
                        bool mc = false;
                        foreach (var och in o.choiceList)
                        {
                            if (och.first == ch.first)
                            {
                                mc = true;
                                if (och.second != ch.second)
                                    return false;
                                else
                                    break;
                            }
                        }
                        // No entry in o has this text, so the lists differ.
                        if (!mc)
                            return false;
                    }
                    return true;
                }
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// o is typed as neoX_BoolOption, so the CopyTo(neoX_BoolOption) overload runs and copies
        /// the bool-specific fields as well as the shared ones.
        /// </summary>
        public override neoX_Option Copy()
        {
            var o = new neoX_BoolOption();
            this.CopyTo(o);
            return o;
        }

        public void CopyTo(neoX_BoolOption op)
        {
            base.CopyTo(op);
            op.value = this.value;
            op.emphasis = this.emphasis;
            // The new list holds the same ChoiceListItem objects, so editing an item's first or
            // second through the copy also changes the original; adding or removing entries does
            // not.
            op.choiceList = new List<ChoiceListItem>(this.choiceList);
        }

        /// <summary>
        /// Layout written to write: an int outer length, then inside it the base block (its own
        /// length and fields), value, the emphasis code, the choice count, and each choice as text
        /// then bool.
        /// </summary>
        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            var pb = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(pb, et);
            pb.WriteBool(this.value);
            // emphasis is encoded as an int: null as 0, true as 1, false as -1; exactly one of the
            // three checks matches any bool? value.
            if (this.emphasis == null)
            {
                pb.WriteInt(0);
            }
            if (this.emphasis == true)
            {
                pb.WriteInt(1);
            }
            if (this.emphasis == false)
            {
                pb.WriteInt(-1);
            }
            pb.WriteInt(this.choiceList.Count);
            foreach (var ch in this.choiceList)
            {
                pb.WriteString(ch.first, et);
                pb.WriteBool(ch.second);
            }
            // The outer length counts the nested base block as well as the bool-specific fields.
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        /// <summary>
        /// Reverses UndoWrite: the base fields via base.UndoRead on the sub-buffer, then value, the
        /// emphasis code and the choices.
        /// </summary>
        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            var size = read.ReadInt();
            var pb = PartnerBuffer.MakeAPartnerBuffer(read, (long)size, false);
            // The base block comes first inside the sub-buffer, exactly where base.UndoWrite
            // placed it.
            base.UndoRead(pb, et);
            this.value = pb.ReadBool();
            var v2 = pb.ReadInt();
            // Maps -1, 0 and 1 back to false, null and true; any other code matches no case and
            // leaves emphasis as it was before the call.
            switch(v2)
            {
                case -1:
                    this.emphasis = false;
                    break;
                case 0:
                    this.emphasis = null;
                    break;
                case 1:
                    this.emphasis = true;
                    break;
            }
            var numChoices = pb.ReadInt();
            // Cleared before reading, so existing entries such as those from InitChoiceList are
            // replaced, not appended to. A count of zero or less leaves the list empty.
            this.choiceList.Clear();
            for (var i = 0; i < numChoices; i++)
            {
                var tu = new ChoiceListItem();
                tu.first = pb.ReadString(et);
                tu.second = pb.ReadBool();
                this.choiceList.Add(tu);
            }
            pb.Dispose();
        }
    }

    /// <summary>
    /// Option holding a string value together with isPassword, length and keyType settings.
    /// </summary>
    public class neoX_StringOption : neoX_Option
    {
        /// <summary>
        /// Named values for keyType; the property default of 0 equals keyType_Ascii.
        /// </summary>
        public const int keyType_Ascii = 0;
        public const int keyType_number = 1;
        public const int keyType_Kanji_Ascii = 2;
        public const int keyType_Kanji_Kanji = 3;

        [JsonProperty(Order = 13)]
        public string value { get; set; } = "";

        [JsonProperty(Order = 14)]
        public bool isPassword { get; set; } = false;

        [JsonProperty(Order = 15)]
        public int length { get; set; } = 0;

        [JsonProperty(Order = 16)]
        public int keyType { get; set; } = 0;

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;
            else
            {
                var o = obj as neoX_StringOption;
                if (o == null)
                    return false;
                else if (o.value != this.value)
                    return false;
                else if (o.isPassword != this.isPassword)
                    return false;
                else if (o.length != this.length)
                    return false;
                else if (o.keyType != this.keyType)
                    return false;
                else
                    return true;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override neoX_Option Copy()
        {
            var o = new neoX_StringOption();
            this.CopyTo(o);
            return o;
        }

        public void CopyTo(neoX_StringOption op)
        {
            base.CopyTo(op);
            op.value = this.value;
            op.isPassword = this.isPassword;
            op.keyType = this.keyType;
            op.length = this.length;
        }

        /// <summary>
        /// Layout: outer length, nested base block, then value, isPassword, length and keyType;
        /// UndoRead reads the same four fields in this order.
        /// </summary>
        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            var pb = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(pb, et);
            pb.WriteString(this.value, et);
            pb.WriteBool(this.isPassword);
            pb.WriteInt(this.length);
            pb.WriteInt(this.keyType);
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        /// <summary>
        /// base.UndoRead must run first because the base block precedes the string-specific fields
        /// inside the sub-buffer.
        /// </summary>
        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            var size = read.ReadInt();
            var pb = PartnerBuffer.MakeAPartnerBuffer(read, (long)size, false);
            base.UndoRead(pb, et);
            this.value = pb.ReadString(et);
            this.isPassword = pb.ReadBool();
            this.length = pb.ReadInt();
            this.keyType = pb.ReadInt();
            pb.Dispose();
        }
    }

    /// <summary>
    /// Option whose only addition to the shared fields is a single string value.
    /// </summary>
    public class neoX_IpOption : neoX_Option
    {
        [JsonProperty(Order = 13)]
        public string value { get; set; } = "";

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;
            else
            {
                var o = obj as neoX_IpOption;
                if (o == null)
                    return false;
                else if (o.value != this.value)
                    return false;
                else
                    return true;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override neoX_Option Copy()
        {
            var o = new neoX_IpOption();
            this.CopyTo(o);
            return o;
        }

        public void CopyTo(neoX_IpOption op)
        {
            base.CopyTo(op);
            op.value = this.value;
        }

        /// <summary>
        /// Appends value after the nested base block, under one outer length prefix.
        /// </summary>
        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            var pb = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(pb, et);
            pb.WriteString(this.value, et);
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            var size = read.ReadInt();
            var pb = PartnerBuffer.MakeAPartnerBuffer(read, (long)size, false);
            base.UndoRead(pb, et);
            this.value = pb.ReadString(et);
            pb.Dispose();
        }
    }

    /// <summary>
    /// Option with an int value, length, min and max, a password flag, startUnit and endUnit
    /// strings, and two bool flags; nothing here checks value against min and max.
    /// </summary>
    public class neoX_NumberOption : neoX_Option
    {
        [JsonProperty(Order = 13)]
        public int value { get; set; }

        [JsonProperty(Order = 14)]
        public int length { get; set; }

        [JsonProperty(Order = 15)]
        public int min { get; set; }

        [JsonProperty(Order = 16)]
        public int max { get; set; }

        [JsonProperty(Order = 17)]
        public bool isPassword { get; set; } = false;

        [JsonProperty(Order = 18)]
        public string startUnit { get; set; } = "";

        [JsonProperty(Order = 19)]
        public string endUnit { get; set; } = "";

        [JsonProperty(Order = 20)]
        public bool isMinus { get; set; } = false;

        [JsonProperty(Order = 21)]
        public bool viewRange { get; set; } = false;

        /// <summary>
        /// Compares the nine number-specific fields after the shared ones; the checks run in a
        /// different order from the serialized one, which does not affect the result.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;
            else
            {
                var o = obj as neoX_NumberOption;
                if (o == null)
                    return false;
                else if (o.value != this.value)
                    return false;
                else if (o.length != this.length)
                    return false;
                else if (o.min != this.min)
                    return false;
                else if (o.max != this.max)
                    return false;
                else if (o.isPassword != this.isPassword)
                    return false;
                else if (o.startUnit != this.startUnit)
                    return false;
                else if (o.endUnit != this.endUnit)
                    return false;
                else if (o.viewRange != this.viewRange)
                    return false;
                else if (o.isMinus != this.isMinus)
                    return false;
                else
                    return true;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override neoX_Option Copy()
        {
            var o = new neoX_NumberOption();
            this.CopyTo(o);
            return o;
        }

        public void CopyTo(neoX_NumberOption op)
        {
            base.CopyTo(op);
            op.value = this.value;
            op.length = this.length;
            op.min = this.min;
            op.max = this.max;
            op.isPassword = this.isPassword;
            op.startUnit = this.startUnit;
            op.endUnit = this.endUnit;
            op.viewRange = this.viewRange;
            op.isMinus = this.isMinus;
        }

        /// <summary>
        /// Serialized order is value, length, min, max, isPassword, startUnit, endUnit, isMinus,
        /// viewRange; the reader relies on isMinus coming before viewRange, unlike their order in
        /// Equals and CopyTo.
        /// </summary>
        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            var pb = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(pb, et);
            pb.WriteInt(this.value);
            pb.WriteInt(this.length);
            pb.WriteInt(this.min);
            pb.WriteInt(this.max);
            pb.WriteBool(this.isPassword);
            pb.WriteString(this.startUnit, et);
            pb.WriteString(this.endUnit, et);
            pb.WriteBool(this.isMinus);
            pb.WriteBool(this.viewRange);
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            var size = read.ReadInt();
            var pb = PartnerBuffer.MakeAPartnerBuffer(read, (long)size, false);
            base.UndoRead(pb, et);
            this.value = pb.ReadInt();
            this.length = pb.ReadInt();
            this.min = pb.ReadInt();
            this.max = pb.ReadInt();
            this.isPassword = pb.ReadBool();
            this.startUnit = pb.ReadString(et);
            this.endUnit = pb.ReadString(et);
            this.isMinus = pb.ReadBool();
            this.viewRange = pb.ReadBool();
            pb.Dispose();
        }
    }

    /// <summary>
    /// Like neoX_NumberOption, but value, min and max are doubles, there is a digitLength setting
    /// and there is no password flag.
    /// </summary>
    public class neoX_DecimalOption : neoX_Option
    {
        [JsonProperty(Order = 13)]
        public double value { get; set; }

        [JsonProperty(Order = 14)]
        public int length { get; set; }

        [JsonProperty(Order = 15)]
        public double min { get; set; }

        [JsonProperty(Order = 16)]
        public double max { get; set; }

        [JsonProperty(Order = 17)]
        public string startUnit { get; set; } = "";

        [JsonProperty(Order = 18)]
        public string endUnit { get; set; } = "";

        [JsonProperty(Order = 19)]
        public bool isMinus { get; set; } = false;

        [JsonProperty(Order = 20)]
        public bool viewRange { get; set; } = false;

        /// <summary>
        /// Defaults to 1; it is carried through Equals, CopyTo and serialization but used in no
        /// calculation here.
        /// </summary>
        [JsonProperty(Order = 21)]
        public int digitLength { get; set; } = 1;

        /// <summary>
        /// Doubles are compared with !=, so a NaN in value, min or max makes this return false even
        /// when obj is the same instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;
            else
            {
                var o = obj as neoX_DecimalOption;
                if (o == null)
                    return false;
                else if (o.value != this.value)
                    return false;
                else if (o.length != this.length)
                    return false;
                else if (o.min != this.min)
                    return false;
                else if (o.max != this.max)
                    return false;
                else if (o.digitLength != this.digitLength)
                    return false;
                else if (o.startUnit != this.startUnit)
                    return false;
                else if (o.endUnit != this.endUnit)
                    return false;
                else if (o.viewRange != this.viewRange)
                    return false;
                else if (o.isMinus != this.isMinus)
                    return false;
                else
                    return true;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override neoX_Option Copy()
        {
            var o = new neoX_DecimalOption();
            this.CopyTo(o);
            return o;
        }

        public void CopyTo(neoX_DecimalOption op)
        {
            base.CopyTo(op);
            op.value = this.value;
            op.length = this.length;
            op.min = this.min;
            op.max = this.max;
            op.digitLength = this.digitLength;
            op.startUnit = this.startUnit;
            op.endUnit = this.endUnit;
            op.viewRange = this.viewRange;
            op.isMinus = this.isMinus;
        }

        /// <summary>
        /// Doubles go through WriteDouble and ints through WriteInt, so the reader must use the
        /// matching read call at each position; digitLength sits between max and startUnit.
        /// </summary>
        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            var pb = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(pb, et);
            pb.WriteDouble(this.value);
            pb.WriteInt(this.length);
            pb.WriteDouble(this.min);
            pb.WriteDouble(this.max);
            pb.WriteInt(this.digitLength);
            pb.WriteString(this.startUnit, et);
            pb.WriteString(this.endUnit, et);
            pb.WriteBool(this.isMinus);
            pb.WriteBool(this.viewRange);
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            var size = read.ReadInt();
            var pb = PartnerBuffer.MakeAPartnerBuffer(read, (long)size, false);
            base.UndoRead(pb, et);
            this.value = pb.ReadDouble();
            this.length = pb.ReadInt();
            this.min = pb.ReadDouble();
            this.max = pb.ReadDouble();
            this.digitLength = pb.ReadInt();
            this.startUnit = pb.ReadString(et);
            this.endUnit = pb.ReadString(et);
            this.isMinus = pb.ReadBool();
            this.viewRange = pb.ReadBool();
            pb.Dispose();
        }
    }

    /// <summary>
    /// Option whose int value comes with a list of choices pairing a text with an int, and an
    /// optional int emphasis.
    /// </summary>
    public class neoX_ChoiceOption : neoX_Option
    {
        [JsonProperty(Order = 13)]
        public int value { get; set; }

        /// <summary>
        /// Backing field for emphasis, hidden from debugger variable windows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? tu = null;
        [JsonProperty(Order = 15)]
        public int? emphasis
        {
            get
            {
                return this.tu;
            }
            set
            {
                this.tu = value;
            }
        }

        /// <summary>
        /// Order 14 places choiceList before emphasis (Order 15) in the JSON output.
        /// </summary>
        [JsonProperty(Order = 14)]
        public List<ChoiceListItem> choiceList { get; set; } = new List<ChoiceListItem>();

        public class ChoiceListItem
        {
            public string first { get; set; } = "";
            public int second { get; set; } = 0;

            public override string ToString()
            {
                return this.first;
            }
        }

        /// <summary>
        /// Same structure as neoX_BoolOption.Equals, but the choices carry ints; value, emphasis
        /// and the choice lists must all match, with choices matched by text regardless of
        /// position.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;
            else
            {
                var o = obj as neoX_ChoiceOption;
                if (o == null)
                    return false;
                else if (o.value != this.value)
                    return false;
                else if (o.emphasis != this.emphasis)
                    return false;
                else if (o.choiceList.Count != this.choiceList.Count)
                    return false;
                else
                {
                    // For each entry, finds the first entry in o with the same text and requires
                    // the same int; for example [("x",1),("y",2)] equals [("y",2),("x",1)] but not
                    // [("x",1),("y",3)].
                    foreach (var ch in this.choiceList)
                    {
                        bool mc = false;
                        foreach (var och in o.choiceList)
                        {
                            if (och.first == ch.first)
                            {
                                mc = true;
                                if (och.second != ch.second)
                                    return false;
                                else
                                    break;
                            }
                        }
                        if (!mc)
                            return false;
                    }
                    return true;
                }
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override neoX_Option Copy()
        {
            var o = new neoX_ChoiceOption();
            this.CopyTo(o);
            return o;
        }

        public void CopyTo(neoX_ChoiceOption op)
        {
            base.CopyTo(op);
            op.value = this.value;
            op.emphasis = this.emphasis;
            // Shallow copy: the new list shares its ChoiceListItem instances with the original.
            op.choiceList = new List<ChoiceListItem>(this.choiceList);
        }

        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            var pb = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(pb, et);
            pb.WriteInt(this.value);
            // emphasis is written as two ints, a presence flag then a value: null gives 0,0 and 5
            // gives 1,5. Both ints are always written so the reader can consume a fixed pair.
            if (this.emphasis == null)
            {
                pb.WriteInt(0);
                pb.WriteInt(0);
            }
            else
            {
                pb.WriteInt(1);
                pb.WriteInt((int)this.emphasis);
            }
            pb.WriteInt(this.choiceList.Count);
            foreach (var ch in this.choiceList)
            {
                pb.WriteString(ch.first, et);
                pb.WriteInt(ch.second);
            }
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            var size = read.ReadInt();
            var pb = PartnerBuffer.MakeAPartnerBuffer(read, (long)size, false);
            base.UndoRead(pb, et);
            this.value = pb.ReadInt();
            // Both ints are read in every case to stay aligned with the writer; the second is used
            // only when the flag is non-zero, so flag 1 with value 0 gives emphasis 0, not null.
            var v2 = pb.ReadInt();
            var emp = pb.ReadInt();
            if (v2 == 0)
            {
                this.emphasis = null;
            }
            else
            {
                this.emphasis = emp;
            }
            var numChoices = pb.ReadInt();
            // Cleared first so the read replaces the existing choices rather than extending them.
            this.choiceList.Clear();
            for (var i = 0; i < numChoices; i++)
            {
                var tu = new ChoiceListItem();
                tu.first = pb.ReadString(et);
                tu.second = pb.ReadInt();
                this.choiceList.Add(tu);
            }
            pb.Dispose();
        }
    }

    /// <summary>
    /// Option whose only added field is an int value.
    /// </summary>
    public class neoX_MenuOption : neoX_Option
    {
        [JsonProperty(Order = 13)]
        public int value { get; set; }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;
            else
            {
                var o = obj as neoX_MenuOption;
                if (o == null)
                    return false;
                else if (o.value != this.value)
                    return false;
                else
                    return true;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override neoX_Option Copy()
        {
            var o = new neoX_MenuOption();
            this.CopyTo(o);
            return o;
        }

        public void CopyTo(neoX_MenuOption op)
        {
            base.CopyTo(op);
            op.value = this.value;
        }

        /// <summary>
        /// Layout: outer length, nested base block, then value as an int.
        /// </summary>
        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            var pb = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(pb, et);
            pb.WriteInt(this.value);
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            var size = read.ReadInt();
            var pb = PartnerBuffer.MakeAPartnerBuffer(read, (long)size, false);
            base.UndoRead(pb, et);
            this.value = pb.ReadInt();
            pb.Dispose();
        }
    }

    /// <summary>
    /// Option that adds no fields; every member defers to neoX_Option except Copy, which creates a
    /// neoX_GroupOption.
    /// </summary>
    public class neoX_GroupOption : neoX_Option
    {
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override neoX_Option Copy()
        {
            var o = new neoX_GroupOption();
            this.CopyTo(o);
            return o;
        }

        public void CopyTo(neoX_GroupOption op)
        {
            base.CopyTo(op);
        }

        /// <summary>
        /// Even with no fields of its own, the base block is wrapped in a second length prefix, so
        /// the stream holds outer length, inner length, then the shared fields; UndoRead expects
        /// the same double prefix.
        /// </summary>
        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            var pb = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(pb, et);
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            var size = read.ReadInt();
            var pb = PartnerBuffer.MakeAPartnerBuffer(read, (long)size, false);
            base.UndoRead(pb, et);
            pb.Dispose();
        }
    }

    /// <summary>
    /// Option whose value is held as a string and compared with string !=.
    /// </summary>
    public class neoX_NumberDotOption : neoX_Option
    {
        [JsonProperty(Order = 13)]
        public string value { get; set; } = "";

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;
            else
            {
                var o = obj as neoX_NumberDotOption;
                if (o == null)
                    return false;
                else if (o.value != this.value)
                    return false;
                else
                    return true;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override neoX_Option Copy()
        {
            var o = new neoX_NumberDotOption();
            this.CopyTo(o);
            return o;
        }

        public void CopyTo(neoX_NumberDotOption op)
        {
            base.CopyTo(op);
            op.value = this.value;
        }

        /// <summary>
        /// Appends value after the nested base block; UndoRead reads it back as a string right
        /// after base.UndoRead.
        /// </summary>
        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            var pb = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(pb, et);
            pb.WriteString(this.value, et);
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            var size = read.ReadInt();
            var pb = PartnerBuffer.MakeAPartnerBuffer(read, (long)size, false);
            base.UndoRead(pb, et);
            this.value = pb.ReadString(et);
            pb.Dispose();
        }
    }
}
