/*
 * Holds one keep-input definition (a caption, id, mode bytes and a list of neo7KeepInputField
 * records) and moves it to and from a fixed-size record in a PartnerBuffer. Read and Write handle
 * the fixed part: a 64-byte header followed by one 64-byte record per field. ReadItemKey and
 * WriteItemKey handle the variable-length item-key blocks, placed wherever the caller positions
 * the buffer. Each field's offset links the two parts: WriteItemKey sets it and Write stores it,
 * so WriteItemKey must run before Write for the saved offsets to be current. Copy and Equals go
 * member by member and clone the field list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
	public class neo7KeepInput
	{
		public const int				headerSize		= 64;
		public const int				fieldCountMax	= 31;
		/// <summary>
		/// size is headerSize plus fieldCountMax field records of neo7KeepInputField.size bytes
		/// each: 64 + 31 × 64 = 2048, so a definition with the maximum number of fields fills the
		/// record exactly.
		/// </summary>
		public const int				size			= 2 * 1024;
		public string caption = "";
		public byte id;
		public byte fieldCount;
		public byte endUI;
		public bool isLastIntervalChar = false;
		/// <summary>
		/// Read replaces this with ReadByteArray(4). CopyTo and Equals index the other object's
		/// array with this array's length, so both arrays must keep the same four-byte length.
		/// </summary>
		public byte[] endUIBytes = new byte[4];
		public KeepInputMode inputMode;
		public List<neo7KeepInputField> fields = new List<neo7KeepInputField>();
		//
		public neo7KeepInput()
		{
		}
		//---------------------------------------------------------------------
		// ディープコピー
		//---------------------------------------------------------------------
		public void CopyTo(neo7KeepInput input)
		{
			input.caption	= this.caption;
			input.id		= this.id;
			input.fieldCount= this.fieldCount;
			input.endUI		= this.endUI		;
			input.isLastIntervalChar = this.isLastIntervalChar;
			input.inputMode = this.inputMode;	
			for(int i = 0; i < this.endUIBytes.Length; i++)
			{
				input.endUIBytes[i]		= this.endUIBytes[i];
			}
			// Clearing first makes the target's list a replacement rather than an append. Each
			// field is cloned, so later edits on either side stay separate.
			input.fields.Clear();
			foreach (neo7KeepInputField item in this.fields)
			{
				input.fields.Add(item.Copy());
			}
		}
		//---------------------------------------------------------------------
		// コピー生成
		//---------------------------------------------------------------------
		public neo7KeepInput Copy()
		{
			neo7KeepInput input = new neo7KeepInput();
			this.CopyTo(input);
			//
			return input;
		}
		//---------------------------------------------------------------------
		// 比較
		//---------------------------------------------------------------------
		public override bool Equals(object obj)
		{
			// Here object.Equals is reference equality, so the same instance matches at once.
			// Otherwise every member is compared, with fields compared pairwise in list order.
			if (base.Equals(obj)) return true;
	
			neo7KeepInput input = obj as neo7KeepInput;
			if (input == null) return false;

			if (input.caption			!= this.caption)		return false;
			if (input.id				!= this.id)				return false;
			if (input.fieldCount		!= this.fieldCount)		return false;
			if (input.endUI				!= this.endUI)			return false;
			if (input.isLastIntervalChar != this.isLastIntervalChar) return false;
			if (input.inputMode			!= this.inputMode)		return false;
			for (int i = 0; i < this.endUIBytes.Length; i++)
			{
				if (input.endUIBytes[i]	!= this.endUIBytes[i])	return false;
			}
			if (input.fields.Count		!= this.fields.Count)	return false;
			for (int i = 0; i < this.fields.Count; i++)
			{
				if (!input.fields[i].Equals(this.fields[i]))	return false;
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
			return string.Format("{0}({1}) - FieldCount:{2}", this.caption, this.id, this.fieldCount);
		}
		//---------------------------------------------------------------------
		// 読み込み
		//---------------------------------------------------------------------
		public void Read(PartnerBuffer read, EncodeTransfer et)
		{
			// Read takes a block of size bytes from read and parses the 64-byte header out of it
			// before the field records. This mirrors Write, which puts the header into data ahead
			// of the fields.
			PartnerBuffer	data	= neoXPartner.PartnerBuffer.MakeAPartnerBuffer(read, size);
			PartnerBuffer	head = neoXPartner.PartnerBuffer.MakeAPartnerBuffer(data, headerSize);

			this.caption					= head.ReadString(et, 32);
			this.id							= head.ReadByte();
			this.fieldCount					= head.ReadByte();
			this.endUI						= head.ReadByte();
			this.isLastIntervalChar			= head.ReadBool();
			this.endUIBytes					= head.ReadByteArray(4);
			this.inputMode					= (KeepInputMode)head.ReadByte();
			head.Dispose();

			this.fields.Clear();
			// The loop count comes from the stored fieldCount, not from a list length, so the
			// header's fieldCount must match the number of field records Write emitted for the
			// same list to come back.
			for(int i = 0; i < fieldCount; i++)
			{
				neo7KeepInputField item		= new neo7KeepInputField();
				item.Read(data, et);
				this.fields.Add(item);
			}
			data.Dispose();
		}
		//---------------------------------------------------------------------
		// アイテム番号部分のみ読み込み
		//---------------------------------------------------------------------
		public void ReadItemKey(PartnerBuffer read, EncodeTransfer et,
			uint baseOffset)
		{
			foreach(neo7KeepInputField field in this.fields)
			{
				if(field.inputType == 1)
				{
					// offset is absolute (buffer position plus baseOffset, as set by
					// WriteItemKey), so subtracting the same baseOffset gives the position inside
					// read. For example, offset 1012 with baseOffset 1000 seeks to 12. Only
					// inputType 1 fields own a key block.
					read.Position	= field.offset - baseOffset;
					field.ReadItemKey(read, et);
				}
			}
		}
		//---------------------------------------------------------------------
		// 書く
		//---------------------------------------------------------------------
		public void Write(PartnerBuffer write, EncodeTransfer et)
		{
			PartnerBuffer data	= neoXPartner.PartnerBuffer.MakeAPartnerBuffer(size);
			PartnerBuffer head = neoXPartner.PartnerBuffer.MakeAPartnerBuffer(headerSize);

			head.WriteString(this.caption, et, 32);
			head.WriteByte(this.id);
			// fieldCount is written as stored rather than taken from fields.Count, and Read relies
			// on it alone to know how many field records follow.
			head.WriteByte(this.fieldCount);
			head.WriteByte(this.endUI);
			head.WriteBool(this.isLastIntervalChar);
			head.WriteByteArray(this.endUIBytes);
			head.WriteByte((byte)this.inputMode);
			data.WritePartnerBuffer(head);
			head.Dispose();

			foreach(neo7KeepInputField field in this.fields)
			{
				field.Write(data, et);
			}
			write.WritePartnerBuffer(data);
			data.Dispose();
		}
		//---------------------------------------------------------------------
		// アイテムキーのみ書く
		// 　　※アイテムキーが保存されているバッファの先頭に移動して使うこと
		// 　　（アイテムキーは毎回書きなおすため、位置がブレるとダメ）
		//---------------------------------------------------------------------
		public void WriteItemKey(PartnerBuffer write, EncodeTransfer et,
			uint baseOffset)
		{
			foreach(neo7KeepInputField field in this.fields)
			{
				if(field.inputType == 1)
				{
					// Example: writing at position 12 with baseOffset 1000 records offset 1012,
					// which ReadItemKey turns back into 12. Fields of other types get 0, so no old
					// offset is saved for them.
					field.offset	= (uint)write.Position + baseOffset;
					field.WriteItemKey(write, et);
				}
				else
				{
					field.offset	= 0;
				}
			}
		}
	}
}
