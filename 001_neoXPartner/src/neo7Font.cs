/*
 * Holds one font entry, a numeric code with its byte data. It supports deep copying, field-wise
 * equality and serialization through PartnerBuffer, where Read expects the exact order Write
 * produces.
 */
using System;

namespace neoXPartner 
{
	//폰트 데이터
	public class neo7Font 
	{
		public uint			code	= 0;
		public byte[]		data	= null;

		public neo7Font Copy()
		{
			neo7Font ret = new neo7Font() ;
			CopyTo( ret ) ;
			return ret ;
		}

		public void CopyTo( neo7Font font )
		{
			font.code = code ;
			// A fresh array is allocated so the copy shares no bytes with this instance; data must
			// not be null here.
			font.data = new byte[this.data.Length] ;
			data.CopyTo( font.data, 0 ) ;
		}


		public override bool Equals( object obj )
		{
			if( base.Equals( obj ) ){
				return true ;
			}

			neo7Font info = obj as neo7Font ;
			if( info==null )								return false ;
			if( info.code!=this.code )						return false ;
			if( info.data.Length!=this.data.Length )		return false ;

			for( int i=0 ; i<data.Length ; ++i ) {
				if( info.data[i]!=this.data[i] )			return false ;
			}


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


		public void Read( PartnerBuffer read, EncodeTransfer et )
		{
			// The byte count comes before the code in the buffer, so it is read first and then
			// sets how many data bytes follow.
			UInt32 size = read.ReadUint() ;
			code = read.ReadUint() ;
			data = read.ReadByteArray( size, false ) ;
		}

		public void Write( PartnerBuffer write, EncodeTransfer et )
		{
			write.WriteUint( (UInt32)data.Length ) ;
			write.WriteUint( code ) ;
			write.WriteByteArray( data, false ) ;
		}
	}
}
