/*
 * Models one item placed on a label layout: its size, edit snapshot, print text and formula state.
 * The persisted properties live in the wrapped itemBase record and the containing layout is
 * reached through owner. Data-source and input-property tests read bit flags on itemBase, and
 * GetPrintOutEnum and IsHideInLayout use them to decide whether the item prints or is hidden.
 * GetShowCoordinate and SetShowCoordinate convert between the stored rotation anchor and the
 * on-screen top-left corner. UndoWrite and UndoRead store the state as a length-prefixed record
 * whose field order must match on both sides. MakeMultiKey adds or removes hidden key items for
 * multi, store and tax tables, sharing the static createItemId across every call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Subclasses implement Copy, and the protected CopyTo copies the fields declared here into the
    /// new instance. The class also takes part in undo through UndoWrite and UndoRead, and writes a
    /// small separate record through WriteTail and ReadTail.
    /// </summary>
    public abstract class LayoutItemBase : IDisposable, IUndoWrite, IWriteTail
    {
        public const int copyTaxPropertyLpTag = 10001;
        public const int reLengthNonpluPrice = 10002;

        /// <summary>
        /// CopyTo gives each copy its own GUID through guid.Copy(), and the GUID string goes into
        /// the undo record. Equals does not compare it, so two items with different GUIDs can still
        /// be equal.
        /// </summary>
        public PartnerGUId guid = new PartnerGUId();

        /// <summary>
        /// The persisted item record, holding position (x and y as short), data-source flags, print
        /// properties, link, table binding and formula ids. It starts null, so it must be assigned
        /// before any method here that reads it is called.
        /// </summary>
        public neoXItemBase itemBase = null;
        /// <summary>
        /// The ChildLayout that contains this item. Its owner chain leads to the layout header, the
        /// table manager and the preset manager. Paint, GetPrintOutEnum, CheckDateMathFormat and
        /// RemoveLink accept a null owner. MakeMultiKey, and the table branch of GetChildPrintLen,
        /// read through it with no check.
        /// </summary>
        public ChildLayout owner = null;

        public bool isResizing = false;

        /// <summary>
        /// CopyTo copies this value and Equals compares it, but UndoWrite does not write it, so an
        /// undo restore leaves the current value in place.
        /// </summary>
        public int lpTag = 0;

        public string inputData { get; set; } = "";
        public string printText = "";
        public string defaultText = "";

        /// <summary>
        /// Unrotated size of the item. The rotation cases in Paint and the coordinate methods swap
        /// or subtract these values depending on the angle.
        /// </summary>
        public int width = 0;
        public int height = 0;

        /// <summary>
        /// Snapshot of position and size. SetModified(true) fills it from the live values, and
        /// SetModified(false) copies it back.
        /// </summary>
        public int xModify = 0;
        public int yModify = 0;
        public int widthModify = 0;
        public int heightModify = 0;

        public bool isDrawInPreview = false;
        public bool isDrawView = true;

        public int wModifiedTmp = 0;
        public int hModifiedTmp = 0;

        public bool isNew = false;
        public bool isProcCopyData = false;
        public string tagString = "";

        public bool isNull = false;
        public bool isFixDataLength = false;

        public bool isFromDateTimeEmpty = false;

        public bool isCheckPrintWidth = true;

        /// <summary>
        /// Tri-state flag. In the undo record it is encoded as an int: 0 for null, 1 for true and 2
        /// for false.
        /// </summary>
        public bool? isFormulaPrintOut = null;

        public bool? isFormulaInputTmp = null;

        public bool? isFormulaInput = null;

        /// <summary>
        /// Read by GetPrintOutEnum only when itemBase.formulaPrintOut is above zero. True makes the
        /// item print; false hides it.
        /// </summary>
        public bool isFormulaPrintOutStatus = true;
        /// <summary>
        /// Text forms of the formula settings. ClearFormula empties five of them and the matching
        /// ids on itemBase, and leaves formulaNumberRingString and formulaFilterString unchanged.
        /// </summary>
        public string formulaCheckInputString = "";
        public string formulaTempInputSaveString = "";
        public string formulaTempInputDataString = "";
        public string formulaPrintString = "";
        public string formulaInputString = "";
        public string formulaNumberRingString = "";
        public string formulaFilterString = "";

        public bool isFreeItem = false;
        public bool isUseTextBoxExFree = false;

        public bool isCheckPrintSizeWhenSetProperty = true;
        public int textBoxExFreeHeight = 0;

        /// <summary>
        /// Paint draws the border only while this is true. CopyTo, Equals and the undo record do
        /// not include it.
        /// </summary>
        public bool isOutLabelDrawBorder = true;

        /// <summary>
        /// Set by the first Dispose call, so later calls return at once.
        /// </summary>
        protected bool vr = false;

        protected LayoutItemBase()
        {
        }

        /// <summary>
        /// 复制本控件实例。
        /// </summary>
        /// <returns>复制出来的实例。</returns>
        public abstract LayoutItemBase Copy();

        /// <summary>
        /// DataSource is used as a bit set. Asking for None needs an exact match with None.
        /// Otherwise, when the requested value is numerically larger than the whole stored value,
        /// the equality test can only fail, so the result is false. In every other case any shared
        /// bit gives true. Example: a stored value of Input | Table asked for Table shares the
        /// Table bit, so the result is true.
        /// </summary>
        public bool IsDataSource(DataSource ds)
        {
            if (ds == DataSource.None)
                return itemBase.dataSource == DataSource.None;
            if (ds > itemBase.dataSource)
            {
                return itemBase.dataSource == ds;
            }
            else
            {
                return (itemBase.dataSource & ds) != 0;
            }
        }
        /// <summary>
        /// These wrappers each test one named source through IsDataSource, so they inherit its None
        /// and magnitude rules.
        /// </summary>
        public bool IsDataSourceInput()
        {
            return IsDataSource(DataSource.Input);
        }
        public bool IsDataSourceNone()
        {
            return IsDataSource(DataSource.None);
        }
        public bool IsDataSourceTable()
        {
            return IsDataSource(DataSource.Table);
        }
        public bool IsDataSourceMath()
        {
            return IsDataSource(DataSource.Math);
        }
        public bool IsDataSourceLink()
        {
            return IsDataSource(DataSource.Link);
        }
        public bool IsDataSourceCom()
        {
            return IsDataSource(DataSource.Composite);
        }
        public bool IsDataSourceFormula()
        {
            return IsDataSource(DataSource.Formula);
        }
        public bool IsDataSourceFix()
        {
            return IsDataSource(DataSource.Fix);
        }
        public bool IsDataSourceFromPrinter()
        {
            return IsDataSource(DataSource.FromPrinter);
        }

        /// <summary>
        /// True when any bit of pro is set in itemBase.inputProperty. A combined mask therefore
        /// matches if any one of its flags is present.
        /// </summary>
        public bool IsInputProperty(InputProperty pro)
        {
            return (itemBase.inputProperty & pro) != 0;
        }
        /// <summary>
        /// 是否打印前、功能键、预览时输入有效。
        /// </summary>
        /// <returns></returns>
        public bool IsInputBeforePrint()
        {
            // An item counts as editable before printing when either the ModifyWhenCall flag or
            // the ModifyByKey flag is set.
            return IsInputProperty(InputProperty.ModifyWhenCall) || IsInputProperty(InputProperty.ModifyByKey);
        }

        /// <summary>
        /// 获取控件打印属性类型。
        /// </summary>
        /// <returns>控件打印属性类型。</returns>
        public ItemPrintOutEnum GetPrintOutEnum()
        {
            // Precedence runs from top to bottom. First comes the discount-group hide, then the
            // formula-driven print state, then the plain isPrintOut flag. Example: with
            // formulaPrintOut above zero, isFormulaPrintOutStatus false and ModifyByKey set, the
            // result is FormulaHideAndInputBeforePrint whatever isPrintOut holds.
            if (owner != null)
            {
                // owner.owner is read with no null check, so a non-null owner must have its own
                // owner set.
                if (owner.owner.IsDiscLayout())
                {
                    // In a discount layout, an item assigned to a group other than NONE is hidden
                    // whenever the layout's current discount is a different group.
                    if (itemBase.discountGroup != DiscountGroupsEnum.DISCOUNT_GROUP_NONE
                        && itemBase.discountGroup != owner.currentDiscount)
                    {
                        return ItemPrintOutEnum.DiscGroupHide;
                    }
                }
            }

            // Once a formula print-out is configured, printProperty.isPrintOut is not consulted at
            // all.
            if (itemBase.formulaPrintOut > 0)
            {
                if (isFormulaPrintOutStatus)
                {
                    return ItemPrintOutEnum.FormulaPrintOut;
                }
                else
                {
                    if (IsInputBeforePrint())
                    {
                        return ItemPrintOutEnum.FormulaHideAndInputBeforePrint;
                    }
                    else
                    { 
                        return ItemPrintOutEnum.FormulaHide;
                    }
                }
            }
            else
            {
                if (itemBase.printProperty.isPrintOut)
                {
                    return ItemPrintOutEnum.PrintOut;
                }
                else
                {
                    if (IsInputBeforePrint())
                    {
                        return ItemPrintOutEnum.HideAndInputBeforePrint;
                    }
                    else
                    { 
                        return ItemPrintOutEnum.Hide;
                    }
                }
            }
        }

        public bool IsHideInLayout()
        {
            // The explicit hidden flag wins before any print-out logic runs.
            if(itemBase.printProperty.isHidden)
                return true;
            ItemPrintOutEnum type = GetPrintOutEnum();
            // Only Hide and DiscGroupHide count as hidden here. FormulaHide and the
            // InputBeforePrint variants stay visible in the layout.
            if (type == ItemPrintOutEnum.Hide
                || type == ItemPrintOutEnum.DiscGroupHide)
                return true;
            // Items whose id appears in the constant discount hide list are also hidden.
            if(IsDiscountHideInputItem())
                return true;

            return false;
        }

        /// <summary>
        /// Default for ordinary items; subclasses may override it.
        /// </summary>
        public virtual bool IsSpecialItem()
        {
            return false;
        }
        /// <summary>
        /// At this level Paint only draws a blue outline around the item in the editor. Several
        /// cases skip it: the global border setting is off, the item is marked for preview drawing,
        /// isOutLabelDrawBorder is false, the item is a LineItem, or the owning layout is in
        /// preview.
        /// </summary>
        public virtual void Paint(Graphics g, float scalePercent, EncodeTransfer et)
        {
            if (MainUISetting.isShowItemBorder && !isDrawInPreview && isOutLabelDrawBorder)
            {
                if (this is LineItem)
                    return;
                if (owner != null)
                {
                    if (owner.isPreview)
                        return;
                }

                // scalePercent is a percentage, so 150 becomes a factor of 1.5.
                float scalePercentToFloat = scalePercent / 100;

                Pen p = new Pen(System.Drawing.Brushes.Blue);
                int xShow = itemBase.x;
                int yShow = itemBase.y;
                int wShow = width;
                int hShow = height;
                // The stored x and y are the rotation anchor. The anchor shift matches
                // GetShowCoordinate, and for 90 and 270 degrees the width and height swap.
                // Example: Rotate90 with x=10, y=50, width=30, height=8 gives a box at (10,20) of
                // size 8 by 30.
                switch (itemBase.printProperty.rotate)
                {
                    case ItemRotate.Rotate0:
                        break;
                    case ItemRotate.Rotate90:
                        yShow = itemBase.y - width;
                        wShow = height;
                        hShow = width;
                        break;
                    case ItemRotate.Rotate180:
                        xShow = itemBase.x - width;
                        yShow = itemBase.y - height;
                        break;
                    case ItemRotate.Rotate270:
                        xShow = itemBase.x - height;
                        wShow = height;
                        hShow = width;
                        break;
                }
                // Positions are truncated toward zero while sizes are rounded up. At a factor of
                // 0.5, a width of 25 gives 12.5, which is drawn as 13.
                g.DrawRectangle(p, (int)(xShow * scalePercentToFloat), (int)(yShow * scalePercentToFloat), (int)Math.Ceiling(wShow * scalePercentToFloat), (int)Math.Ceiling(hShow * scalePercentToFloat));
                // The pen is created for each call and released here, after the rectangle is
                // drawn.
                p.Dispose();
            }
        }
        /// <summary>
        /// Empty here; subclasses may override it.
        /// </summary>
        public virtual void Make(EncodeTransfer et)
        {
        }
        /// <summary>
        /// Empty here. MakeMultiKey calls it on each new TextItem before reading that item's width
        /// and height into its text box.
        /// </summary>
        public virtual void MakeSize(EncodeTransfer et)
        {
        }

        /// <summary>
        /// Each offset is narrowed to short before it is added to the short coordinates, so an
        /// offset outside the short range does not survive the cast.
        /// </summary>
        public virtual void Move(int x, int y)
        {
            itemBase.x += (short)x;
            itemBase.y += (short)y;
        }

        /// <summary>
        /// By default any data is accepted and no message is returned in ret.
        /// </summary>
        public virtual bool CheckData(String data, out string ret, EncodeTransfer et)
        {
            ret = "";
            return true;
        }

        /// <summary>
        /// 获取本控件显示坐标的xy值。
        /// </summary>
        /// <param name="xShow">本控件在本排版界面应该显示的X轴的值。</param>
        /// <param name="yShow">本控件在本排版界面应该显示的Y轴的值。</param>
        public void GetShowCoordinate(out int xShow, out int yShow)
        {
            // Uses the stored anchor and the unrotated size of this item.
            GetShowCoordinate(out xShow, out yShow, itemBase.x, itemBase.y, width, height);
        }

        /// <summary>
        /// 获取本控件显示坐标的xy值。
        /// </summary>
        /// <param name="xShow">本控件在本排版界面应该显示的X轴的值。</param>
        /// <param name="yShow">本控件在本排版界面应该显示的Y轴的值。</param>
        /// <param name="xInput">本控件在排版中进行保存的，未进行旋转规则计算的，X轴的值。</param>
        /// <param name="yInput">本控件在排版中进行保存的，未进行旋转规则计算的，Y轴的值。</param>
        /// <param name="width">本控件在排版中进行保存的，未进行旋转规则计算的，长。</param>
        /// <param name="height">本控件在排版中进行保存的，未进行旋转规则计算的，宽。</param>
        public void GetShowCoordinate(out int xShow, out int yShow, int xInput, int yInput, int width, int height)
        {
            // Any rotation value other than the four handled cases leaves (0,0). Example:
            // Rotate180 with anchor (100,40), width 30 and height 10 gives a top-left of (70,30).
            // SetShowCoordinate performs the reverse step.
            xShow = 0;
            yShow = 0;
            switch (itemBase.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                    xShow = xInput;
                    yShow = yInput;
                    break;
                case ItemRotate.Rotate90:
                    xShow = xInput;
                    yShow = yInput - width;
                    break;
                case ItemRotate.Rotate180:
                    xShow = xInput - width;
                    yShow = yInput - height;
                    break;
                case ItemRotate.Rotate270:
                    xShow = xInput - height;
                    yShow = yInput;
                    break;
            }
        }

        /// <summary>
        /// True when any bit of s is set in the font style, comparing the enum values directly.
        /// </summary>
        public bool MyFontIsStyle(neoXItemFont f, FontPartnerStyle s)
        {
            return (f.style & s) != 0;
        }
        /// <summary>
        /// Only records disposal so the call can be repeated; no other resources are released here.
        /// </summary>
        public virtual void Dispose()
        {
            if (vr)
                return;
            vr = true;
        }

        /// <summary>
        /// Copies the fields declared in this class. The target's itemBase, isResizing and
        /// isOutLabelDrawBorder are left as they are. The owner reference is shared, so the copy
        /// points at the same ChildLayout. The GUID is copied through guid.Copy().
        /// </summary>
        protected void CopyTo(LayoutItemBase item)
        {
            item.guid = guid.Copy();
            item.lpTag = lpTag;
            item.inputData = inputData;
            item.printText = printText;
            item.defaultText = defaultText;
            item.width = width;
            item.height = height;
            item.xModify = xModify;
            item.yModify = yModify;
            item.widthModify = widthModify;
            item.heightModify = heightModify;
            item.isDrawInPreview = isDrawInPreview;
            item.isDrawView = isDrawView;
            item.owner = owner;
            item.wModifiedTmp = wModifiedTmp;
            item.hModifiedTmp = hModifiedTmp;
            item.isNew = isNew;
            item.isProcCopyData = isProcCopyData;
            item.tagString = tagString;
            item.isNull = isNull;
            item.isFixDataLength = isFixDataLength;
            item.isFromDateTimeEmpty = isFromDateTimeEmpty;
            item.isCheckPrintWidth = isCheckPrintWidth;
            item.isFormulaPrintOut = isFormulaPrintOut;
            item.isFormulaInput = isFormulaInput;
            item.isFormulaInputTmp = isFormulaInputTmp;
            item.isFormulaPrintOutStatus = isFormulaPrintOutStatus;
            item.formulaCheckInputString = formulaCheckInputString;
            item.formulaInputString = formulaInputString;
            item.formulaNumberRingString = formulaNumberRingString;
            item.formulaPrintString = formulaPrintString;
            item.formulaTempInputDataString = formulaTempInputDataString;
            item.formulaTempInputSaveString = formulaTempInputSaveString;
            item.formulaFilterString = formulaFilterString;
            item.isFreeItem = isFreeItem;
            item.isUseTextBoxExFree = isUseTextBoxExFree;
            item.isCheckPrintSizeWhenSetProperty = isCheckPrintSizeWhenSetProperty;
            item.textBoxExFreeHeight = textBoxExFreeHeight;
        }

        public override bool Equals(object obj)
        {

            // With object as the base, this is reference equality, so the same instance is equal
            // at once.
            if (base.Equals(obj)) return true;
            var item = obj as LayoutItemBase;
            // A null argument or a non-LayoutItemBase argument is not equal.
            if (item == null) return false;

            // Compares item records by their own Equals and then the state fields one by one.
            // guid, owner, inputData, printText and defaultText are not compared.
            if (!item.itemBase.Equals(itemBase)) return false;
            if (item.lpTag != lpTag) return false;
            if (item.width != width) return false;
            if (item.height != height) return false;

            if (item.xModify != xModify) return false;
            if (item.yModify != yModify) return false;
            if (item.widthModify != widthModify) return false;
            if (item.heightModify != heightModify) return false;

            if (item.isDrawInPreview != isDrawInPreview) return false;
            if (item.isDrawView != isDrawView) return false;
            if (item.wModifiedTmp != wModifiedTmp) return false;
            if (item.hModifiedTmp != hModifiedTmp) return false;
            if (item.isNew != isNew) return false;
            if (item.isProcCopyData != isProcCopyData) return false;
            if (item.tagString != tagString) return false;
            if (item.isNull != isNull) return false;
            if (item.isFixDataLength != isFixDataLength) return false;
            if (item.isFromDateTimeEmpty != isFromDateTimeEmpty) return false;
            if (item.isCheckPrintWidth != isCheckPrintWidth) return false;
            if (item.isFormulaInput != isFormulaInput) return false;
            if (item.isFormulaPrintOut != isFormulaPrintOut) return false;
            if (item.isFormulaInputTmp != isFormulaInputTmp) return false;
            if (item.isFormulaPrintOutStatus != isFormulaPrintOutStatus) return false;
            if (item.formulaCheckInputString != formulaCheckInputString) return false;
            if (item.formulaInputString != formulaInputString) return false;
            if (item.formulaNumberRingString != formulaNumberRingString) return false;
            if (item.formulaPrintString != formulaPrintString) return false;
            if (item.formulaTempInputDataString != formulaTempInputDataString) return false;
            if (item.formulaTempInputSaveString != formulaTempInputSaveString) return false;
            if (item.formulaFilterString != formulaFilterString) return false;
            if (item.isFreeItem != isFreeItem) return false;
            if (item.isUseTextBoxExFree != isUseTextBoxExFree) return false;
            if (item.isCheckPrintSizeWhenSetProperty != isCheckPrintSizeWhenSetProperty) return false;
            if (item.textBoxExFreeHeight != textBoxExFreeHeight) return false;
            return true;
        }

        /// <summary>
        /// 清除控件内关于计算式的数据。
        /// </summary>
        public virtual void ClearFormula()
        {
            // Resets both the text caches and the numeric formula ids on itemBase. With
            // formulaPrintOut set to 0, GetPrintOutEnum then goes back to
            // printProperty.isPrintOut.
            formulaInputString = "";
            itemBase.formulaNo = 0;
            formulaPrintString = "";
            itemBase.formulaPrintOut = 0;
            itemBase.formulaTempInputData = 0;
            formulaTempInputDataString = "";
            itemBase.formulaTempInputSave = 0;
            formulaTempInputSaveString = "";
            itemBase.formulaCheckInput = 0;
            formulaCheckInputString = "";
        }

        public override int GetHashCode()
        {
            return (base.GetHashCode());
        }
        public override string ToString()
        {
            // Summary used for display and debugging: caption, id, data source, data length and
            // print length.
            return string.Format("{0}({1}): DataSource: {2} - DataLen: {3} - PrintLen: {4}"
                , itemBase.caption, itemBase.id, itemBase.dataSource, itemBase.dataLen, itemBase.printLen);
        }

        /// <summary>
        /// Builds the record in a temporary buffer and then writes its byte length ahead of it.
        /// This lets UndoRead cut out exactly one record. UndoRead reads the fields in the same
        /// order, so any field added here must be added there at the same position.
        /// </summary>
        public virtual void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buff = PartnerBuffer.MakeAPartnerBuffer();
            // The item type is written first. UndoRead reads it back only to stay aligned, not to
            // change the item.
            buff.WriteSbyte((sbyte)itemBase.type);
            itemBase.Write(buff, et);
            buff.WriteString(guid.guid, et);
            buff.WriteString(inputData, et);
            buff.WriteString(printText, et);
            buff.WriteString(defaultText, et);
            buff.WriteInt(width);
            buff.WriteInt(height);
            buff.WriteInt(xModify);
            buff.WriteInt(yModify);
            buff.WriteInt(widthModify);
            buff.WriteInt(heightModify);
            buff.WriteBool(isDrawInPreview);
            buff.WriteInt(wModifiedTmp);
            buff.WriteInt(hModifiedTmp);
            buff.WriteBool(isDrawView);
            buff.WriteBool(isNew);
            buff.WriteBool(isProcCopyData);
            buff.WriteString(tagString, et);
            buff.WriteBool(isNull);
            buff.WriteBool(isFixDataLength);
            buff.WriteBool(isFromDateTimeEmpty);
            buff.WriteBool(isCheckPrintWidth);
            buff.WriteBool(isFormulaPrintOutStatus);
            // Tri-state encoding: 0 for null, 1 for true and 2 for false. UndoRead maps every
            // other value to false.
            buff.WriteInt(isFormulaPrintOut == null ? 0 : (bool)isFormulaPrintOut ? 1 : 2);
            buff.WriteInt(isFormulaInputTmp == null ? 0 : (bool)isFormulaInputTmp ? 1 : 2);
            buff.WriteString(formulaCheckInputString, et);
            buff.WriteString(formulaInputString, et);
            buff.WriteString(formulaNumberRingString, et);
            buff.WriteString(formulaPrintString, et);
            buff.WriteString(formulaTempInputDataString, et);
            buff.WriteString(formulaTempInputSaveString, et);
            buff.WriteString(formulaFilterString, et);
            buff.WriteBool(isFreeItem);
            buff.WriteBool(isUseTextBoxExFree);
            buff.WriteBool(isCheckPrintSizeWhenSetProperty);
            // These two values are written last. UndoRead reads them only while bytes remain, so a
            // record that ends before them still loads.
            buff.WriteInt(isFormulaInput == null ? 0 : (bool)isFormulaInput ? 1 : 2);
            buff.WriteInt(textBoxExFreeHeight);
            // Length prefix, followed by the record bytes themselves.
            write.WriteInt((int)buff.Length);
            write.WritePartnerBuffer(buff);
            buff.Dispose();
        }
        public virtual void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            // Reads the length prefix and opens a buffer spanning that many bytes, so the field
            // reads stay within this record.
            int logLen = read.ReadInt();
            var buff = PartnerBuffer.MakeAPartnerBuffer(read, logLen, false);

            // Consumed only to keep the read position aligned with UndoWrite's layout.
            sbyte type = buff.ReadSbyte();
            itemBase.Read(buff, et);
            guid.guid = buff.ReadString(et);
            inputData = buff.ReadString(et);
            printText = buff.ReadString(et);
            defaultText = buff.ReadString(et);
            width = buff.ReadInt();
            height = buff.ReadInt();
            xModify = buff.ReadInt();
            yModify = buff.ReadInt();
            widthModify = buff.ReadInt();
            heightModify = buff.ReadInt();
            isDrawInPreview = buff.ReadBool();
            wModifiedTmp = buff.ReadInt();
            hModifiedTmp = buff.ReadInt();
            isDrawView = buff.ReadBool();
            isNew = buff.ReadBool();
            isProcCopyData = buff.ReadBool();
            tagString = buff.ReadString(et);
            isNull = buff.ReadBool();
            isFixDataLength = buff.ReadBool();
            isFromDateTimeEmpty = buff.ReadBool();
            isCheckPrintWidth = buff.ReadBool();
            isFormulaPrintOutStatus = buff.ReadBool();
            int flg = buff.ReadInt();
            // 0 restores null and 1 restores true; any other value, including the 2 written for
            // false, restores false.
            switch (flg)
            {
                case 0:
                    isFormulaPrintOut = null;
                    break;
                case 1:
                    isFormulaPrintOut = true;
                    break;
                default:
                    isFormulaPrintOut = false;
                    break;
            }
            flg = buff.ReadInt();
            switch (flg)
            {
                case 0:
                    isFormulaInputTmp = null;
                    break;
                case 1:
                    isFormulaInputTmp = true;
                    break;
                default:
                    isFormulaInputTmp = false;
                    break;
            }
            formulaCheckInputString = buff.ReadString(et);
            formulaInputString = buff.ReadString(et);
            formulaNumberRingString = buff.ReadString(et);
            formulaPrintString = buff.ReadString(et);
            formulaTempInputDataString = buff.ReadString(et);
            formulaTempInputSaveString = buff.ReadString(et);
            formulaFilterString = buff.ReadString(et);
            isFreeItem = buff.ReadBool();
            isUseTextBoxExFree = buff.ReadBool();
            isCheckPrintSizeWhenSetProperty = buff.ReadBool();
            // The last two fields are optional. When the record ends here, isFormulaInput and
            // textBoxExFreeHeight keep their current values.
            if (buff.Position < buff.Length)
            {
                flg = buff.ReadInt();
                switch (flg)
                {
                    case 0:
                        isFormulaInput = null;
                        break;
                    case 1:
                        isFormulaInput = true;
                        break;
                    default:
                        isFormulaInput = false;
                        break;
                }
                textBoxExFreeHeight = buff.ReadInt();
            }
            buff.Dispose();
        }

        /// <summary>
        /// Unlike IsDataSource, there is no magnitude test here. Apart from the exact None check,
        /// any shared bit with extendDataSource gives true.
        /// </summary>
        public bool IsExtendDataSource(DataSource ds)
        {
            if (ds == DataSource.None)
                return itemBase.extendDataSource == DataSource.None;
            return (itemBase.extendDataSource & ds) != 0;
        }
        /// <summary>
        /// These wrappers each test one named source against the extended data source.
        /// </summary>
        public bool IsExtendDataSourceInput()
        {
            return IsExtendDataSource(DataSource.Input);
        }
        public bool IsExtendDataSourceNone()
        {
            return IsExtendDataSource(DataSource.None);
        }
        public bool IsExtendDataSourceTable()
        {
            return IsExtendDataSource(DataSource.Table);
        }
        public bool IsExtendDataSourceMath()
        {
            return IsExtendDataSource(DataSource.Math);
        }
        public bool IsExtendDataSourceLink()
        {
            return IsExtendDataSource(DataSource.Link);
        }
        public bool IsExtendDataSourceCom()
        {
            return IsExtendDataSource(DataSource.Composite);
        }
        public bool IsExtendDataSourceFormula()
        {
            return IsExtendDataSource(DataSource.Formula);
        }
        public bool IsExtendDataSourceFix()
        {
            return IsExtendDataSource(DataSource.Fix);
        }

        /// <summary>
        /// Compares only the low byte of both values. Style bits above the first eight are
        /// therefore ignored, unlike in MyFontIsStyle.
        /// </summary>
        public static bool FontIsStyle(neoXItemFont f, FontPartnerStyle s)
        {
            return ((byte)f.style & (byte)s) > 0;
        }

        /// <summary>
        /// Empty hooks for interactive resizing; subclasses may override them.
        /// </summary>
        public virtual void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
        {
        }
        public virtual void EndResize(EncodeTransfer et)
        {
        }

        /// <summary>
        /// True saves the current size and anchor into the *Modify fields. False restores them and
        /// narrows x and y back to short. Example: after SetModified(true) at width 40, a resize to
        /// 60 followed by SetModified(false) brings width back to 40.
        /// </summary>
        public void SetModified(bool modified)
        {
            if (modified)
            {
                widthModify = width;
                heightModify = height;

                xModify = itemBase.x;
                yModify = itemBase.y;
            }
            else
            {
                width = widthModify;
                height = heightModify;

                itemBase.x = (short)xModify;
                itemBase.y = (short)yModify;
            }
        }

        /// <summary>
        /// 根据指定的参数，设置本控件实际保存的坐标。
        /// </summary>
        /// <param name="xShow">本控件在本排版界面显示的X轴的值。</param>
        /// <param name="yShow">本控件在本排版界面显示的Y轴的值。</param>
        /// <param name="xOut">本控件在排版中进行保存的，未进行旋转规则计算的，X轴的值。</param>
        /// <param name="yOut">本控件在排版中进行保存的，未进行旋转规则计算的，Y轴的值。</param>
        /// <param name="width">本控件在排版中进行保存的，未进行旋转规则计算的，长。</param>
        /// <param name="height">本控件在排版中进行保存的，未进行旋转规则计算的，宽。</param>
        public void SetShowCoordinate(int xShow, int yShow, out int xOut, out int yOut, int width, int height)
        {
            // Reverse of GetShowCoordinate. Example: Rotate90 with a shown point (10,20) and width
            // 30 stores (10,50), and GetShowCoordinate turns that back into (10,20). Any other
            // rotation value yields (0,0).
            xOut = 0;
            yOut = 0;
            switch (itemBase.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                    xOut = xShow;
                    yOut = yShow;
                    break;
                case ItemRotate.Rotate90:
                    xOut = xShow;
                    yOut = yShow + width;
                    break;
                case ItemRotate.Rotate180:
                    xOut = xShow + width;
                    yOut = yShow + height;
                    break;
                case ItemRotate.Rotate270:
                    xOut = xShow + height;
                    yOut = yShow;
                    break;
            }
        }

        public ItemLinkType GetLinkType()
        {
            // The link type decides how link.offset is read by GetOffset and GetAI.
            return itemBase.link.linkType;
        }
        /// <summary>
        /// A single field holds either an offset or an AI value, depending on linkType.
        /// </summary>
        public void SetLinkExt(ItemLinkType linkType, int extData)
        {
            itemBase.link.linkType = linkType;
            itemBase.link.offset = extData;
        }
        public int GetOffset()
        {
            // For AI links the stored number is the AI, so the offset reads as 0.
            if (itemBase.link.linkType == ItemLinkType.AI)
                return 0;
            return itemBase.link.offset;
        }
        public int GetAI()
        {
            // For any link type other than AI, the AI reads as 0.
            if (itemBase.link.linkType != ItemLinkType.AI)
                return 0;
            return itemBase.link.offset;
        }
        /// <summary>
        /// With isGetPrintData set, an item bound to a code table reports its print length.
        /// Otherwise a positive data length wins over the print length. Example: dataLen 0 and
        /// printLen 12 give 12, while dataLen 8 gives 8. The table branch walks four owner levels
        /// with no null checks.
        /// </summary>
        public virtual int GetChildPrintLen(bool isGetPrintData, TimeCompositeMode m, EncodeTransfer et)
        {
            if (isGetPrintData)
            {
                if (IsDataSource(DataSource.Table))
                {
                    // A table id that is not found gives null here, and the method then falls back
                    // to the length rule below.
                    Table t = owner.owner.owner.owner.tableManager.GetTable(itemBase.tableId);
                    if (t != null)
                    {
                        if (t.IsCodeTable())
                        {
                            return itemBase.printLen;
                        }
                    }
                }
            }
            return (itemBase.dataLen > 0) ? itemBase.dataLen : itemBase.printLen;
        }

        /// <summary>
        /// Keeps hidden key items in step with multi, store and tax table bindings. When this item
        /// is bound to a table, the main table is handled first and then, from L1, the extended
        /// table. Otherwise every table-bound item in the layout is checked. It returns the last
        /// TextItem created, or null if none was created.
        /// </summary>
        public LayoutItemBase MakeMultiKey(TableManager tmg, EncodeTransfer et)
        {
            LayoutItemBase txt = null;
            // The preset may be missing. Every later AddColumn call is guarded by p != null.
            Preset p = owner.owner.owner.owner.presetManager.GetPreset(owner.owner.header.id);
            if (IsDataSource(DataSource.Table) || IsExtendDataSource(DataSource.Table))
            {
                // A table id of zero or below skips the main-table step and goes straight to the
                // extended-table step at L1.
                if (itemBase.tableId > 0)
                {
                    Table tab = null;
                    LayoutItemBaseCollection lib;
                    foreach (var t in tmg.tables)
                    {
                        if (t.header.id == itemBase.tableId)
                        {
                            tab = t;
                            break;
                        }
                    }
                    if (tab == null) goto L1;
                    // Only multi, store and tax tables use a separate key item; any other table
                    // goes to the extended step.
                    if (!tab.IsMultiTable() && !tab.IsStoreTable() && !tab.IsTaxTable())
                        goto L1;

                    // This item is itself bound to the table's key field. If the key item created
                    // earlier by this process, recorded in createItemId, still exists, it is
                    // deleted and this item takes its place.
                    if (itemBase.tableFieldNo == tab.header.keyFieldIndex)
                    {
                        lib = owner.items;
                        // Iterates backward over the live collection and breaks right after
                        // DeleteItems, so the loop does not go on over a changed list.
                        for (int i = lib.Count - 1; i >= 0; i--)
                        {
                            LayoutItemBase li = lib[i];
                            if (li.itemBase.id == itemBase.id)
                                continue;
                            if (li.IsDataSource(DataSource.Table))
                            {
                                if (li.itemBase.tableId == tab.header.id && li.itemBase.tableFieldNo == tab.header.keyFieldIndex)
                                {

                                    if (li.itemBase.id == createItemId)
                                    {
                                        owner.DeleteItems(new LayoutItemBase[]{ li });
                                        // The layout's keyItem moves to this item when it named
                                        // the deleted item or no longer resolves to an item.
                                        if (owner.owner.header.keyItem == li.itemBase.id || owner.items[owner.owner.header.keyItem] == null)
                                        {
                                            owner.owner.header.keyItem = itemBase.id;
                                        }
                                        // Items that referred to the deleted key item now refer to
                                        // this one.
                                        foreach (var l in lib)
                                        {
                                            if (l.itemBase.keyItemIdWhenUseMultiTable == createItemId)
                                            {
                                                l.itemBase.keyItemIdWhenUseMultiTable = itemBase.id;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        lib = owner.items;
                        // For a store table where isNotUserPrinterStoreInfo is false, no key item
                        // is created. A leftover auto-created key item is deleted, and control
                        // moves on to the extended step.
                        if (tab.IsStoreTable())
                        {
                            if (itemBase.isNotUserPrinterStoreInfo)
                            {
                            }
                            else
                            {
                                for (int i = lib.Count - 1; i >= 0; i--)
                                {
                                    LayoutItemBase li = lib[i];
                                    if (li.itemBase.id == itemBase.id)
                                        continue;
                                    if (li.IsDataSource(DataSource.Table))
                                    {
                                        if (li.itemBase.tableId == tab.header.id && li.itemBase.tableFieldNo == tab.header.keyFieldIndex)
                                        {
                                            if (li.itemBase.id == createItemId)
                                            {
                                                owner.DeleteItems(new LayoutItemBase[]{ li });
                                                if (owner.owner.header.keyItem == li.itemBase.id || owner.items[owner.owner.header.keyItem] == null)
                                                {
                                                    owner.owner.header.keyItem = itemBase.id;
                                                }
                                                goto L1;
                                            }
                                        }
                                    }
                                }
                                goto L1;
                            }
                        }

                        // If another item already binds the key field, references to this item are
                        // moved to that item and nothing is created.
                        for (int i = lib.Count - 1; i >= 0; i--)
                        {
                            LayoutItemBase li = lib[i];
                            if (li.itemBase.id == itemBase.id)
                                continue;
                            if (li.IsDataSource(DataSource.Table))
                            {
                                if (li.itemBase.tableId == tab.header.id && li.itemBase.tableFieldNo == tab.header.keyFieldIndex)
                                {
                                    foreach (var l in lib)
                                    {
                                        if (l.itemBase.keyItemIdWhenUseMultiTable == itemBase.id)
                                        {
                                            l.itemBase.keyItemIdWhenUseMultiTable = li.itemBase.id;
                                        }
                                    }
                                    goto L1;
                                }
                            }
                        }
                        // Builds a hidden key item for the key field. Field indexes are one-based,
                        // hence keyFieldIndex - 1. A temporary table gets Table only, while other
                        // tables also accept Input. Lengths come from the field size, and the item
                        // sits at the origin, is not printed and shares this item's discount
                        // group.
                        var txtTmp = new TextItem();
                        txtTmp.itemBase.id = owner.keys.GetItemKey(txtTmp.item.type, null);
                        txtTmp.itemBase.caption = tab.fields[tab.header.keyFieldIndex - 1].caption;
                        if (tab.header.isTempTable)
                        {
                            txtTmp.item.dataSource = DataSource.Table;
                        }
                        else
                        {
                            txtTmp.item.dataSource = DataSource.Input | DataSource.Table;
                        }
                        txtTmp.itemBase.tableId = (short)tab.header.id;
                        txtTmp.itemBase.tableFieldNo = tab.header.keyFieldIndex;
                        txtTmp.itemBase.dataLen = tab.fields[tab.header.keyFieldIndex - 1].fieldSize;
                        txtTmp.itemBase.printLen = txtTmp.itemBase.dataLen;
                        txtTmp.itemBase.x = 0;
                        txtTmp.itemBase.y = 0;
                        // MakeSize runs before the text box dimensions are copied from width and
                        // height below, so those copies take its result.
                        txtTmp.MakeSize(et);
                        txtTmp.itemBase.printProperty.isPrintOut = false;
                        txtTmp.item.discountGroup = itemBase.discountGroup;
                        owner.AddItem(txtTmp, false);
                        // Runs after AddItem and may change dataSource. The Input test further
                        // down therefore sees the adjusted value when it decides whether the
                        // preset gets a column.
                        MakeChildLayoutMuiltTableKeyItem(txtTmp);
                        txtTmp.item.isTextBox = true;
                        txtTmp.item.textBox.width = (short)txtTmp.width;
                        txtTmp.item.textBox.height = (short)txtTmp.height;
                        // The non-printing key item is moved out of the label area through its
                        // owning layout.
                        owner.owner.MoveNoPrintItemOutLabel(new string[] { txtTmp.item.id });
                        txt = txtTmp;
                        if (tab.IsStoreTable())
                        {
                            txtTmp.itemBase.isNotUserPrinterStoreInfo = true;
                        }
                        if (txtTmp.IsDataSource(DataSource.Input))
                        {
                            if (p != null)
                            {
                                p.AddColumn(txtTmp.itemBase.id, txtTmp.itemBase.caption);
                            }
                        }
                        // The new item becomes the layout key when the key named this item or no
                        // longer resolves to an item.
                        if (owner.owner.header.keyItem == itemBase.id || owner.items[owner.owner.header.keyItem] == null)
                        {
                            owner.owner.header.keyItem = txtTmp.itemBase.id;
                        }

                        // References that pointed at this item are moved to the new key item.
                        foreach (var l in lib)
                        {
                            if (l.itemBase.keyItemIdWhenUseMultiTable == itemBase.id)
                            {
                                l.itemBase.keyItemIdWhenUseMultiTable = txtTmp.itemBase.id;
                            }
                        }
                        if (itemBase.tableId == tab.header.id)
                        {
                            if (!(itemBase.tableFieldNo == tab.header.keyFieldIndex))
                            {
                                // If this item's own key reference no longer resolves, it is
                                // pointed at the new key item.
                                if (owner.items[itemBase.keyItemIdWhenUseMultiTable] == null)
                                {
                                    itemBase.keyItemIdWhenUseMultiTable = txtTmp.itemBase.id;
                                }
                            }
                        }
                        // Recorded so that a later call, made when a user item is bound to the key
                        // field, can find and delete this auto-created item.
                        createItemId = txtTmp.itemBase.id;
                    }
                }
            L1:
                if (itemBase.extendTableId > 0)
                {
                    Table tab = null;
                    foreach (var t in tmg.tables)
                    {
                        if (t.header.id == itemBase.extendTableId)
                        {
                            tab = t;
                            break;
                        }
                    }
                    // An unknown extended table ends the call with null.
                    if (tab == null) return null;

                    // Same replacement rule as the main table, applied to the extended key field.
                    // It returns null after replacing the key item.
                    if (itemBase.extendTableField == tab.header.keyFieldIndex)
                    {
                        var lib = owner.items;
                        for (int i = lib.Count - 1; i >= 0; i--)
                        {
                            LayoutItemBase li = lib[i];
                            if (li.itemBase.id == itemBase.id)
                                continue;
                            if (li.IsDataSource(DataSource.Table))
                            {
                                if (li.itemBase.tableId == tab.header.id && li.itemBase.tableFieldNo == tab.header.keyFieldIndex)
                                {
                                    if (li.itemBase.id == createItemId)
                                    {
                                        owner.DeleteItems(new LayoutItemBase[]{ li });
                                        if (owner.owner.header.keyItem == li.itemBase.id || owner.items[owner.owner.header.keyItem] == null)
                                        {
                                            owner.owner.header.keyItem = itemBase.id;
                                        }
                                        foreach (var l in lib)
                                        {
                                            if (l.itemBase.keyItemIdWhenUseMultiTable == createItemId)
                                            {
                                                l.itemBase.keyItemIdWhenUseMultiTable = itemBase.id;
                                            }
                                        }
                                        return null;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Works on a snapshot list, so the AddItem call further down does not
                        // change the list being iterated afterwards.
                        var lib = owner.items.ToList();
                        // For a store table where isNotUserPrinterStoreInfo is false, only a
                        // leftover auto-created key item is removed, and the call returns null.
                        if (tab.IsStoreTable())
                        {
                            if (itemBase.isNotUserPrinterStoreInfo)
                            {
                            }
                            else
                            {
                                for (int i = lib.Count - 1; i >= 0; i--)
                                {
                                    LayoutItemBase li = lib[i];
                                    if (li.itemBase.id == itemBase.id)
                                        continue;
                                    if (li.IsDataSource(DataSource.Table))
                                    {
                                        if (li.itemBase.tableId == tab.header.id && li.itemBase.tableFieldNo == tab.header.keyFieldIndex)
                                        {
                                            if (li.itemBase.id == createItemId)
                                            {
                                                owner.DeleteItems(new LayoutItemBase[]{ li });
                                                if (owner.owner.header.keyItem == li.itemBase.id || owner.items[owner.owner.header.keyItem] == null)
                                                {
                                                    owner.owner.header.keyItem = itemBase.id;
                                                }
                                                return null;
                                            }
                                        }
                                    }
                                }
                                return null;
                            }
                        }
                        
                        for (int i = lib.Count - 1; i >= 0; i--)
                        {
                            LayoutItemBase li = lib[i];
                            if (li.itemBase.id == itemBase.id)
                                continue;
                            if (li.IsDataSource(DataSource.Table))
                            {
                                if (li.itemBase.tableId == tab.header.id && li.itemBase.tableFieldNo == tab.header.keyFieldIndex)
                                {
                                    // An existing key item for the extended table is reused. Only
                                    // a dangling reference on this item is repointed, and the call
                                    // returns null.
                                    if (owner.items[itemBase.keyItemIdWhenUseMultiTable] == null)
                                    {
                                        itemBase.keyItemIdWhenUseMultiTable = li.itemBase.id;
                                    }
                                    return null;
                                }
                            }
                        }
                        // Same construction as for the main table, this time for the extended
                        // table's key field.
                        var txtTmp = new TextItem();
                        txtTmp.itemBase.id = owner.keys.GetItemKey(txtTmp.item.type, null);
                        txtTmp.itemBase.caption = tab.fields[tab.header.keyFieldIndex - 1].caption;
                        if (tab.header.isTempTable)
                        {
                            txtTmp.item.dataSource = DataSource.Table;
                        }
                        else
                        {
                            txtTmp.item.dataSource = DataSource.Input | DataSource.Table;
                        }
                        txtTmp.itemBase.tableId = (short)tab.header.id;
                        txtTmp.itemBase.tableFieldNo = tab.header.keyFieldIndex;
                        txtTmp.itemBase.dataLen = tab.fields[tab.header.keyFieldIndex - 1].fieldSize;
                        txtTmp.itemBase.printLen = txtTmp.itemBase.dataLen;
                        txtTmp.itemBase.x = 0;
                        txtTmp.itemBase.y = 0;
                        txt = txtTmp;
                        txtTmp.MakeSize(et);
                        txtTmp.itemBase.printProperty.isPrintOut = false;
                        txtTmp.item.discountGroup = itemBase.discountGroup;
                        owner.AddItem(txtTmp, false);
                        MakeChildLayoutMuiltTableKeyItem(txtTmp);
                        txtTmp.item.isTextBox = true;
                        txtTmp.item.textBox.width = (short)txtTmp.width;
                        txtTmp.item.textBox.height = (short)txtTmp.height;
                        owner.owner.MoveNoPrintItemOutLabel(new string[] { txtTmp.item.id });
                        if (tab.IsStoreTable())
                        {
                            txtTmp.itemBase.isNotUserPrinterStoreInfo = true;
                        }
                        if (txtTmp.IsDataSource(DataSource.Input))
                        {
                            if (p != null)
                            {
                                p.AddColumn(txtTmp.itemBase.id, txtTmp.itemBase.caption);
                            }
                        }
                        if (owner.owner.header.keyItem == itemBase.id || owner.items[owner.owner.header.keyItem] == null)
                        {
                            owner.owner.header.keyItem = txtTmp.itemBase.id;
                        }
                        foreach (var l in lib)
                        {
                            if (l.itemBase.keyItemIdWhenUseMultiTable == itemBase.id)
                            {
                                l.itemBase.keyItemIdWhenUseMultiTable = txtTmp.itemBase.id;
                            }
                        }
                        if (itemBase.extendTableId == tab.header.id)
                        {
                            if (!(itemBase.extendTableField == tab.header.keyFieldIndex))
                            {
                                if (owner.items[itemBase.keyItemIdWhenUseMultiTable] == null)
                                {
                                    itemBase.keyItemIdWhenUseMultiTable = txtTmp.itemBase.id;
                                }
                            }
                        }
                        // Remembers the new key item id for later replacement, as in the
                        // main-table path.
                        createItemId = txtTmp.itemBase.id;
                    }
                }
            }
            else
            {
                // This item is not table-bound. Every item in a snapshot of the layout is examined
                // instead, and a key item is made for each table that still lacks one. Any
                // references to this item's id are moved to the key item found or created.
                var lib = owner.items.ToList();
                foreach (var li in lib)
                {
                    if (li.IsDataSource(DataSource.Table) || li.IsExtendDataSource(DataSource.Table))
                    {
                        if (li.itemBase.tableId > 0)
                        {
                            Table tab = null;
                            LayoutItemBaseCollection lib2;
                            foreach (var t in tmg.tables)
                            {
                                if (li.itemBase.tableId == t.header.id)
                                {
                                    tab = t;
                                    break;
                                }
                            }
                            // An unknown or non-multi table goes on to that same item's extended
                            // check at the inner L1.
                            if (tab == null) goto L1;
                            if (!tab.IsMultiTable() && !tab.IsStoreTable() && !tab.IsTaxTable())
                                goto L1;
                            lib2 = owner.items;
                            foreach (var li2 in lib2)
                            {
                                if (li2.IsDataSource(DataSource.Table))
                                {
                                    if (li2.itemBase.tableId == tab.header.id && li2.itemBase.tableFieldNo == tab.header.keyFieldIndex)
                                    {
                                        foreach (var l in lib2)
                                        {
                                            if (l.itemBase.keyItemIdWhenUseMultiTable == itemBase.id)
                                            {
                                                l.itemBase.keyItemIdWhenUseMultiTable = li2.itemBase.id;
                                            }
                                        }
                                        // Clearing tab marks that the key item already exists, so
                                        // the creation block below is skipped.
                                        tab = null;
                                        break;
                                    }
                                }
                            }
                            if (tab != null)
                            {
                                // Store tables where the bound item has isNotUserPrinterStoreInfo
                                // false get no key item.
                                if (tab.IsStoreTable() && !li.itemBase.isNotUserPrinterStoreInfo)
                                {
                                    goto L1;
                                }
                                // Same construction as above, for the main table of the item being
                                // examined.
                                var txtTmp = new TextItem();
                                txtTmp.itemBase.id = owner.keys.GetItemKey(txtTmp.item.type, null);
                                txtTmp.itemBase.caption = tab.fields[tab.header.keyFieldIndex - 1].caption;
                                if (tab.header.isTempTable)
                                {
                                    txtTmp.item.dataSource = DataSource.Table;
                                }
                                else
                                {
                                    txtTmp.item.dataSource = DataSource.Input | DataSource.Table;
                                }
                                txtTmp.itemBase.tableId = (short)tab.header.id;
                                txtTmp.itemBase.tableFieldNo = tab.header.keyFieldIndex;
                                txtTmp.itemBase.dataLen = tab.fields[tab.header.keyFieldIndex - 1].fieldSize;
                                txtTmp.itemBase.printLen = txtTmp.itemBase.dataLen;
                                txtTmp.itemBase.x = 0;
                                txtTmp.itemBase.y = 0;
                                txt = txtTmp;
                                txtTmp.MakeSize(et);
                                txtTmp.itemBase.printProperty.isPrintOut = false;
                                txtTmp.item.discountGroup = itemBase.discountGroup;
                                owner.AddItem(txtTmp, false);
                                MakeChildLayoutMuiltTableKeyItem(txtTmp);
                                txtTmp.item.isTextBox = true;
                                txtTmp.item.textBox.width = (short)txtTmp.width;
                                txtTmp.item.textBox.height = (short)txtTmp.height;
                                owner.owner.MoveNoPrintItemOutLabel(new string[] { txtTmp.item.id });
                                if (tab.IsStoreTable())
                                {
                                    txtTmp.itemBase.isNotUserPrinterStoreInfo = true;
                                }
                                if (txtTmp.IsDataSource(DataSource.Input))
                                {
                                    if (p != null)
                                    {
                                        p.AddColumn(txtTmp.itemBase.id, txtTmp.itemBase.caption);
                                    }
                                }
                                foreach (var l in lib2)
                                {
                                    if (l.itemBase.keyItemIdWhenUseMultiTable == itemBase.id)
                                    {
                                        l.itemBase.keyItemIdWhenUseMultiTable = txtTmp.itemBase.id;
                                    }
                                }
                                createItemId = txtTmp.itemBase.id;
                            }
                        }
                    // The extended check reads li's extendTableId, so each table item in the loop
                    // has its own extended table checked.
                    L1:
                        if (li.itemBase.extendTableId > 0)
                        {
                            Table tab = null;
                            LayoutItemBaseCollection lib2;
                            foreach (var t in tmg.tables)
                            {
                                if (li.itemBase.extendTableId == t.header.id)
                                {
                                    tab = t;
                                    break;
                                }
                            }
                            // An unknown extended table moves on to the next item in the layout.
                            if (tab == null) continue;

                            lib2 = owner.items;
                            foreach (var li2 in lib2)
                            {
                                if (li2.IsDataSource(DataSource.Table))
                                {
                                    if (li2.itemBase.tableId == tab.header.id && li2.itemBase.tableFieldNo == tab.header.keyFieldIndex)
                                    {
                                        foreach (var l in lib2)
                                        {
                                            if (l.itemBase.keyItemIdWhenUseMultiTable == itemBase.id)
                                            {
                                                l.itemBase.keyItemIdWhenUseMultiTable = li2.itemBase.id;
                                            }
                                        }
                                        // The key item already exists, so tab is cleared to skip
                                        // creation.
                                        tab = null;
                                        break;
                                    }
                                }
                            }
                            if (tab != null)
                            {
                                if (tab.IsStoreTable())
                                {
                                    if (!li.itemBase.isNotUserPrinterStoreInfo)
                                    {
                                        // Store tables where the item has
                                        // isNotUserPrinterStoreInfo false are skipped.
                                        continue;
                                    }
                                }
                                // Same construction as above, for the extended table of the item
                                // being examined.
                                var txtTmp = new TextItem();
                                txtTmp.itemBase.id = owner.keys.GetItemKey(txtTmp.item.type, null);
                                txtTmp.itemBase.caption = tab.fields[tab.header.keyFieldIndex - 1].caption;
                                if (tab.header.isTempTable)
                                {
                                    txtTmp.item.dataSource = DataSource.Table;
                                }
                                else
                                {
                                    txtTmp.item.dataSource = DataSource.Input | DataSource.Table;
                                }
                                txtTmp.itemBase.tableId = (short)tab.header.id;
                                txtTmp.itemBase.tableFieldNo = tab.header.keyFieldIndex;
                                txtTmp.itemBase.dataLen = tab.fields[tab.header.keyFieldIndex - 1].fieldSize;
                                txtTmp.itemBase.printLen = txtTmp.itemBase.dataLen;
                                txtTmp.itemBase.x = 0;
                                txtTmp.itemBase.y = 0;
                                txt = txtTmp;
                                txtTmp.MakeSize(et);
                                txtTmp.itemBase.printProperty.isPrintOut = false;
                                txtTmp.item.discountGroup = itemBase.discountGroup;
                                owner.AddItem(txtTmp, false);
                                MakeChildLayoutMuiltTableKeyItem(txtTmp);
                                txtTmp.item.isTextBox = true;
                                txtTmp.item.textBox.width = (short)txtTmp.width;
                                txtTmp.item.textBox.height = (short)txtTmp.height;
                                owner.owner.MoveNoPrintItemOutLabel(new string[] { txtTmp.item.id });
                                if (tab.IsStoreTable())
                                {
                                    txtTmp.itemBase.isNotUserPrinterStoreInfo = true;
                                }
                                if (txtTmp.IsDataSource(DataSource.Input))
                                {
                                    if (p != null)
                                    {
                                        p.AddColumn(txtTmp.itemBase.id, txtTmp.itemBase.caption);
                                    }
                                }
                                foreach (var l in lib2)
                                {
                                    if (l.itemBase.keyItemIdWhenUseMultiTable == itemBase.id)
                                    {
                                        l.itemBase.keyItemIdWhenUseMultiTable = txtTmp.itemBase.id;
                                    }
                                }
                                createItemId = txtTmp.itemBase.id;
                            }
                        }
                    }
                }
            }
            // Holds the last key item created on any path, or null when nothing was created.
            // Several branches above return null directly.
            return txt;
        }
        /// <summary>
        /// Changes a new key item only when the owning layout has several child layouts. The item
        /// then takes its value from a fixed-data entry instead of a data length. Example: printLen
        /// 6 registers "000000". A negative printLen would make the string constructor throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void MakeChildLayoutMuiltTableKeyItem(TextItem txt)
        {
            if (!owner.owner.HasMultiChildLayout())
                return;
            if(txt.IsDataSource(DataSource.Input))
            {
                // Subtracts 1 from the flag value once the Input test has passed.
                txt.item.dataSource -= 1;
            }
            txt.item.dataLen = 0;
            txt.item.extendFlag = 1;
            txt.item.extendDataSource = DataSource.Fix;
            string fixData = new string('0', txt.item.printLen);
            // Stores the number returned for the fixed data so the extended Fix source can find
            // its text.
            txt.item.fixDataNo = owner.AddAFixData(fixData);
        }

        /// <summary>
        /// 检查控件连接数据元是否要求进行日付计算式对应格式的验证。
        /// </summary>
        /// <param name="ds">日付计算式时的连接数据元。</param>
        /// <param name="mathItems">日付计算式里的两个数据元名称。</param>
        /// <param name="isShowMsg">出现故障时，是否显示故障弹出窗口。</param>
        /// <returns>若要求验证日付计算式的格式，则验证格式是否正确，返回验证的结果（true：正常，false：故障）；若不要求验证，则返回true：正常。</returns>
        public bool CheckDateMathFormat(DataSource ds, KeyValuePair<string, string> mathItems, bool isShowMsg)
        {
            // Without an owner there is nothing to look up, so the check passes.
            if (owner == null)
                return true;
            var mi = mathItems;
            // In the Math case, when both named items are date items, the first is YMD and the
            // second is Date, both must pass CheckFormatYMD. Once that combination matches, the
            // result is final and the check below is skipped.
            if (ds == DataSource.Math)
            {
                // Items are looked up by id in the owner's collection. A missing item is not a
                // DateTimeItem, so the type test fails.
                var l1 = owner.items[mi.Key];
                var l2 = owner.items[mi.Value];
                if (l1 is DateTimeItem && l2 is DateTimeItem)
                {
                    var t1 = l1 as DateTimeItem;
                    var t2 = l2 as DateTimeItem;
                    if (t1.item.timeType == TimeType.YMD && t2.item.timeType == TimeType.Date)
                    {
                        if ((!t1.CheckFormatYMD()) || (!t2.CheckFormatYMD()))
                        {
                            if (isShowMsg)
                            {
                                // The message box appears only when isShowMsg is true; the false
                                // result is returned either way.
                                MessageBox.Show("日付種類設定エラー", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            return false;
                        }
                        return true;
                    }
                }
            }
            // This part applies only when this item is itself a date item. The item named by the
            // first key of mathItems must then pass CheckFormatYMD whenever its type is Date.
            if (this is DateTimeItem)
            {
                var li1 = this as DateTimeItem;
                var l1 = owner.items[mi.Key];
                var l2 = owner.items[mi.Value];
                if (l1 is DateTimeItem)
                {
                    var t1 = l1 as DateTimeItem;
                    if (t1.item.timeType == TimeType.Date)
                    {
                        if (!t1.CheckFormatYMD())
                        {
                            if (isShowMsg)
                            {
                                MessageBox.Show("日付種類設定エラー", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 解除本控件与它的连接控件之间的连接关系。
        /// </summary>
        public void RemoveLink()
        {
            // Only items whose link parentItemKey equals this item's id are changed. Without an
            // owner the call does nothing.
            if (owner == null)
                return;
            Preset pr = owner.owner.owner.owner.presetManager.GetPreset(owner.owner.header.id);
            var lib = owner.items;
            foreach (var li in lib)
            {
                // An item whose primary source was a link becomes a plain input item. Its dataLen
                // is set to printLen, it is added as a preset column when a preset exists, and its
                // link is cleared.
                if (li.IsDataSource(DataSource.Link))
                {
                    if (li.itemBase.link.parentItemKey == itemBase.id)
                    {
                        if (li is PriceItem)
                        {
                            var pr1 = li as PriceItem;
                            // Price items that had the extra R print length get it taken off
                            // before they become input items.
                            if (pr1.IsPrintLenAddR())
                            {
                                pr1.PrintLenSubR();
                            }
                        }
                        li.itemBase.dataSource = DataSource.Input;
                        li.itemBase.dataLen = li.itemBase.printLen;
                        if (pr != null)
                        {
                            pr.AddColumn(li.itemBase.id, li.itemBase.caption);
                        }
                        li.itemBase.link.parentItemKey = "";
                        li.itemBase.link.offset = 0;
                    }
                }
                // This step runs after the primary step has cleared parentItemKey. An item whose
                // primary and extended sources are both Link is therefore handled only by the
                // block above.
                if (li.IsExtendDataSource(DataSource.Link))
                {
                    if (li.itemBase.link.parentItemKey == itemBase.id)
                    {
                        // extendFlag 1 returns the item to Input | Table with no extended source
                        // and adds a preset column. extendFlag 2 only drops the extended source.
                        // Any other flag value keeps the extended settings, but the link is still
                        // cleared.
                        if (li.itemBase.extendFlag == 1)
                        {
                            li.itemBase.dataSource = DataSource.Input | DataSource.Table;
                            li.itemBase.dataLen = li.itemBase.printLen;
                            if (pr != null)
                            {
                                pr.AddColumn(li.itemBase.id, li.itemBase.caption);
                            }
                            li.itemBase.extendDataSource = DataSource.None;
                            li.itemBase.extendFlag = 0;
                        }
                        if (li.itemBase.extendFlag == 2)
                        {
                            li.itemBase.extendFlag = 0;
                            li.itemBase.extendDataSource = DataSource.None;
                        }
                        li.itemBase.link.parentItemKey = "";
                        li.itemBase.link.offset = 0;
                    }
                }
            }
        }

        public bool IsDiscountHideInputItem()
        {
            // Membership is tested by item id against a constant list.
            return neoXConst.discount_hide_inputItemId.Contains(itemBase.id);
        }

        /// <summary>
        /// Default font type for items; subclasses may return another.
        /// </summary>
        public virtual CreateFontType GetItemCreateFontType()
        {
            return CreateFontType.Text;
        }

        public static DataSource oldDataSource = DataSource.None;

        /// <summary>
        /// Shared by every item in the process. It holds the id of the last key item MakeMultiKey
        /// created, so a later call can find that item again and delete it. It starts empty.
        /// </summary>
        public static string createItemId = "";

        /// <summary>
        /// Writes a separate length-prefixed block that holds only isFixDataLength, in the same
        /// framing as the undo record.
        /// </summary>
        public void WriteTail(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buff = PartnerBuffer.MakeAPartnerBuffer();
            buff.WriteBool(isFixDataLength);
            write.WriteInt((int)buff.Length);
            write.WritePartnerBuffer(buff);
            buff.Dispose();
        }
        /// <summary>
        /// Reads the length prefix and takes the flag from a buffer spanning that many bytes.
        /// </summary>
        public void ReadTail(PartnerBuffer read, EncodeTransfer et)
        {
            int logLen = read.ReadInt();
            var buff = PartnerBuffer.MakeAPartnerBuffer(read, logLen, false);
            isFixDataLength = buff.ReadBool();
            buff.Dispose();
        }

        /// <summary>
        /// Resets both voice ids to 0; subclasses may clear more.
        /// </summary>
        public virtual void ClearVoice()
        {
            itemBase.voiceInId = 0;
            itemBase.voiceOutId = 0;
        }
    }
}
