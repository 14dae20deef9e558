/*
 * Holds a layout id and a preset byte array whose contents this code does not parse, plus a neo7
 * index manager used only during neo7 conversion. It moves this data between neo7 objects, copies
 * and a length-prefixed PartnerBuffer record. Write builds the whole record in a temporary buffer
 * so its length can be written first, and Read uses that prefix to bound everything it consumes.
 */
using neoXPartner;
using System;
using System.Collections.Generic;
using System.IO;

namespace neoXPartner
{
	public class neoXPreset
	{
		public const int headerSize = 64;

		// *****************************************************************************
		// クラス: neoPreset.neo7PresetAdditionData
		//
		/// <summary>
		///	neo6XやFENICSなどの環境では必要としない追加情報を収納
		///	nu6X環境では旧neo7環境でのプリセットの構造と整合を取るためのデータ
		/// </summary>
		// *****************************************************************************
		public class neo7PresetAdditionData
		{
			public neo7PresetIndexManager indexManager = new neo7PresetIndexManager( );
		}

		public int layoutId = 0;	//uintだと-1がDBにinsertできないためintとする
		public neo7PresetAdditionData neo7AddData = new neo7PresetAdditionData( );
		public byte[] preset = new byte[ 0 ];

		/// <summary>
		/// neo7PresetからnoXPresetに情報コピー
		/// </summary>
		/// <param name="pst"></param>
		public void FromNeo7Preset(neo7Preset pst, neo7PresetIndexManager npim )
		{
			this.layoutId = (int)pst.layoutId;
			this.preset = new byte[pst.preset.Length];
			pst.preset.CopyTo(this.preset, 0);
			neo7AddData.indexManager = npim.Copy();
			// Walks backwards so RemoveAt does not shift entries still to be visited. With
			// layoutId 5, indexes whose layoutNo is 0 or 5 stay, and one with layoutNo 7 is
			// dropped.
			for(int i=neo7AddData.indexManager.presetIndexs.Count-1;i>=0; i--)
			{
				neo7PresetIndex pi = neo7AddData.indexManager.presetIndexs[i];
				//レイアウト別推奨
				if (pi.layoutNo > 0 && pi.layoutNo != this.layoutId)
				{
					neo7AddData.indexManager.presetIndexs.RemoveAt(i);
				}
			}

		}
		/// <summary>
		/// neoXPresetをneo7Presetに変換して返す
		/// </summary>
		/// <returns></returns>
		public void ToNeo7Preset(neo7Preset pst)
		{
			// Under unchecked conversion, a layoutId of -1 becomes 4294967295 in the neo7 object.
			pst.layoutId = (uint)this.layoutId;
			pst.preset = new byte[this.preset.Length];
			preset.CopyTo(pst.preset, 0);
		}


		/// <summary>
		/// 対象と等しいかどうか
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals( object obj )
		{
			if( base.Equals( obj ) )
			{
				return true;
			}
			else
			{
				neoXPreset n = obj as neoXPreset;

				if( n == null )
				{
					return false;
				}
				else if( n.layoutId != layoutId )
				{
					return false;
				}
				else if( n.preset.Length != preset.Length )
				{
					return false;
				}
				else
				{
					// Compares layoutId and then preset byte by byte; neo7AddData takes no part in
					// equality.
					for( int i = 0 ; i < preset.Length ; i++ )
					{
						if( preset[ i ] != n.preset[ i ] )
						{
							return false;
						}
					}
					return true;
				}
			}
		}

		public override int GetHashCode( )
		{
			return base.GetHashCode( );
		}

		public override string ToString( )
		{
			return base.ToString( );
		}

		public void CopyTo(neoXPreset pst)
		{
			// Copies layoutId and the preset into a fresh array. neo7AddData is not copied, so the
			// target keeps its own.
			pst.layoutId = this.layoutId;
			pst.preset = new byte[this.preset.Length];
			this.preset.CopyTo(pst.preset, 0);
		}
		public neoXPreset Copy()
		{
			neoXPreset pst = new neoXPreset();
			this.CopyTo(pst);
			return pst;
		}

		public void Write( PartnerBuffer write , EncodeTransfer et )
		{
			PartnerBuffer temp = PartnerBuffer.MakeAPartnerBuffer( );

			PartnerBuffer detBuf = PartnerBuffer.MakeAPartnerBuffer( headerSize );
			// A constant 1 precedes layoutId in the header, and Read skips it.
			detBuf.WriteInt( 1 );		//layoutId同値が１版だったため
			detBuf.WriteInt( layoutId );

			temp.WritePartnerBuffer(detBuf);
			detBuf.Dispose();

			temp.WriteByteArray(preset, false);

			// The length of header plus preset goes before them, which is why the record is built
			// in temp first.
			write.WriteInt((int)temp.Length);
			write.WritePartnerBuffer( temp );
			temp.Dispose();
		}

		public void Read( PartnerBuffer read , EncodeTransfer et )
		{
			int size = read.ReadInt( );
			// Rejects a negative length prefix, or one larger than read.Length, before taking the
			// slice.
			if( size < 0 || size > read.Length )
			{
				throw new InvalidDataException( "preset size out of range" );
			}
			PartnerBuffer temp = PartnerBuffer.MakeAPartnerBuffer(read, (long)size, false);

			PartnerBuffer detBuf = PartnerBuffer.MakeAPartnerBuffer(temp , headerSize , false);
			detBuf.ReadInt();	//layoutId同値が１版だったため
			layoutId = detBuf.ReadInt();
			detBuf.Dispose();

			// Everything after the header within the sized slice is taken as the preset, so Write
			// must put nothing after the byte array.
			preset = temp.ReadByteArrayToTail();
			temp.Dispose();
		}
	}
}
