
/*
 * Stores an opaque byte payload behind a 64-sized header, framed by a length prefix so Read knows
 * how much of the input belongs to it.
 */
namespace neoXPartner;

public class neoXPartnerData
{
    private const int headerSize = 64;
    public byte[] data = new byte[0];

    /// <summary>
    /// バッファから読み込む
    /// </summary>
    /// <param name="read">入力バッファ</param>
    public void Read(PartnerBuffer read, EncodeTransfer et)
    {
        int Size = read.ReadInt();
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, Size);
        // The header block is taken only to move past it; nothing in it is kept.
        PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(buf, headerSize);
        head.Dispose();
        data = buf.ReadByteArrayToTail();
        buf.Dispose();
    }
    /// <summary>
    /// バッファに書き込む
    /// </summary>
    /// <param name="write">入力バッファ</param>
    public void Write(PartnerBuffer write, EncodeTransfer et)
    {
        PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
        PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headerSize);
        head.WriteInt(1);
        buf.WritePartnerBuffer(head);
        head.Dispose();
        buf.WriteByteArray(data);
        // The length is written before the block so Read can take exactly that many bytes.
        write.WriteInt((int)buf.Length);
        write.WritePartnerBuffer(buf);
        buf.Dispose();
    }

    public void FromNeo7PartnerData(neo7PartnerData pd)
    {
        // Allocates a new array and copies into it, so later changes to pd.data do not reach this
        // object.
        data = new byte[pd.data.Length];
        pd.data.CopyTo(data, 0);
    }

    public bool IsWriteFile()
    {
        return true;
    }
}
