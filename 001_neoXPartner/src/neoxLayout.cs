/*
 * Models layout data as items, a layout header, discount, beef and master sections, and child
 * layouts. Each class offers Copy/CopyTo deep copies, a field-by-field Equals, and paired
 * Write/Read methods whose field order and widths must match exactly. neoXLayout.Write writes the
 * header record first, then one optional section record chosen by header.type, then the child
 * layouts. neoXLayout.Read dispatches each record on the type tag that begins it and creates child
 * layouts on demand. GetWriteDataCount gives the record count that Read expects as its dataCount,
 * and FromNeo7 methods convert from neo7 counterparts.
 */
using System.Collections.Generic;

namespace neoXPartner
{
	/// <summary>
	/// 전표에 쓰이는 세율 계산을 위한 아이템
	/// </summary>
	public class neoXSpecialItem : neoXItemBase
	{
		/// <summary>
		/// specialType selects which sub-data is meaningful; in Equals, Write and Read only Tax
		/// carries extra data, held in tax.
		/// </summary>
		public SpecialItemTypeEnum specialType = SpecialItemTypeEnum.None;
		public neoXTaxItem tax = new neoXTaxItem();

		public neoXSpecialItem()
		{
			type = ItemType.SpecialItem;
		}

		/// <summary>
		/// Copies the base fields through base.CopyTo, then gives sp a fresh copy of tax so the two
		/// items never share a tax object.
		/// </summary>
		public void CopyTo(neoXSpecialItem sp)
		{
			base.CopyTo(sp);
			sp.specialType = specialType;
			sp.tax = tax.Copy();
		}

		public neoXSpecialItem Copy()
		{
			neoXSpecialItem sp = new neoXSpecialItem();
			CopyTo(sp);
			return sp;
		}

		/// <summary>
		/// Requires the base comparison to pass and the same specialType; tax settings are compared
		/// only when the type is Tax, so two items of another type with different tax contents
		/// still count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!base.Equals(obj)) return false;
			neoXSpecialItem sp = obj as neoXSpecialItem;
			if (sp == null) return false;

			if (sp.specialType != specialType) return false;
			switch (specialType)
			{
				case SpecialItemTypeEnum.Tax:
					if (!sp.tax.Equals(tax)) return false;
					break;
			}

			return true;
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
		/// Writes the base record first, then a separate nested block holding specialType as an
		/// int, followed by the tax data only for Tax. Read consumes the same layout, so a new
		/// type-specific payload needs a matching case in both switches.
		/// </summary>
		public override void Write(PartnerBuffer write, EncodeTransfer et)
		{
			base.Write(write, et);
			// A scratch buffer collects the item-specific part so it can be appended to write as
			// one unit by WritePartnerBuffer.
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(256);
			buf.WriteInt((int)specialType);
			switch (specialType)
			{
				case SpecialItemTypeEnum.Tax:
					tax.Write(buf, et);
					break;
			}
			write.WritePartnerBuffer(buf);
			buf.Dispose();
		}

		public override void Read(PartnerBuffer read, EncodeTransfer et)
		{
			base.Read(read, et);
			PartnerBuffer r = PartnerBuffer.MakeAPartnerBuffer(read, 256, false);
			// The tag read here decides whether tax data follows; a non-Tax value leaves tax with
			// its current contents.
			specialType = (SpecialItemTypeEnum)r.ReadInt();
			switch (specialType)
			{
				case SpecialItemTypeEnum.Tax:
					tax.Read(r, et);
					break;
			}
			r.Dispose();
		}

		public void FromNeo7Item(neo7SpecialItem sp)
		{
			base.FromNeo7Item(sp);
			specialType = sp.specialType;
			tax.FromNeo7TaxItem(sp.tax);
		}

		/// <summary>
		/// tax is converted regardless of specialType, unlike Write, which serialises it only for
		/// Tax.
		/// </summary>
		public neo7SpecialItem ToNeo7Item()
		{
			neo7SpecialItem sp = new neo7SpecialItem();
			base.ToNeo7Item(sp);
			sp.specialType = specialType;
			sp.tax = tax.ToNeo7TaxItem();
			return sp;
		}
	}

	/// <summary>
	/// Holds the alignment and font of a tax entry; its serialised block is built in a buffer sized
	/// by size.
	/// </summary>
	public class neoXTaxItem
	{
		public neoXItemAlign align = new neoXItemAlign();
		public neoXItemFont myFont = new neoXItemFont();
		public const int size = 88;

		public void Write(PartnerBuffer write, EncodeTransfer et)
		{
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);

			// Eight leading bytes go before the alignment; Read skips exactly eight bytes with
			// ReadByteArray, which keeps align and myFont at the same offsets on both sides.
			buf.WriteReverse(8);
			align.Write(buf);
			myFont.Write(buf);

			write.WritePartnerBuffer(buf);
			buf.Dispose();
		}

		public void Read(PartnerBuffer read, EncodeTransfer et)
		{
			PartnerBuffer r = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
			r.ReadByteArray(8, false);
			align.Read(r);
			myFont.Read(r);
			r.Dispose();
		}

		/// <summary>
		/// A reference-equal object short-circuits to true; otherwise both align and myFont must
		/// match.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (base.Equals(obj)) return true;
			neoXTaxItem itm = obj as neoXTaxItem;
			if (itm == null) return false;
			if (!itm.align.Equals(align)) return false;
			if (!itm.myFont.Equals(myFont)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Replaces the target's align and myFont with new copies rather than sharing the
		/// instances.
		/// </summary>
		public void CopyTo(neoXTaxItem tax)
		{
			tax.align = align.Copy();
			tax.myFont = myFont.Copy();
		}

		public neoXTaxItem Copy()
		{
			neoXTaxItem tax = new neoXTaxItem();
			CopyTo(tax);
			return tax;
		}

		public void FromNeo7TaxItem(neo7TaxItem tax)
		{
			align.FromNeo7ItemAlign(tax.align);
			myFont.FromNeo7ItemFont(tax.myFont);
		}

		public neo7TaxItem ToNeo7TaxItem()
		{
			neo7TaxItem tax = new neo7TaxItem();
			tax.align = align.ToNeo7ItemAlign();
			tax.myFont = myFont.ToNeo7ItemFont();
			return tax;
		}
	}

	public class neoXTextItem : neoXItemBase
	{
		/// <summary>
		/// The four sub-objects are created in the constructor and replaced by copies in CopyTo;
		/// Write, Read and Equals use them without null checks.
		/// </summary>
		public neoXItemTextBox textBox = null;
		public neoXItemAlign align = null;
		public neoXItemNumberRing numberRing = null;
		public neoXItemFont myFont = null;
		public bool isTextBox = false;
		public bool isHri = false;
		public bool isHalfToFull = false;
		public bool isZeroAlignWhenNumber = false;
		public bool isCancelZeroAlignWhenNumberPrint = false;			// 숫자 입력시 강제 자릿수 맞추기 해제시 출력 자릿수 도 해제하기
		public string linkDateId = "";
		public string taxId = "";
		public string fixCDBarId = "";
		public bool isUseTextFontControl = false;
		public byte highLightPrintId = 0;								// 강조 인쇄 기능
		public byte autoFontId = 0;										// Auto font option 기능
		public short voiceInput = 0;									// 음성입력 자동종료 기능 용
		
		/// <summary>
		/// Sets the defaults for a new input text item: dataLen 60 with printLen following it, a
		/// default font number and width, all character sets allowed, and the printer size check
		/// turned off.
		/// </summary>
		public neoXTextItem()
		{
			textBox = new neoXItemTextBox();
			align = new neoXItemAlign();
			numberRing = new neoXItemNumberRing();
			myFont = new neoXItemFont();
			isHri = false;
			linkDateId = "";
			isHalfToFull = false;
			isZeroAlignWhenNumber = false;
			isTextBox = false;
			type = ItemType.Text;
			dataSource = DataSource.Input;
			dataLen = 60;
			printLen = dataLen;
			taxId = "";
			myFont.fontNo = 1105;
			align.width = 289;
			dataSet = ItemDataSet.All;
			isNotCheckPrintSizeInPrinter = true;
		}

		/// <summary>
		/// Deep-copies the four sub-objects and copies every scalar setting, including
		/// highLightPrintId, autoFontId and voiceInput.
		/// </summary>
		public void CopyTo(neoXTextItem txt)
		{
			base.CopyTo(txt);
			txt.highLightPrintId = highLightPrintId;
			txt.textBox = textBox.Copy();
			txt.align = align.Copy();
			txt.numberRing = numberRing.Copy();
			txt.myFont = myFont.Copy();
			txt.isHri = isHri;
			txt.linkDateId = linkDateId;
			txt.isHalfToFull = isHalfToFull;
			txt.isZeroAlignWhenNumber = isZeroAlignWhenNumber;
			txt.isTextBox = isTextBox;
			txt.taxId = taxId;
			txt.isUseTextFontControl = isUseTextFontControl;
			txt.fixCDBarId = fixCDBarId;
			txt.autoFontId = autoFontId;
			txt.isCancelZeroAlignWhenNumberPrint = isCancelZeroAlignWhenNumberPrint;
			txt.voiceInput = voiceInput;
		}

		public neoXTextItem Copy()
		{
			neoXTextItem txt = new neoXTextItem();
			CopyTo(txt);
			return txt;
		}

		public override bool Equals(object obj)
		{
			if (!base.Equals(obj)) return false;
			neoXTextItem txt = obj as neoXTextItem;
			if (txt == null) return false;

			if (txt.highLightPrintId != highLightPrintId) return false;
			if (!txt.textBox.Equals(textBox)) return false;
			if (!txt.align.Equals(align)) return false;
			// The number-ring settings are compared only when at least one side has a non-zero
			// ring type. Example: two rings that both have type 0 but differ in other fields still
			// pass this check.
			if (txt.numberRing.type != 0 || numberRing.type != 0)
			{
				if (!txt.numberRing.Equals(numberRing)) return false;
			}
			if (!txt.myFont.Equals(myFont)) return false;
			if (txt.isHri != isHri) return false;
			if (txt.linkDateId != linkDateId) return false;
			if (txt.isHalfToFull != isHalfToFull) return false;
			if (txt.isZeroAlignWhenNumber != isZeroAlignWhenNumber) return false;
			if (txt.isTextBox != isTextBox) return false;
			if (txt.taxId != taxId) return false;
			if (txt.isUseTextFontControl != isUseTextFontControl) return false;
			if (txt.fixCDBarId != fixCDBarId) return false;
			if (txt.autoFontId != autoFontId) return false;
			if (txt.isCancelZeroAlignWhenNumberPrint != isCancelZeroAlignWhenNumberPrint) return false;
			if (txt.voiceInput != voiceInput) return false;
			return true;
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
		/// The field order here is the serialised format; Read must read the same fields in the
		/// same order with the same widths, so any new field has to be added at the same position
		/// in both.
		/// </summary>
		public override void Write(PartnerBuffer write, EncodeTransfer et)
		{
			base.Write(write, et);
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(256);
			textBox.Write(buf);
			align.Write(buf);
			numberRing.Write(buf);
			myFont.Write(buf);

			buf.WriteBool(isTextBox);
			buf.WriteBool(isHri);

			// Each id takes a fixed 4-byte ASCII slot, matched by ReadAsciiString(4) in Read.
			buf.WriteAsciiString(linkDateId, 4);
			buf.WriteAsciiString(taxId, 4);
			buf.WriteBool(isHalfToFull);
			buf.WriteBool(isZeroAlignWhenNumber);
			buf.WriteBool(isCancelZeroAlignWhenNumberPrint);
			buf.WriteAsciiString(fixCDBarId, 4);
			buf.WriteBool(isUseTextFontControl);
			buf.WriteByte(highLightPrintId);
			buf.WriteByte(autoFontId);
			buf.WriteShort(voiceInput);		//음성입력 자동종료. 2015년2월16일 이전에는 전부 0이엿으므로 이상하면 값체크 바람.

			write.WritePartnerBuffer(buf);
			buf.Dispose();
		}

		public override void Read(PartnerBuffer read, EncodeTransfer et)
		{
			base.Read(read, et);
			PartnerBuffer r = PartnerBuffer.MakeAPartnerBuffer(read, 256, false);
			textBox.Read(r);
			align.Read(r);
			numberRing.Read(r);
			myFont.Read(r);

			isTextBox = r.ReadBool();
			isHri = r.ReadBool();

			linkDateId = r.ReadAsciiString(4);
			taxId = r.ReadAsciiString(4);
			isHalfToFull = r.ReadBool();
			isZeroAlignWhenNumber = r.ReadBool();
			isCancelZeroAlignWhenNumberPrint = r.ReadBool();
			fixCDBarId = r.ReadAsciiString(4);
			isUseTextFontControl = r.ReadBool();
			highLightPrintId = r.ReadByte();
			autoFontId = r.ReadByte();
			voiceInput = r.ReadShort();
			r.Dispose();

			// After reading, dataSet is normalised: All and exactly Number are kept, and any other
			// value is replaced by Number | Mark | Letter. Example: a stored value of Letter alone
			// comes back as Number | Mark | Letter.
			if (dataSet != ItemDataSet.All)
			{
				if (dataSet == ItemDataSet.Number)
				{
				}
				else
				{
					dataSet = ItemDataSet.Number |
								ItemDataSet.Mark |
								ItemDataSet.Letter;
				}
			}
		}

		/// <summary>
		/// The number ring is rebuilt from two neo7 parts, numberRing and numberRingAdd. voiceInput
		/// is not set here and keeps its current value.
		/// </summary>
		public void FromNeo7Item(neo7TextItem txt)
		{
			base.FromNeo7Item(txt);
			highLightPrintId = txt.highLightPrintId;
			textBox.FromNeo7ItemTextBox(txt.textBox);
			align.FromNeo7ItemAlign(txt.align);
			numberRing.FromNeo7ItemNumberRing(txt.numberRing, txt.numberRingAdd);
			myFont.FromNeo7ItemFont(txt.myFont);

			isTextBox = txt.isTextBox;
			isHri = txt.isHri;

			linkDateId = txt.linkDateId;
			isHalfToFull = txt.isHalfToFull;
			isZeroAlignWhenNumber = txt.isZeroAlignWhenNumber;
			taxId = txt.taxId;
			isUseTextFontControl = txt.isUseTextFontControl;
			fixCDBarId = txt.fixCDBarId;
			autoFontId = txt.autoFontId;
			isCancelZeroAlignWhenNumberPrint = txt.isCancelZeroAlignWhenNumberPrint;
		}

		public neo7TextItem ToNeo7Item()
		{
			neo7TextItem txt = new neo7TextItem();
			base.ToNeo7Item(txt);

			neo7ItemNumberRing ring;
			neo7ItemNumberRingAdd ringAdd;

			// Splits the single number-ring object back into the two neo7 parts, which are
			// assigned to txt.numberRing and txt.numberRingAdd below.
			numberRing.ToNeo7ItemNumberRing(out ring, out ringAdd);
			txt.highLightPrintId = highLightPrintId;
			txt.textBox = textBox.ToNeo7ItemTextBox();
			txt.align = align.ToNeo7ItemAlign();
			txt.numberRing = ring;
			txt.myFont = myFont.ToNeo7ItemFont();

			txt.isHri = isHri;

			txt.linkDateId = linkDateId;
			txt.isHalfToFull = isHalfToFull;
			txt.isZeroAlignWhenNumber = isZeroAlignWhenNumber;
			txt.isTextBox = isTextBox;
			txt.taxId = taxId;
			txt.isUseTextFontControl = isUseTextFontControl;
			txt.fixCDBarId = fixCDBarId;
			txt.numberRingAdd = ringAdd;
			txt.autoFontId = autoFontId;
			txt.isCancelZeroAlignWhenNumberPrint = isCancelZeroAlignWhenNumberPrint;

			return txt;
		}
	}

	/// <summary>
	/// Aggregates a header, the discount, beef and master sections and the child layouts, and
	/// serialises them as a sequence of records.
	/// </summary>
	public class neoXLayout
	{
		public neoXLayoutHeader header = new neoXLayoutHeader();
		public neoXLayoutDiscount discount = new neoXLayoutDiscount();
		public neoXLayoutBeef beef = new neoXLayoutBeef();
		public neoXLayoutMaster master = new neoXLayoutMaster();
		public List<neoXChildLayout> childLayouts = new List<neoXChildLayout>();

		/// <summary>
		/// Linear search by cid that returns the first child with that cid, or null when none
		/// matches; Read uses the null result to decide whether to create a child.
		/// </summary>
		public neoXChildLayout this[int cid]
		{
			get
			{
				foreach (neoXChildLayout c in childLayouts)
				{
					if (c.cid == cid) return c;
				}
				return null;
			}
		}

		public neoXLayout Copy()
		{
			neoXLayout lyt = new neoXLayout();
			CopyTo(lyt);
			return lyt;
		}

		/// <summary>
		/// Replaces the target's sections with copies and rebuilds its child list from copies whose
		/// owner points at the target, so copied children never refer back to this layout.
		/// </summary>
		public void CopyTo(neoXLayout lyt)
		{
			lyt.header = header.Copy();
			lyt.discount = discount.Copy();
			lyt.beef = beef.Copy();
			lyt.master = master.Copy();
			lyt.childLayouts.Clear();
			foreach (neoXChildLayout c in childLayouts)
			{
				neoXChildLayout childLayout = c.Copy();
				childLayout.owner = lyt;
				lyt.childLayouts.Add(childLayout);
			}
		}

		public override bool Equals(object obj)
		{
			// The same reference gives true; otherwise all sections must match and the child
			// layouts must match pairwise in list order, so the same children in a different order
			// are unequal.
			if (base.Equals(obj)) return true;
			neoXLayout lyt = obj as neoXLayout;
			if (lyt == null) return false;

			if (!lyt.header.Equals(header)) return false;
			if (!lyt.discount.Equals(discount)) return false;
			if (!lyt.beef.Equals(beef)) return false;
			if (!lyt.master.Equals(master)) return false;

			if (lyt.childLayouts.Count != childLayouts.Count) return false;

			for (int i = 0; i < childLayouts.Count; i++)
			{
				if (!childLayouts[i].Equals(lyt.childLayouts[i])) return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			if (childLayouts.Count <= 0)
			{
				return "ChildLayout: 0";
			}
			else
			{
				return string.Format("{0}({1}): {2}, LayoutCount - {3}", header.caption, header.id, header.type, childLayouts.Count);
			}
		}
		
		/// <summary>
		/// Counts the records that Write produces and Read expects: one for the header, one more
		/// when header.type is Discount, Beef or MasterLayout, plus each child's own count.
		/// Example: a MasterLayout with two children reporting 3 each gives 1 + 1 + 6 = 8.
		/// </summary>
		public int GetWriteDataCount()
		{
			int count = 1; // header
			if (header.type == LayoutType.Discount) ++count; // discount
			if (header.type == LayoutType.Beef) ++count; // beef
			if (header.type == LayoutType.MasterLayout) ++count; // master
			foreach (neoXChildLayout child in childLayouts)
			{
				count += child.GetWriteDataCount();
			}
			return count;
		}

		/// <summary>
		/// dataCount must equal the number of records in the stream, as given by GetWriteDataCount
		/// on the writing side. Each record starts with its byte length and then an int type tag.
		/// </summary>
		public void Read(PartnerBuffer read, EncodeTransfer et, int dataCount)
		{

			for (int i = 0; i < dataCount; i++)
			{
				int writeSize = read.ReadInt();
				int dataType = read.ReadInt();
				// Steps back over the type tag so the sub-buffer starts at the tag; header.Read
				// then discards that leading int itself.
				read.Position -= 4;
				PartnerBuffer r = read.ReadPartnerBuffer(writeSize, false);
				switch (dataType)
				{
					case 1: header.Read(r, et); break;
					case 2: discount.Read(r, et); break;
					case 3: beef.Read(r, et); break;
					case 4: master.Read(r, et); break;
					default:
						{
							// Any other tag names a child layout. Integer division by 100 followed
							// by multiplying by 100 gives its cid, so tags 213 and 250 both go to
							// the child with cid 200, which is created and owned by this layout if
							// it does not exist yet.
							int cid = (dataType / 100) * 100;
							neoXChildLayout c = this[cid];
							if (c == null)
							{
								c = new neoXChildLayout();
								c.cid = cid;
								c.owner = this;
								childLayouts.Add(c);
							}
							c.ReadData(r, et);
						}

						break;
				}
				r.Dispose();
			}
		}

		/// <summary>
		/// Each header and section record is preceded by its byte length as an int, which Read
		/// consumes first.
		/// </summary>
		public void Write(PartnerBuffer write, EncodeTransfer et)
		{
			PartnerBuffer buf;
			buf = PartnerBuffer.MakeAPartnerBuffer();
			// childLayoutCount is refreshed from the list just before writing; the byte cast keeps
			// only the low eight bits of the count.
			header.childLayoutCount = (byte)childLayouts.Count;
			header.Write(buf, et);
			write.WriteInt((int)buf.Length);
			write.WritePartnerBuffer(buf);
			buf.Dispose();

			if (header.type == LayoutType.Discount)
			{
				buf = PartnerBuffer.MakeAPartnerBuffer();
				discount.Write(buf, et);
				write.WriteInt((int)buf.Length);
				write.WritePartnerBuffer(buf);
				buf.Dispose();
			}
			if (header.type == LayoutType.Beef)
			{
				buf = PartnerBuffer.MakeAPartnerBuffer();
				beef.Write(buf, et);
				write.WriteInt((int)buf.Length);
				write.WritePartnerBuffer(buf);
				buf.Dispose();
			}
			if (header.type == LayoutType.MasterLayout)
			{
				buf = PartnerBuffer.MakeAPartnerBuffer();
				master.Write(buf, et);
				write.WriteInt((int)buf.Length);
				write.WritePartnerBuffer(buf);
				buf.Dispose();
			}

			// Children are written with cids taken from neoXConst.layout_cids by list position,
			// and their own cids are restored afterwards. The stream therefore numbers children by
			// order while the objects keep their in-memory ids. Example: children with cids 700
			// and 300 are written using layout_cids[0] and layout_cids[1].
			List<int> origCids = new List<int>();
			for (int i = 0; i < childLayouts.Count; ++i)
			{
				neoXChildLayout child = childLayouts[i];
				origCids.Add(child.cid);
				child.cid = neoXConst.layout_cids[i];
			}

			foreach (neoXChildLayout child in childLayouts)
			{
				child.Write(write, et);
			}

			for (int i = 0; i < childLayouts.Count; ++i)
			{
				neoXChildLayout child = childLayouts[i];
				child.cid = origCids[i];
			}
		}

		/// <summary>
		/// The header and the master section both come from the header of lyt.layouts[0], so that
		/// list must not be empty. Each neo7 child becomes a new child layout owned by this layout,
		/// replacing any existing children.
		/// </summary>
		public void FromNeo7Layout(neo7Layout lyt)
		{
			header = new neoXLayoutHeader();
			header.FromNeo7LayoutHeader(lyt.layouts[0].header);

			discount.FromNeo7LayoutDiscount(lyt.discount);
			beef.FromNeo7LayoutBeef(lyt.beef);
			master.FromNeo7LayoutHeader(lyt.layouts[0].header);

			childLayouts.Clear();

			foreach (neo7ChildLayout c in lyt.layouts)
			{
				neoXChildLayout childLayout = new neoXChildLayout();
				childLayout.owner = this;
				childLayout.FromNeo7ChildLayout(c);
				childLayouts.Add(childLayout);
			}
		}

		public neo7Layout ToNeo7Layout()
		{
			return null;
		}

		#region XML Serialize

		public neoXLayout CopyToXMLWriterObject()
		{
			return null;
		}

		public neoXLayout CopyFromXMLReadObject()
		{
			return null;
		}

		#endregion
	}

	/// <summary>
	/// Layout-level settings, written as the first record of a layout into a buffer sized by size.
	/// </summary>
	public class neoXLayoutHeader
	{
		private const int size = 512;
		public int id = 0;
		public DataSystemEnum dataSystem = DataSystemEnum.None;
		public string caption = "";
		public LayoutType type = LayoutType.None;
		public int presetSize = 0;
		public int userPresetLen = 0;
		public string keyItem = "", keyBarcodeItem = "", indexItemId = "";
		public string departmentItem = "";
		public string filterItem = "";
		public int logId = 0;
		public int userDefineValue = 0;
		public int tag = 0;
		public bool isManualLayoutNo = false;
		public byte customLayoutAfterPrint = 0;
		public bool isftpColumnHeader = false;
		public byte ftpMode = 0;
		public string ftpFile = "";
		public byte childLayoutCount = 0;
		public ChildLayoutType childLayoutType = ChildLayoutType.Formula;
		/// <summary>
		/// Sixteen type/length pairs that Write and Read interleave as type, length; Equals and
		/// CopyTo index the other header's arrays using this header's array length.
		/// </summary>
		public byte[] presetExtType = new byte[16];
		public byte[] presetExtLength = new byte[16];
		public int linkTableId = 0;

		public override bool Equals(object obj)
		{
			// The same reference gives true; otherwise every field must match, including each byte
			// of both preset arrays.
			if (base.Equals(obj)) return true;
			neoXLayoutHeader header = obj as neoXLayoutHeader;
			if (header == null) return false;
			if (header.id != id) return false;
			if (header.dataSystem != dataSystem) return false;
			if (header.caption != caption) return false;
			if (header.type != type) return false;
			if (header.presetSize != presetSize) return false;
			if (header.userPresetLen != userPresetLen) return false;
			if (header.keyItem != keyItem) return false;
			if (header.keyBarcodeItem != keyBarcodeItem) return false;
			if (header.indexItemId != indexItemId) return false;
			if (header.departmentItem != departmentItem) return false;
			if (header.filterItem != filterItem) return false;
			if (header.logId != logId) return false;
			if (header.userDefineValue != userDefineValue) return false;
			if (header.tag != tag) return false;
			if (header.isManualLayoutNo != isManualLayoutNo) return false;
			if (header.customLayoutAfterPrint != customLayoutAfterPrint) return false;
			if (header.isftpColumnHeader != isftpColumnHeader) return false;
			if (header.ftpMode != ftpMode) return false;
			if (header.ftpFile != ftpFile) return false;
			if (header.childLayoutCount != childLayoutCount) return false;
			if (header.childLayoutType != childLayoutType) return false;
			for (int i = 0; i < presetExtType.Length; i++)
			{
				if (header.presetExtType[i] != presetExtType[i]) return false;
			}
			for (int i = 0; i < presetExtLength.Length; i++)
			{
				if (header.presetExtLength[i] != presetExtLength[i]) return false;
			}
			if (header.linkTableId != linkTableId) return false;
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("{0}  -{1}   -{2} ", id, caption, type);
		}

		/// <summary>
		/// Copies the preset arrays element by element into the target's existing arrays, so the
		/// two headers do not share array instances; the target arrays need at least this header's
		/// length.
		/// </summary>
		public void CopyTo(neoXLayoutHeader header)
		{
			header.id = id;
			header.dataSystem = dataSystem;
			header.caption = caption;
			header.type = type;
			header.presetSize = presetSize;
			header.userPresetLen = userPresetLen;
			header.keyItem = keyItem;
			header.keyBarcodeItem = keyBarcodeItem;
			header.indexItemId = indexItemId;
			header.departmentItem = departmentItem;
			header.filterItem = filterItem;
			header.logId = logId;
			header.userDefineValue = userDefineValue;
			header.tag = tag;
			header.isManualLayoutNo = isManualLayoutNo;
			header.customLayoutAfterPrint = customLayoutAfterPrint;
			header.isftpColumnHeader = isftpColumnHeader;
			header.ftpMode = ftpMode;
			header.ftpFile = ftpFile;
			header.childLayoutCount = childLayoutCount;
			header.childLayoutType = childLayoutType;
			presetExtType.CopyTo(header.presetExtType, 0);
			presetExtLength.CopyTo(header.presetExtLength, 0);
			header.linkTableId = linkTableId;
		}

		public neoXLayoutHeader Copy()
		{
			neoXLayoutHeader header = new neoXLayoutHeader();
			CopyTo(header);
			return header;
		}

		public void Write(PartnerBuffer write, EncodeTransfer et)
		{
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);
			// The leading 1 is the record type tag that neoXLayout.Read dispatches to header.Read.
			buf.WriteInt(1);
			buf.WriteInt(id);
			buf.WriteInt((int)dataSystem);
			// caption and ftpFile are written with et at a width of 32, matched by ReadString(et,
			// 32) in Read.
			buf.WriteString(caption, et, 32);
			buf.WriteInt((int)type);
			buf.WriteInt(presetSize);
			buf.WriteInt(userPresetLen);
			buf.WriteAsciiString(keyItem, 4);
			buf.WriteAsciiString(keyBarcodeItem, 4);
			buf.WriteAsciiString(indexItemId, 4);
			buf.WriteAsciiString(departmentItem, 4);
			buf.WriteAsciiString(filterItem, 4);
			buf.WriteInt(logId);
			buf.WriteInt(userDefineValue);
			buf.WriteInt(tag);
			buf.WriteBool(isManualLayoutNo);
			buf.WriteByte(customLayoutAfterPrint);
			buf.WriteBool(isftpColumnHeader);
			buf.WriteByte(ftpMode);
			buf.WriteString(ftpFile, et, 32);
			buf.WriteByte(childLayoutCount);
			buf.WriteByte((byte)childLayoutType);
			// Read consumes this slot with a discarded ReadInt before the preset pairs, so a
			// change here must be matched there.
			buf.WriteReverse(4);
			for (int i = 0; i < presetExtType.Length; i++)
			{
				buf.WriteByte(presetExtType[i]);
				buf.WriteByte(presetExtLength[i]);
			}
			buf.WriteInt(linkTableId);

			write.WritePartnerBuffer(buf);
			buf.Dispose();
		}

		public void Read(PartnerBuffer read, EncodeTransfer et)
		{
			PartnerBuffer r = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
			// Discards the type tag that Write put first.
			r.ReadInt();
			id = r.ReadInt();
			dataSystem = (DataSystemEnum)r.ReadInt();
			caption = r.ReadString(et, 32);
			type = (LayoutType)r.ReadInt();
			presetSize = r.ReadInt();
			userPresetLen = r.ReadInt();
			keyItem = r.ReadAsciiString(4);
			keyBarcodeItem= r.ReadAsciiString(4);
			indexItemId= r.ReadAsciiString(4);
			departmentItem = r.ReadAsciiString(4);
			filterItem= r.ReadAsciiString(4);
			logId = r.ReadInt();
			userDefineValue = r.ReadInt();
			tag = r.ReadInt();
			isManualLayoutNo = r.ReadBool();
			customLayoutAfterPrint = r.ReadByte();
			isftpColumnHeader = r.ReadBool();
			ftpMode = r.ReadByte();
			ftpFile = r.ReadString(et, 32);
			childLayoutCount = r.ReadByte();
			childLayoutType = (ChildLayoutType)r.ReadByte();
			r.ReadInt();
			for (int i = 0; i < presetExtType.Length; i++)
			{
				presetExtType[i] = r.ReadByte();
				presetExtLength[i] = r.ReadByte();
			}
			linkTableId = r.ReadInt();
			r.Dispose();
		}

		public void ToNeo7LayoutHeader(neo7LayoutHeader header)
		{
		}

		/// <summary>
		/// dataSystem is reset to None. departmentItem, filterItem and childLayoutCount are not
		/// assigned here, so they keep their current values. The preset arrays are reallocated at
		/// 16 before copying.
		/// </summary>
		public void FromNeo7LayoutHeader(neo7LayoutHeader header)
		{
			id = (int)header.id;
			dataSystem = DataSystemEnum.None;

			caption = header.caption;
			type = header.type;
			presetSize = header.presetSize;
			userPresetLen = header.userPresetLen;
			keyItem = header.keyItem;
			keyBarcodeItem = header.keyBarcodeItem;
			indexItemId = header.indexItemId;
			logId = (int)header.logId;
			userDefineValue = (int)header.userDefineValue;
			tag = (int)header.tag;
			isManualLayoutNo = header.isManualLayoutNo;
			customLayoutAfterPrint = header.customLayoutAfterPrint;
			isftpColumnHeader = header.isftpColumnHeader;
			ftpMode = header.fTPMode;
			ftpFile = header.ftpFile;
			childLayoutType = header.childLayoutType;
			presetExtType = new byte[16];
			presetExtLength = new byte[16];
			header.presetExtType.CopyTo(presetExtType, 0);
			header.presetExtLength.CopyTo(presetExtLength, 0);
			linkTableId = (int)header.linkTableId;
		}

		#region XML Serialize

		public neoXLayoutHeader CopyToXMLWriterObject()
		{
			return null;
		}

		public neoXLayoutHeader CopyFromXMLReadObject()
		{
			return null;
		}

		#endregion
	}
}
