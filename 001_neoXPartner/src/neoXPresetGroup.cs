using System.Collections.Generic;
using System.Drawing;

namespace neoXPartner;

public class neoXPresetGroupManager
{
    public const int headerSize = 64;
    public List<neoXPresetGroup> groups = new List<neoXPresetGroup>();
    public bool IsWriteFile()
    {
        return groups.Count > 0;
    }
    /// <summary>
    /// SQLから読み込む
    /// </summary>
    /// <param name="read">入力バッファ</param>
    public void Read(PartnerBuffer read, EncodeTransfer et)
    {
        int size = read.ReadInt();
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size);
        PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(buf, headerSize);
        head.ReadInt();//version
        int cnt = head.ReadInt();//group data count
        head.Dispose();
        groups.Clear();
        for (int i = 0; i < cnt; i++)
        {
            neoXPresetGroup data = new neoXPresetGroup();
            data.Read(buf, et);
            groups.Add(data);
        }
        buf.Dispose();
    }
    /// <summary>
    /// SQLに保存
    /// </summary>
    /// <param name="write">出力バッファ</param>
    public void Write(PartnerBuffer write, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
        PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headerSize);
        head.WriteInt(1);
        head.WriteInt(groups.Count);
        head.WriteByte((byte)GetParentLever());
        buf.WritePartnerBuffer(head);
        head.Dispose();
        foreach (neoXPresetGroup grp in groups)
        {
            grp.Write(buf, et);
        }
        write.WriteInt((int)buf.Length);
        write.WritePartnerBuffer(buf);
        buf.Dispose();
    }

    private int GetParentLever()
    {
        int lv = 0;
        foreach (neoXPresetGroup grp in groups)
        {
            List<neoXPresetGroup> parents = GetParents(grp);
            parents.Add(grp);
            if (parents.Count > lv)
            {
                lv = parents.Count;
            }
        }
        return lv;
    }
    private List<neoXPresetGroup> GetParents(neoXPresetGroup grp)
    {
        List<neoXPresetGroup> parents = new List<neoXPresetGroup>();
        neoXPresetGroup parent = GetPresetGroup(grp.ownerId);
        while (parent != null)
        {
            parents.Add(parent);
            parent = GetPresetGroup(parent.ownerId);
        }
        return parents;
    }

    public neoXPresetGroup GetPresetGroup(int id)
    {
        foreach (neoXPresetGroup grp in groups)
        {
            if (grp.id == id) return grp;
        }
        return null;
    }

    public void FromNeo7PresetGroupManager(neo7PresetGroupManager grpMng, DataSystemEnum sys)
    {
        groups.Clear();
        foreach (neo7PresetGroup grp in grpMng.presetGroups)
        {
            neoXPresetGroup cnv = new neoXPresetGroup();
            cnv.FromNeo7PresetGroup(grp);
            groups.Add(cnv);
            cnv.system = sys;
        }
    }
    public neo7PresetGroupManager ToNeo7PresetGroupManager()
    {
        neo7PresetGroupManager grpMng = new neo7PresetGroupManager();
        foreach (neoXPresetGroup grp in groups)
        {
            grpMng.presetGroups.Add(grp.ToNeo7PresetGroup());
        }
        return grpMng;
    }
}

public class neoXPresetGroup
{
    public const int size = 128;
    public int id = 0;
#if true //Partner127
    public DataSystemEnum system = DataSystemEnum.None;//UK, AU, NZ対応
    public int departmentId = 0;
#endif
    public string caption = "";
    public int tax = 0;
    public int csvId = 0;
    public int ownerId = 0;
    public Color groupColor = Color.White;

    public neoXPresetGroup Copy()
    {
        neoXPresetGroup to = new neoXPresetGroup();
        CopyTo(to);
        return to;
    }
    public void CopyTo(neoXPresetGroup grp)
    {
        grp.id = id;
        grp.system = system;
        grp.departmentId = departmentId;
        grp.caption = caption;
        grp.tax = tax;
        grp.csvId = csvId;
        grp.ownerId = ownerId;
        grp.groupColor = groupColor;
    }
    public override bool Equals(object? obj)
    {
        if (base.Equals(obj)) return true;
        neoXPresetGroup p = obj as neoXPresetGroup;
        if (p == null) return false;
        if (p.id != id) return false;
        if (p.system != system) return false;
        if (p.departmentId != departmentId) return false;
        if (p.caption != caption) return false;
        if (p.tax != tax) return false;
        if (p.csvId != csvId) return false;
        if (p.ownerId != ownerId) return false;
        if (p.groupColor != groupColor) return false;
        return true;
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    public override string ToString()
    {
        return $"{caption}({id}) - Owner: {ownerId}";
    }
    /// <summary>
    /// バッファから読み込む
    /// </summary>
    /// <param name="read">入力バッファ</param>
    public void Read(PartnerBuffer read, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
        id = buf.ReadInt();
        system = (DataSystemEnum)buf.ReadInt();
        departmentId = buf.ReadInt();
        caption = buf.ReadString(et, 32);
        tax = buf.ReadInt();
        csvId = buf.ReadInt();
        ownerId = buf.ReadInt();
        byte r = buf.ReadByte();
        byte g = buf.ReadByte();
        byte b = buf.ReadByte();
        byte a = buf.ReadByte();
        groupColor = Color.FromArgb(r, g, b);
        buf.Dispose();
    }
    /// <summary>
    /// バッファに書き込む
    /// </summary>
    /// <param name="write">出力バッファ</param>
    public void Write(PartnerBuffer write, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);
        buf.WriteInt(id);
        buf.WriteInt((int)system);
        buf.WriteInt(departmentId);
        buf.WriteString(caption, et, 32);
        buf.WriteInt(tax);
        buf.WriteInt(csvId);
        buf.WriteInt(ownerId);
        buf.WriteByte(groupColor.R);
        buf.WriteByte(groupColor.G);
        buf.WriteByte(groupColor.B);
        buf.WriteByte(1);// alphaのためだけれど、未使用だったのでダミー値
        write.WritePartnerBuffer(buf);
        buf.Dispose();
    }


    public void FromNeo7PresetGroup(neo7PresetGroup grp)
    {
        id = (int)grp.id;
        caption = grp.caption;
        tax = (int)grp.tax;
        csvId = (int)grp.csvId;
        ownerId = (int)grp.ownerId;
        groupColor = grp.groupColor;
#if true //Partner127
        system = DataSystemEnum.None;
        departmentId = 0;
#endif
    }
    public neo7PresetGroup ToNeo7PresetGroup()
    {
        neo7PresetGroup grp = new neo7PresetGroup();
        grp.id = (uint)id;
        grp.caption = caption;
        grp.tax = (uint)tax;
        grp.csvId = (uint)csvId;
        grp.ownerId = (uint)ownerId;
        grp.groupColor = groupColor;
        return grp;
    }
}
