/*
 * Tracks the string ids already used by layout items and item groups, and hands out the first free
 * id made of a prefix character and a three-digit number. Callers register and release ids with
 * the Add and Remove methods, and the Get methods scan for the lowest unused number. The id list
 * can be copied, compared in order, and saved to or restored from a PartnerBuffer as a
 * length-prefixed block.
 */
namespace neoXPartner
{
	public class ItemKey : IUndoWrite, System.IDisposable
	{
		public System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();

		public void AddItemKey(LayoutItemBase item)
		{
			if (!keys.Contains(item.itemBase.id)) {
				keys.Add(item.itemBase.id);
			}
		}

		public void RemoveItemKey(LayoutItemBase item)
		{
			keys.Remove(item.itemBase.id);
		}

		public string GetItemKey(ItemType t , System.Collections.Generic.List<string> ks = null)
		{
			// 999 has three digits, so id0 is "000" and i.ToString(id0) pads 7 to "007".
			string id0 = new string('0', 999.ToString().Length);
			int start_index = 0 ;
			// Discount keys start at 101; every other type starts at 0.
			if(t == ItemType.Discount) start_index = 101 ;
			for (int i = start_index; i < 1000; i++)
			{
				// The enum value becomes the prefix character, so a value of 65 with i = 7 gives
				// "A007".
				char pix = (char)(sbyte)t ;
				string keyi = string.Format("{0}{1}", pix, i.ToString(id0));
				if (!keys.Contains(keyi) && (null == ks || !ks.Contains(keyi))) return keyi;
			}
			// Null means all numbers for this prefix are taken.
			return null;
		}

		public void AddItemGroupKey(ItemGroup ig)
		{
			if (!keys.Contains(ig.id))
			{
				keys.Add(ig.id);
			}
		}

		public void RemoveItemGroupKey(ItemGroup ig)
		{
			keys.Remove(ig.id);
		}

		public void RemoveItemGroupKey(string id)
		{
			keys.Remove(id);
		}

		public string GetItemGroupKey()
		{
			string id0 = new string('0', 999.ToString().Length);
			for (int n = 0; n < 1000; n++)
			{
 				string keyi = string.Format("{0}{1}", '=' , n.ToString(id0));
 
 				if (!keys.Contains(keyi)) return keyi;
			}
			// '+' ids are tried only once all thousand '=' ids are in use.
			for ( int n = 0; n < 1000; n++)
			{
				string keyi = string.Format("{0}{1}", '+' , n.ToString(id0));
				if (!keys.Contains(keyi)) return keyi;
			}
			return null;
		}

		public ItemKey Copy()
		{
			ItemKey ik = new ItemKey();
			CopyTo(ik);
			return ik;
		}

		public void CopyTo(ItemKey k)
		{
			k.keys.Clear();
			foreach(string keyi in this.keys)
			{
				k.keys.Add(keyi);
			}
		}

		public override bool Equals(object obj)
		{
			if (base.Equals(obj)) return true ;

			ItemKey k = obj as ItemKey ;
			if (null == k) return false ;

			// Comparison is positional, so the same ids in a different order are unequal.
			if(k.keys.Count != this.keys.Count) return false ;

			for(int i = 0 ; i < k.keys.Count ; i ++)
			if(k.keys[i]  != this.keys[i]) return false ;

			return true ;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
		{
			PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
			pb.WriteInt(keys.Count);
			keys.ForEach(k=>{
				pb.WriteAsciiString(k , 4);
			});
			// The block length goes first so UndoRead can bound its read to exactly this block.
			write.WriteInt((int)pb.Length);
			write.WritePartnerBuffer(pb);
			pb.Dispose();
		}

		public void UndoRead(PartnerBuffer read, EncodeTransfer et)
		{
			int len = read.ReadInt();
			PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read , len , false);
			int c = pb.ReadInt();
			keys.Clear();
			for(int i = 0 ; i < c ; i ++)
			{
				keys.Add(pb.ReadAsciiString(4));
			}
			pb.Dispose();
		}

		public void Dispose()
		{
			keys.Clear();
		}
	}
}
