/*
 * Six neoXMenuExtData subtypes each carry a few menu-extension values: a preset number range, a
 * layout id, a customer id, a custom layout type, a group id, or a set id with a print type. All
 * six follow one contract: value equality, Copy/CopyTo, and Read/Write against a PartnerBuffer.
 * Copy builds a fresh instance of the same subtype and fills it through CopyTo. Write packs the
 * fields into a 96-sized sub-buffer and appends it to the caller's buffer. Read takes a block of
 * that same size from the input and reads the fields back in the same order, so the two methods
 * must change together.
 */
namespace neoXPartner;

/// <summary>
/// Holds a preset number range plus a fixed preset number; ToString labels presetNo as "Fix".
/// </summary>
public class neoXMenuExtData_PresetNo : neoXMenuExtData
{
    public int presetNoMin;
    public int presetNoMax;
    public int presetNo;
    public short printPage = 0;// 頁数描画PLUはヒストにプリントされない頁数、0はすべての頁数有効
    public override bool Equals(object? obj)
    {
        // If the base comparison already reports a match, the field checks are skipped. Otherwise
        // obj must be this same subtype ("as" yields null for any other type and for null), and
        // all four fields must agree.
        if (base.Equals(obj)) return true;
        neoXMenuExtData_PresetNo p = obj as neoXMenuExtData_PresetNo;
        if (p == null) return false;
        if (p.presetNo != presetNo) return false;
        if (p.presetNoMax != presetNoMax) return false;
        if (p.presetNoMin != presetNoMin) return false;
        if (p.printPage != printPage) return false;
        return true;
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    public override string ToString()
    {
        return $"Min: {presetNoMin} - Max: {presetNoMax} - Fix: {presetNo}";
    }
    /// <summary>
    /// Creates a new instance of the same subtype, so the type check in CopyTo passes and every
    /// field is copied.
    /// </summary>
    public override neoXMenuExtData Copy()
    {
        neoXMenuExtData_PresetNo to = new neoXMenuExtData_PresetNo();
        CopyTo(to);
        return to;
    }
    public override void CopyTo(neoXMenuExtData data)
    {
        neoXMenuExtData_PresetNo? to = data as neoXMenuExtData_PresetNo;
        // A null target or a target of another subtype is left untouched, and no error is raised.
        if (to == null) return;
        to.presetNoMin = presetNoMin;
        to.presetNoMax = presetNoMax;
        to.presetNo = presetNo;
        to.printPage = printPage;
    }
    public override void Read(PartnerBuffer read, EncodeTransfer et)
    {
        // Reads the fields from a 96-sized block taken from the input, in the order Write stores
        // them: min, max, fixed number, then print page as a short.
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, 96, false);
        presetNoMin = buf.ReadInt();
        presetNoMax = buf.ReadInt();
        presetNo = buf.ReadInt();
        printPage = buf.ReadShort();
        buf.Dispose();
    }
    public override void Write(PartnerBuffer write, EncodeTransfer et)
    {
        // The sub-buffer uses the same size, 96, that Read takes back out. It is appended to the
        // caller's buffer only after all fields are in it, and disposed after that.
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(96);
        buf.WriteInt(presetNoMin);
        buf.WriteInt(presetNoMax);
        buf.WriteInt(presetNo);
        // printPage goes out as a short to match the ReadShort in Read; changing either side alone
        // would misread it.
        buf.WriteShort(printPage);
        write.WritePartnerBuffer(buf);
        buf.Dispose();
    }
}

public class neoXMenuExtData_InputPrint : neoXMenuExtData
{
    public int layoutId = 0;
    public override bool Equals(object? obj)
    {
        if (base.Equals(obj)) return true;
        neoXMenuExtData_InputPrint p = obj as neoXMenuExtData_InputPrint;
        if (p == null) return false;
        if (p.layoutId != layoutId) return false;
        return true;
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    public override string ToString()
    {
        return layoutId.ToString();
    }
    public override neoXMenuExtData Copy()
    {
        neoXMenuExtData_InputPrint to = new neoXMenuExtData_InputPrint();
        CopyTo(to);
        return to;
    }
    public override void CopyTo(neoXMenuExtData data)
    {
        neoXMenuExtData_InputPrint? to = data as neoXMenuExtData_InputPrint;
        if (to == null) return;
        to.layoutId = layoutId;
    }
    public override void Read(PartnerBuffer read, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, 96, false);
        layoutId = buf.ReadInt();
        buf.Dispose();
    }
    public override void Write(PartnerBuffer write, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(96);
        buf.WriteInt(layoutId);
        write.WritePartnerBuffer(buf);
        buf.Dispose();
    }
}

public class neoXMenuExtData_CustID : neoXMenuExtData
{
    /// <summary>
    /// A new instance starts with customer id 1, while the id fields of the other subtypes here
    /// default to 0.
    /// </summary>
    public int custId = 1;
    public override bool Equals(object? obj)
    {
        if (base.Equals(obj)) return true;
        neoXMenuExtData_CustID p = obj as neoXMenuExtData_CustID;
        if (p == null) return false;
        if (p.custId != custId) return false;
        return true;
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    public override string ToString()
    {
        return custId.ToString();
    }
    public override neoXMenuExtData Copy()
    {
        neoXMenuExtData_CustID to = new neoXMenuExtData_CustID();
        CopyTo(to);
        return to;
    }
    public override void CopyTo(neoXMenuExtData data)
    {
        neoXMenuExtData_CustID? to = data as neoXMenuExtData_CustID;
        if (to == null) return;
        to.custId = custId;
    }
    public override void Read(PartnerBuffer read, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, 96, false);
        custId = buf.ReadInt();
        buf.Dispose();
    }
    public override void Write(PartnerBuffer write, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(96);
        buf.WriteInt(custId);
        write.WritePartnerBuffer(buf);
        buf.Dispose();
    }
}

public class neoXMenuExtData_CustLayout : neoXMenuExtData
{
    /// <summary>
    /// Defaults to LayoutType.Custum1 for a new instance; CopyTo overwrites it when copying.
    /// </summary>
    public LayoutType custType = LayoutType.Custum1;
    public override bool Equals(object? obj)
    {
        if (base.Equals(obj)) return true;
        neoXMenuExtData_CustLayout p = obj as neoXMenuExtData_CustLayout;
        if (p == null) return false;
        if (p.custType != custType) return false;
        return true;
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    public override string ToString()
    {
        return custType.ToString();
    }
    public override neoXMenuExtData Copy()
    {
        neoXMenuExtData_CustLayout to = new neoXMenuExtData_CustLayout();
        CopyTo(to);
        return to;
    }
    public override void CopyTo(neoXMenuExtData data)
    {
        neoXMenuExtData_CustLayout? to = data as neoXMenuExtData_CustLayout;
        if (to == null) return;
        to.custType = custType;
    }
    public override void Read(PartnerBuffer read, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, 96, false);
        // The enum travels as an int. The cast accepts any stored value, including one that
        // matches no named LayoutType member, and Write sends such a value back out unchanged.
        custType = (LayoutType)buf.ReadInt();
        buf.Dispose();
    }
    public override void Write(PartnerBuffer write, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(96);
        buf.WriteInt((int)custType);
        write.WritePartnerBuffer(buf);
        buf.Dispose();
    }
}

public class neoXMenuExtData_Group : neoXMenuExtData
{
    public int groupId = 0;
    public override bool Equals(object? obj)
    {
        if (base.Equals(obj)) return true;
        neoXMenuExtData_Group p = obj as neoXMenuExtData_Group;
        if (p == null) return false;
        if (p.groupId != groupId) return false;
        return true;
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    public override string ToString()
    {
        return groupId.ToString();
    }
    public override neoXMenuExtData Copy()
    {
        neoXMenuExtData_Group to = new neoXMenuExtData_Group();
        CopyTo(to);
        return to;
    }
    public override void CopyTo(neoXMenuExtData data)
    {
        neoXMenuExtData_Group? to = data as neoXMenuExtData_Group;
        if (to == null) return;
        to.groupId = groupId;
    }

    public override void Read(PartnerBuffer read, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, 96, false);
        groupId = buf.ReadInt();
        buf.Dispose();
    }
    public override void Write(PartnerBuffer write, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(96);
        buf.WriteInt(groupId);
        write.WritePartnerBuffer(buf);
        buf.Dispose();
    }
}

/// <summary>
/// neoXではデュクトの概念がなくなったが、後方互換性のために残しておく
/// </summary>
public class neoXMenuExtData_Set : neoXMenuExtData
{
    public int setId = 0;
    /// <summary>
    /// printType holds one of these two byte codes; 0 (printType_Set) is the default for a new
    /// instance.
    /// </summary>
    public const byte printType_Set = 0;
    public const byte printType_Duct = 1;
    public byte printType = printType_Set;
    public override bool Equals(object? obj)
    {
        if (base.Equals(obj)) return true;
        neoXMenuExtData_Set p = obj as neoXMenuExtData_Set;
        if (p == null) return false;
        if (p.setId != setId) return false;
        // Two sets are equal only when both setId and printType match.
        if (p.printType != printType) return false;
        return true;
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    /// <summary>
    /// Only setId is shown; printType does not appear in the text.
    /// </summary>
    public override string ToString()
    {
        return setId.ToString();
    }
    public override neoXMenuExtData Copy()
    {
        neoXMenuExtData_Set to = new neoXMenuExtData_Set();
        CopyTo(to);
        return to;
    }
    public override void CopyTo(neoXMenuExtData data)
    {
        neoXMenuExtData_Set? to = data as neoXMenuExtData_Set;
        if (to == null) return;
        to.setId = setId;
        to.printType = printType;
    }
    public override void Read(PartnerBuffer read, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, 96, false);
        setId = buf.ReadInt();
        // printType is a single byte read right after setId, the same order Write uses.
        printType = buf.ReadByte();
        buf.Dispose();
    }
    public override void Write(PartnerBuffer write, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(96);
        buf.WriteInt(setId);
        buf.WriteByte(printType);
        write.WritePartnerBuffer(buf);
        buf.Dispose();
    }
}
