/*
 * Holds the automatic font sizing option for an item discount: whether auto selection is on, a
 * height percentage and the chosen size. Copy, CopyTo and Equals cover all three fields, and Write
 * and Read handle them in the same order.
 */
using System;

namespace neoXPartner 
{
	/// <summary>
	/// ItemDiscount에 대한 Auto Font 옵션
	/// </summary>
	public class neo7ItemDiscountAutoFont 
	{
		public bool	isAutoSelectFont = false;
		/// <summary>
		/// percentHeight에 정의된 비율에 따라 셋팅 할수 있음
		/// </summary>
		public byte percentHeight		= 75;

		/// <summary>
		/// 오토 폰트 사이즈
		/// </summary>
		public UInt16 autoSelectFontSize;

		public neo7ItemDiscountAutoFont Copy() 
		{
			neo7ItemDiscountAutoFont ret = new neo7ItemDiscountAutoFont() ;
			CopyTo( ret ) ;
			return ret ;
		}

		public void CopyTo( neo7ItemDiscountAutoFont af ) 
		{
			af.isAutoSelectFont		= this.isAutoSelectFont ;
			af.percentHeight		= this.percentHeight ;
			af.autoSelectFontSize	= this.autoSelectFontSize ;
		}

		/// <summary>
		/// The same instance returns true at once; otherwise every field must match, so two objects
		/// that differ only in percentHeight (75 versus 80) are unequal.
		/// </summary>
		public override bool Equals( object obj )
		{
			if( base.Equals( obj ) ){
				return true ;
			}

			neo7ItemDiscountAutoFont info = obj as neo7ItemDiscountAutoFont ;
			if( info==null )											return false ;
			if( info.isAutoSelectFont!=this.isAutoSelectFont )			return false ;
			if( info.percentHeight!=this.percentHeight )				return false ;
			if( info.autoSelectFontSize!=this.autoSelectFontSize )		return false ;
			
			return true ;
		}

		public override int GetHashCode()
		{ 
			return base.GetHashCode() ;
		}

		public override string ToString()
		{ 
			return base.ToString() ;
		}

		public void Write( PartnerBuffer write, EncodeTransfer et )
		{
			write.WriteBool( isAutoSelectFont ) ;
			write.WriteByte( percentHeight ) ;
			write.WriteUshort( autoSelectFontSize ) ;
		}

		/// <summary>
		/// Fields are read as a bool, a byte and a ushort, matching Write's order; changing one
		/// side alone would misalign every later read.
		/// </summary>
		public void Read( PartnerBuffer read, EncodeTransfer et )
		{
			isAutoSelectFont = read.ReadBool() ;
			percentHeight = read.ReadByte() ;
			autoSelectFontSize = read.ReadUshort() ;
		}
	}
}
