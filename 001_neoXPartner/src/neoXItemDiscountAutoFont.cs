/*
 * Holds automatic font-size settings: an on/off flag, a height percentage that defaults to 75, and
 * a font size. Copy creates a new instance and fills it through CopyTo. Equals compares the three
 * values one by one. Write and Read move them through a PartnerBuffer as a bool, a byte and a
 * short, in that fixed order.
 */
using System;

namespace neoXPartner
{
	public class neoXItemDiscountAutoFont
	{
		public short autoSelectFontSize;
		#region function Copy : 복제
		public neoXItemDiscountAutoFont Copy()
		{
			neoXItemDiscountAutoFont af = new neoXItemDiscountAutoFont();
			CopyTo(af);
			return af;
		}
		public void CopyTo(neoXItemDiscountAutoFont af)
		{
			af.isAutoSelectFont = isAutoSelectFont;
			af.percentHeight = percentHeight;
			af.autoSelectFontSize = autoSelectFontSize;
		}
		#endregion

		#region function Equals : 일치하는지
		public override bool Equals(object obj)
		{
			// The same instance matches at once, before any cast or field checks.
			if (base.Equals(obj)) return true;

			neoXItemDiscountAutoFont af = obj as neoXItemDiscountAutoFont;
			if (af == null) return false;

			if (af.isAutoSelectFont != isAutoSelectFont) return false;
			if (af.percentHeight != percentHeight) return false;
			if (af.autoSelectFontSize != autoSelectFontSize) return false;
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
		#endregion

		#region function Write, Read : 서버에 저장하거나 읽는 함수
		public void Write(PartnerBuffer write, EncodeTransfer et)
		{
			write.WriteBool(isAutoSelectFont);
			write.WriteByte(percentHeight);
			write.WriteShort(autoSelectFontSize);
		}

		/// <summary>
		/// Fields must be read in exactly the order Write emitted them, or every later value is
		/// misaligned.
		/// </summary>
		public void Read(PartnerBuffer read, EncodeTransfer et)
		{
			isAutoSelectFont = read.ReadBool();
			percentHeight = read.ReadByte();
			autoSelectFontSize = read.ReadShort();
		}
		#endregion

		#region property isAutoSelectFont : 자동 폰트 사이즈
		public bool isAutoSelectFont = false;
		#endregion
		#region property percentHeight : 비율 폰트 사이즈 (75%)
		// 가로 비율을 쫒아서 결정되니 100%가 되지 않도록 한다.
		public byte percentHeight = 75;
		#endregion
	}
}
