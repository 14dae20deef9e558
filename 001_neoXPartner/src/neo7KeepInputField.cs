/*
 * Describes one input field of a keep-input definition and serializes it in two parts. Write and
 * Read move a fixed 64-byte record holding the settings, itemCount and offset. WriteItemKey and
 * ReadItemKey move the field's item keys as itemCount six-byte entries, each a ushort number
 * followed by four ASCII characters. Only fields with inputType 1 touch a key block, and for
 * inputType 2 Write forces itemCount and offset to zero. The owning neo7KeepInput chooses where
 * the key block goes and sets offset before Write stores it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
	public class neo7KeepInputField
	{
		public const int				size			= 64;
		public const int				keySize			= 6;					// 番号保存ダイアログで使用 ushortアイテムNo(2)+stringアイテムKEY(4)の6文字
		public bool isSameSelectedShow		= false;
		public byte id;
		public byte inputType;
		public byte sameInputId;
		public char intervalChar			= '\r';
		public ushort tableId;
		public byte tableFieldId;
		public byte presetItemDataType;
		public ushort itemCount;
		/// <summary>
		/// Absolute position of this field's key block (buffer position plus the owner's
		/// baseOffset). It is 0 when the field has no key block.
		/// </summary>
		public uint offset;
		public string caption = "";
		/// <summary>
		/// Maps item number to key text. Keys are unique, so a number repeated in a read block
		/// leaves a single entry.
		/// </summary>
		public Dictionary<ushort, string> fields = new Dictionary<ushort, string>();
		//
		public neo7KeepInputField()
		{
		}
		//---------------------------------------------------------------------
		// ディープコピー
		//---------------------------------------------------------------------
		public void CopyTo(neo7KeepInputField field)
		{
			field.id					= this.id;
			field.inputType				= this.inputType;
			field.sameInputId			= this.sameInputId;
			field.isSameSelectedShow	= this.isSameSelectedShow;
			field.intervalChar			= this.intervalChar;
			field.tableId				= this.tableId;
			field.tableFieldId			= this.tableFieldId;
			field.presetItemDataType	= this.presetItemDataType;
			field.itemCount				= this.itemCount;
			field.offset				= this.offset;
			field.caption				= this.caption;
			field.fields.Clear();
			foreach (KeyValuePair<ushort, string> item in this.fields)
			{
				// Strings are immutable, so copying entry by entry gives a dictionary that can
				// change independently of the source.
				field.fields[item.Key] = item.Value;
			}
		}
		//---------------------------------------------------------------------
		// コピー生成
		//---------------------------------------------------------------------
		public neo7KeepInputField Copy()
		{
			neo7KeepInputField field = new neo7KeepInputField();
			this.CopyTo(field);
			//
			return field;
		}
		//---------------------------------------------------------------------
		// 比較
		//---------------------------------------------------------------------
		public override bool Equals(object obj)
		{
			if (base.Equals(obj)) return true;
	
			neo7KeepInputField field = obj as neo7KeepInputField;
			if (field == null) return false;

			if (field.id						!= this.id)							return false;
			if (field.inputType					!= this.inputType)					return false;
			if (field.sameInputId				!= this.sameInputId)				return false;
			if (field.isSameSelectedShow		!= this.isSameSelectedShow)			return false;
			if (field.intervalChar				!= this.intervalChar)				return false;
			if (field.tableId					!= this.tableId)					return false;
			if (field.tableFieldId				!= this.tableFieldId)				return false;
			if (field.presetItemDataType		!= this.presetItemDataType)			return false;
			if (field.itemCount					!= this.itemCount)					return false;
			// offset takes part in equality, so two fields with identical keys stored at different
			// positions are not equal.
			if (field.offset					!= this.offset)						return false;
			if (field.caption					!= this.caption)					return false;
			if (field.fields.Count				!= this.fields.Count)				return false;
			// Each key is looked up by value, so dictionary enumeration order plays no part in
			// equality.
			foreach(KeyValuePair<ushort, string> p in this.fields)
			{
				// キーがあるか
				if (!field.fields.ContainsKey(p.Key))
				{
					return false;
				}
				// 値が同じか
				if (field.fields[p.Key] != this.fields[p.Key])
				{
					return false;
				}
			}
			return true;
		}
		//---------------------------------------------------------------------
		// ハッシュコードを返す(適当)
		//---------------------------------------------------------------------
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		//---------------------------------------------------------------------
		// 文字列表現を返す
		//---------------------------------------------------------------------
		public override string ToString()
		{
			return string.Format("{0}({1}) - {2}",
				this.caption, this.id, this.inputType);
		}
		//---------------------------------------------------------------------
		// 読み込み
		//---------------------------------------------------------------------
		public void Read(PartnerBuffer read, EncodeTransfer et)
		{
			PartnerBuffer	data			= neoXPartner.PartnerBuffer.MakeAPartnerBuffer(read, size);
			//
			this.id							= data.ReadByte();
			this.inputType					= data.ReadByte();
			this.sameInputId				= data.ReadByte();
			this.isSameSelectedShow			= data.ReadBool();
			// char.Parse accepts only a one-character string and throws FormatException for any
			// other length, so this two-byte slot must decode to the single character that Write
			// stored with intervalChar.ToString().
			this.intervalChar				= char.Parse(data.ReadString(et, 2));
			this.tableId					= data.ReadUshort();
			this.tableFieldId				= data.ReadByte();
			this.presetItemDataType			= data.ReadByte();
			this.itemCount					= data.ReadUshort();
			this.offset						= data.ReadUint();
			this.caption					= data.ReadString(et, 32);
			//
			data.Dispose();
		}
		//---------------------------------------------------------------------
		// アイテム番号部分のみ読み込み
		//---------------------------------------------------------------------
		public void ReadItemKey(PartnerBuffer read, EncodeTransfer et)
		{
			// アイテムキー(2バイトushort+4バイト任意文字列)
			if(this.inputType == 1)
			{
				// The block is keySize × itemCount bytes. For example, itemCount 3 gives 18 bytes,
				// read as three ushort-plus-four-character pairs.
				PartnerBuffer	data	= neoXPartner.PartnerBuffer.MakeAPartnerBuffer(read, (long)(keySize * this.itemCount));
				// Clearing first makes the read keys replace any previous set. A number repeated
				// later in the block overwrites the earlier entry, leaving fewer than itemCount
				// entries.
				this.fields.Clear();
				for(int i = 0; i < this.itemCount; i++)
				{
					ushort key			= data.ReadUshort();
					string value		= data.ReadAsciiString(4);
					this.fields[key]	= value;
				}
				data.Dispose();
			}
		}
		//---------------------------------------------------------------------
		// 書く
		//---------------------------------------------------------------------
		public void Write(PartnerBuffer write, EncodeTransfer et)
		{
			// Every Write recomputes itemCount from the dictionary and leaves the new value on
			// this object; WriteItemKey sizes its block from it.
			this.itemCount				= (ushort)this.fields.Count;
			// Fields of inputType 2 store neither a count nor an offset, whatever the dictionary
			// holds.
			if(this.inputType == 2)
			{
				this.itemCount			= 0;
				this.offset				= 0;
			}
			//
			PartnerBuffer	data		= neoXPartner.PartnerBuffer.MakeAPartnerBuffer(size);
			//
			data.WriteByte(this.id);
			data.WriteByte(this.inputType);
			data.WriteByte(this.sameInputId);
			data.WriteBool(this.isSameSelectedShow);
			data.WriteString(this.intervalChar.ToString(), et, 2);
			data.WriteUshort(this.tableId);
			data.WriteByte(this.tableFieldId);
			data.WriteByte(this.presetItemDataType);
			data.WriteUshort(this.itemCount);
			data.WriteUint(this.offset);
			data.WriteString(this.caption, et, 32 );
			write.WritePartnerBuffer(data);
			data.Dispose();
		}
		//---------------------------------------------------------------------
		// アイテムキーのみ書く
		//---------------------------------------------------------------------
		public void WriteItemKey(PartnerBuffer write, EncodeTransfer et)
		{
			// アイテムキーは直接置く（2バイトushort+4バイト任意文字列）
			if(this.inputType == 1)
			{
				// The block is sized from itemCount as last set by Write or Read, not from
				// fields.Count, so itemCount must match the dictionary for the block to hold every
				// entry.
				PartnerBuffer	data	= neoXPartner.PartnerBuffer.MakeAPartnerBuffer(keySize * this.itemCount);
				foreach(KeyValuePair<ushort, string> field in this.fields)
				{
					data.WriteUshort(field.Key);
					// Entries go out in dictionary enumeration order, each value in four ASCII
					// bytes. ReadItemKey rebuilds by key, so the order is not significant.
					data.WriteAsciiString(field.Value, 4);
				}
				write.WritePartnerBuffer(data);
				data.Dispose();
			}
		}
	}
}
