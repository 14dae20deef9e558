/*
 * Holds two groups of settings for a child layout view: preview options (shown, size, style) and
 * view options (zoom, scroll offsets, small card size). Each can be copied, compared field by
 * field, and saved to or restored from a PartnerBuffer through the IUndoWrite pair. UndoWrite
 * packs the fields into a separate buffer built with dataSize and appends it to the caller's
 * buffer with WritePartnerBuffer. UndoRead opens a buffer over the reader with the same size and
 * reads the fields back in the same order. Dispose has no work to do in either class.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// 子表格视图预览功能
    /// </summary>
    public class LayoutViewPreviewOption:IUndoWrite, IDisposable
    {
        /// <summary>
        /// Size passed to MakeAPartnerBuffer by both UndoWrite and UndoRead; both sides use this
        /// one constant, so the reader is always built with the size the writer used.
        /// </summary>
        const int dataSize = 64;//目前需要计算的数据大小

        /// <summary>
        /// 功能是否显示
        /// </summary>
        public bool isShow = false;
        /// <summary>
        /// 预览大小
        /// </summary>
        public int size = 0;
        /// <summary>
        /// 预览类型
        /// </summary>
        public LayoutPreviewStyle style = LayoutPreviewStyle.Ver;

        /// <summary>
        /// 复制一个
        /// </summary>
        /// <returns></returns>
        public LayoutViewPreviewOption Copy()
        {
            LayoutViewPreviewOption lvpo = new LayoutViewPreviewOption();
            // The new instance gets its values only through CopyTo, so a field missing from CopyTo
            // is also missing from every copy.
            CopyTo(lvpo);
            return lvpo;
        }
        /// <summary>
        /// 复制到一个对象
        /// </summary>
        /// <param name="lvpo"></param>
        public void CopyTo(LayoutViewPreviewOption lvpo)
        {
            // Copies all three fields; a field added to the class also has to be added here, in
            // Equals and in both Undo methods, or copies and undo snapshots will drop it.
            lvpo.style = style;
            lvpo.size = size;
            lvpo.isShow = isShow;
        }

        public void Dispose()
        {
        }

        public override bool Equals(object obj)
        {
            // Object.Equals is reference equality here, so the same instance returns true at once;
            // otherwise the three fields decide.
            if (base.Equals(obj))
            {
                return true;
            }
            else
            {
                LayoutViewPreviewOption lvpo = obj as LayoutViewPreviewOption;
                if (lvpo == null)
                {
                    return false;
                }
                else
                {
                    if (lvpo.style != style)
                    {
                        return false;
                    }
                    if (lvpo.size != size)
                    {
                        return false;
                    }
                    if (lvpo.isShow != isShow)
                    {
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

        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            // Fields are read in the order UndoWrite writes them (isShow, size, style); changing
            // either order misreads every later field.
            PartnerBuffer pnb3 = PartnerBuffer.MakeAPartnerBuffer(read, dataSize, false);
            isShow = pnb3.ReadBool();
            size = pnb3.ReadInt();
            // style was written as an int holding the enum's byte value, so it is read as int,
            // narrowed to byte and cast back to LayoutPreviewStyle.
            style = (LayoutPreviewStyle)((byte)pnb3.ReadInt());
            pnb3.Dispose();
        }

        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            // Fields go into their own buffer first, and that buffer is then appended to write as
            // a single PartnerBuffer.
            PartnerBuffer pnb2 = PartnerBuffer.MakeAPartnerBuffer(dataSize);
            pnb2.WriteBool(isShow);
            pnb2.WriteInt(size);
            pnb2.WriteInt((byte)style);
            write.WritePartnerBuffer(pnb2);
            pnb2.Dispose();
        }
    }

    /// <summary>
    /// 子表视图设置选项
    /// </summary>
    public class LayoutViewOption : IUndoWrite,IDisposable
    {
        const int dataSize = 64;//目前需要计算的数据大小

        /// <summary>
        /// 缩放比例
        /// </summary>
        public float scalePercent = 0f;
        /// <summary>
        /// 横向滚动条滚动量
        /// </summary>
        public int hscrollValue = 0;
        /// <summary>
        /// 纵向滚动条滚动量
        /// </summary>
        public int vscrollValue = 0;
        /// <summary>
        /// 小卡片 X大小
        /// </summary>
        public int smallProFormX = 0;
        /// <summary>
        /// 小卡片 Y大小
        /// </summary>
        public int smallProFormY = 0;

        /// <summary>
        /// Returns a new instance filled through CopyTo; all fields are value types, so the copy
        /// shares no state with this one.
        /// </summary>
        public LayoutViewOption Copy() {
            LayoutViewOption ret = new LayoutViewOption();
            CopyTo(ret);
            return ret;
        }

        public void CopyTo(LayoutViewOption vop)
        {
            vop.scalePercent = scalePercent;
            vop.hscrollValue = hscrollValue;
            vop.vscrollValue = vscrollValue;
            vop.smallProFormX = smallProFormX;
            vop.smallProFormY = smallProFormY;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else
            {
                LayoutViewOption lvo = obj as LayoutViewOption;
                if (lvo == null)
                {
                    return false;
                }
                else
                {
                    // scalePercent is compared with a tolerance of 0.00001 rather than exactly, so
                    // 1.0 and 1.000005 count as equal while 1.0 and 1.0001 do not.
                    if (Math.Abs(lvo.scalePercent - scalePercent) > 0.00001)
                    {
                        return false;
                    }
                    if (lvo.hscrollValue != hscrollValue)
                    {
                        return false;
                    }
                    if (lvo.vscrollValue != vscrollValue)
                    {
                        return false;
                    }
                    if (lvo.smallProFormY != smallProFormY)
                    {
                        return false;
                    }
                    if (lvo.smallProFormX != smallProFormX)
                    {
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

        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            // Write order is scalePercent, hscrollValue, vscrollValue, smallProFormX,
            // smallProFormY; UndoRead must read in exactly this order and with the same types.
            PartnerBuffer pnb2 = PartnerBuffer.MakeAPartnerBuffer(dataSize);
            pnb2.WriteFloat(scalePercent);
            pnb2.WriteInt(hscrollValue);
            pnb2.WriteInt(vscrollValue);
            pnb2.WriteInt(smallProFormX);
            pnb2.WriteInt(smallProFormY);
            write.WritePartnerBuffer(pnb2);
            pnb2.Dispose();
        }

        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            // Opens the record with the same dataSize that UndoWrite used before reading the five
            // fields back.
            PartnerBuffer pnb3 = PartnerBuffer.MakeAPartnerBuffer(read, dataSize, false);
            scalePercent = pnb3.ReadFloat();
            hscrollValue = pnb3.ReadInt();
            vscrollValue = pnb3.ReadInt();
            smallProFormX = pnb3.ReadInt();
            smallProFormY = pnb3.ReadInt();
            pnb3.Dispose();
        }

        public void Dispose()
        {
        }
    }
}
