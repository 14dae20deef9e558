
namespace neoXPartner;

public class neoXPresetSet
{
    public const int size = 512;
#if true //Partner127
    public DataSystemEnum system = DataSystemEnum.None;//UK, AU, NZ対応
    public int departmentId = 0;
#endif
    public int id = 0;
    public string caption = "";
    public int[] presetNos = new int[60] ;

    public neoXPresetSet Copy()
    {
        neoXPresetSet to = new neoXPresetSet();
        CopyTo(to);
        return to;
    }
    public void CopyTo(neoXPresetSet src)
    {
        src.id = id;
        src.system = system;
        src.departmentId = departmentId;
        src.caption = caption;
        presetNos.CopyTo(src.presetNos, 0);
    }
    public override bool Equals(object? obj)
    {
        if (base.Equals(obj)) return true;
        neoXPresetSet p = obj as neoXPresetSet;
        if (p == null) return false;
        if (p.id != id) return false;
        if (p.system != system) return false;
        if (p.departmentId != departmentId) return false;
        if (p.caption != caption) return false;
        for (int i = 0; i < presetNos.Length; i++)
        {
            if (p.presetNos[i] != presetNos[i]) return false;
        }
        return true;
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    public override string ToString()
    {
        return $"{caption}({id})";
    }

    /// <summary>
    /// データをバッファに書き込む
    /// </summary>
    public void Write(PartnerBuffer write, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);
        buf.WriteInt(id);
        buf.WriteInt((int)system);
        buf.WriteInt(departmentId);
        buf.WriteString(caption, et, 32);
        foreach (int pno in presetNos)      // 現在60商品まで
        {
            buf.WriteInt(pno);
        }
        write.WritePartnerBuffer(buf);
        buf.Dispose();
    }
    /// <summary>
    /// データをバッファから読み込む
    /// </summary>
    public void Read(PartnerBuffer read, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
        id = buf.ReadInt();
        system = (DataSystemEnum)buf.ReadInt();
        departmentId = buf.ReadInt();
        caption = buf.ReadString(et, 32);
        for (int i = 0; i < presetNos.Length; i++)
        {
            presetNos[i] = buf.ReadInt();
        }
        buf.Dispose();
    }
    public void FromNeo7PresetSet(neo7PresetSet src)
    {
        id = (int)src.id;
        caption = src.caption;
#if true //Partner127
        system = DataSystemEnum.None;
        departmentId = 0;
#endif
        for (int i = 0; i < src.presetNos.Length; i++)
        {
            presetNos[i] = (int)src.presetNos[i];
        }
    }
    public neo7PresetSet ToNeo7PresetSet()
    {
        neo7PresetSet dest = new neo7PresetSet();
        dest.id = (uint)id;
        dest.caption = caption;
        for (int i = 0; i < dest.presetNos.Length; i++)
        {
            dest.presetNos[i] = (uint)presetNos[i];
        }
        return dest;
    }
}
