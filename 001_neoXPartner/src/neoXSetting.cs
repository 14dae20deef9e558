/*
 * Holds a JSON options string together with its option type and range, and stores them as a
 * length-prefixed record. The record is a 64-sized header carrying version 1, then the type and
 * range as ints, followed by the UTF-8 bytes of the JSON. Read mirrors Write: it takes the size
 * prefix first, then the header, then the JSON from whatever follows the header.
 */
using System.Text;
namespace neoXPartner;

public class neoXSetting
{
    public string optionJson = "";
    public neoXOptionTypeEnum optionType = neoXOptionTypeEnum.Current;
    public neoXOptionRangeEnum range = neoXOptionRangeEnum.All;
    public const int headerSize = 64;

    public override bool Equals(object? obj)
    {
        if (base.Equals(obj)) return true;
        neoXSetting p = obj as neoXSetting;
        if (p == null) return false;
        // The strings are compared by value, character for character, so JSON that differs only in
        // spacing or key order counts as different.
        if (p.optionJson != optionJson) return false;
        if (p.optionType != optionType) return false;
        if (p.range != range) return false;
        return true;
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    public override string ToString()
    {
        return optionJson;
    }
    /// <summary>
    ///オブジェクトのディープコピーを作成します
    /// </summary>
    public neoXSetting Copy()
    {
        neoXSetting to = new neoXSetting();
        CopyTo(to);
        return to;
    }
    /// <summary>
    /// 指定されたオブジェクトにこのオブジェクトのデータをコピーします
    /// </summary>
    public void CopyTo(neoXSetting ns)
    {
        // Strings are immutable, so sharing the reference still gives the copy independent data.
        ns.optionJson = optionJson;
        ns.optionType = optionType;
        ns.range = range;
    }
    /// <summary>
    /// データをバッファに書き込む
    /// </summary>
    public void Write(PartnerBuffer write, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
        PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headerSize);
        head.WriteInt(1);
        head.WriteInt((int)optionType);
        head.WriteInt((int)range);
        buf.WritePartnerBuffer(head);
        head.Dispose();

        byte[] json = Encoding.UTF8.GetBytes(optionJson);
        buf.WriteByteArray(json);
        write.WriteInt((int)buf.Length);
        write.WritePartnerBuffer(buf);
        buf.Dispose();
    }
    /// <summary>
    /// データをバッファから読み込む
    /// </summary>
    public void Read(PartnerBuffer read, EncodeTransfer et)
    {
        int size = read.ReadInt();
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size);
        PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(buf, headerSize);
        // The version number is read only to step past it.
        head.ReadInt();//version
        optionType = (neoXOptionTypeEnum)head.ReadInt();
        range = (neoXOptionRangeEnum)head.ReadInt();
        head.Dispose();

        // The JSON has no length field of its own; it is everything left in the size-limited block
        // after the header.
        byte[] json = buf.ReadByteArrayToTail();
        optionJson = Encoding.UTF8.GetString(json);
        buf.Dispose();
    }
}
