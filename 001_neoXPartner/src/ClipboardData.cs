using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace neoXPartner
{
	/// <summary>
	/// Static helpers that move layouts, presets, labels, item groups, fonts and images between
	/// editing sessions through binary files in the user copy-data folder. For item copies, a
	/// bitmap placed on the system clipboard is also used to tell whether the file is still
	/// current.
	/// </summary>
	public static class ClipboardData
	{
		/// <summary>
		/// File names are joined to PartnerPath.GetUserProgramCopyDataPath() with a backslash: the
		/// item copy, the layout-to-another-data copy, and the bitmap matched against the clipboard
		/// image.
		/// </summary>
		public const string copyDataFile = "copyData.bin";
		public const string copyLayoutToAnotherDataFile = "copyLayoutToAnotherData.bin";
		public const string copyDataImageFile = "copyData.bmp";

		/// <summary>
		/// Every section starts with a block of this size holding a 16-byte ASCII flag followed by
		/// an int count; the rest of the block is unused.
		/// </summary>
		private const int headerSize = 64;
		private const int copyHeaderSize = 512; // PartnerGuid + DataGuid + LayoutGuid + ChildLayoutGuid + Count
		private const int titleSize = 16;
		/// <summary>
		/// Flags are read back from the 16-byte title and compared with these strings to pick the
		/// section reader, so each must fit in titleSize characters.
		/// </summary>
		private const string itemFlag = "item";
		private const string presetFlag = "preset";
		private const string layoutFlag = "layout";
		private const string fontFlag = "font";
		private const string labelFlag = "label";
		private const string imageFlag = "image";
		private const string orgImageFlag = "orgImage";

		/// <summary>
		/// Null inputs give null outputs. Each clone gets a fresh PartnerGUId so it is distinct
		/// from its source. A full preset clone (isClonePreset) also has its row flags reset;
		/// otherwise Copy(false) is used.
		/// </summary>
		public static void CloneLayout(Layout lyt, Preset pst, out Layout dlyt, out Preset dpst, bool isClonePreset = true)
		{
			dlyt = null;
			dpst = null;

			if (lyt != null)
			{
				dlyt = lyt.Copy();
				dlyt.guid = new PartnerGUId();
			}

			if (pst != null)
			{
				if (isClonePreset)
				{
					dpst = pst.Copy(true);
					dpst.ResetRowFlag();
				}
				else
				{
					dpst = pst.Copy(false);
				}
				dpst.guid = new PartnerGUId();
			}
		}

		/// <summary>
		/// Writes a header block, then sections for the layout, preset and labels, plus fonts if
		/// any, each preceded by its int byte length. It returns early only when lyt, pst or et is
		/// null; lblDic and fmng are used without checks.
		/// </summary>
		public static void CopyLayoutToAnotherData(Layout lyt, Preset pst, Dictionary<int, PartnerLabel> lblDic, FontManager fmng, EncodeTransfer et)
		{
			if (lyt == null || pst == null || et == null) return;

			var data = DataCenter.GetData().GetCurrentPartnerData();
			var tbuf = PartnerBuffer.MakeAPartnerBuffer();

			// The layout, preset and label sections are always written, so the count starts at 3.
			// A layout with user fonts makes it 4.
			int copyCount = 3;
			var itemFont = lyt.GetAllItemUserFontInfo();
			if (itemFont.Count > 0) copyCount++;

			var hbuf = PartnerBuffer.MakeAPartnerBuffer(copyHeaderSize);
			// The current data's guid leads the header, so HasLayoutToAnotherData can tell whether
			// a paste targets different data.
			hbuf.WriteAsciiString(data.guid.guid, 36);
			hbuf.WriteInt(copyCount);
			tbuf.WritePartnerBuffer(hbuf);
			hbuf.Dispose();

			var buf = PartnerBuffer.MakeAPartnerBuffer();
			hbuf = PartnerBuffer.MakeAPartnerBuffer(headerSize);
			hbuf.WriteAsciiString(ClipboardData.layoutFlag, 16);
			hbuf.WriteInt(1);
			buf.WritePartnerBuffer(hbuf);
			hbuf.Dispose();
			lyt.UndoWrite(buf, et);
			// The length prefix lets the reader cut out exactly this section's bytes before
			// parsing it.
			tbuf.WriteInt((int)buf.Length);
			tbuf.WritePartnerBuffer(buf);
			buf.Dispose();
			buf = PartnerBuffer.MakeAPartnerBuffer();
			hbuf = PartnerBuffer.MakeAPartnerBuffer(headerSize);
			hbuf.WriteAsciiString(ClipboardData.presetFlag, 16);
			hbuf.WriteInt(1);
			buf.WritePartnerBuffer(hbuf);
			hbuf.Dispose();
			pst.UndoWrite(buf, et);
			tbuf.WriteInt((int)buf.Length);
			tbuf.WritePartnerBuffer(buf);
			buf.Dispose();

			buf = PartnerBuffer.MakeAPartnerBuffer();
			hbuf = PartnerBuffer.MakeAPartnerBuffer(headerSize);
			hbuf.WriteAsciiString(ClipboardData.labelFlag, 16);
			hbuf.WriteInt(lblDic.Count);
			buf.WritePartnerBuffer(hbuf);
			hbuf.Dispose();
			// Each label is preceded by its int key so the paste side can rebuild the dictionary
			// with the same keys.
			foreach (var kv in lblDic)
			{
				buf.WriteInt(kv.Key);
				kv.Value.UndoWrite(buf, et);
			}
			tbuf.WriteInt((int)buf.Length);
			tbuf.WritePartnerBuffer(buf);
			buf.Dispose();

			if (itemFont.Count > 0)
			{
				buf = PartnerBuffer.MakeAPartnerBuffer();
				hbuf = PartnerBuffer.MakeAPartnerBuffer(ClipboardData.headerSize);
				hbuf.WriteAsciiString(ClipboardData.fontFlag, ClipboardData.titleSize);
				hbuf.WriteInt(itemFont.Count);
				buf.WritePartnerBuffer(hbuf);
				hbuf.Dispose();

				foreach (var f in itemFont)
				{
					var loadTarget = fmng.userFontManager.GetFontDataType(f.Key);
					// The font data is loaded from its file so UndoWrite can include it;
					// undoFontData is cleared afterwards to release the loaded bytes.
					loadTarget.ReadFromFile();
					loadTarget.UndoWrite(buf, et);
					loadTarget.undoFontData = null;
				}

				tbuf.WriteInt((int)buf.Length);
				tbuf.WritePartnerBuffer(buf);
				buf.Dispose();
			}

			// Any earlier copy is deleted before saving, and the buffer is rewound to position 0
			// so SaveToFile writes from the start.
			var fi = new FileInfo(PartnerPath.GetUserProgramCopyDataPath() + "\\" + copyLayoutToAnotherDataFile);
			if (fi.Exists)
			{
				fi.Delete();
			}
			tbuf.Position = 0;
			tbuf.SaveToFile(fi.FullName);
			tbuf.Dispose();
		}
		
		/// <summary>
		/// All outputs are set first: lyt and pst to null, the dictionary and font list to empty.
		/// Callers therefore get defined values when et is null or no file exists. Each section is
		/// read from a sub-buffer of its stored length, so a section with an unknown flag is
		/// skipped.
		/// </summary>
		public static void PasteLayoutToAnotherData(out Layout lyt, out Preset pst, out Dictionary<int, PartnerLabel> lblDic, out List<CreateFontDataType> fonts, EncodeTransfer et)
		{
			lyt = null;
			pst = null;
			lblDic = new Dictionary<int, PartnerLabel>();
			fonts = new List<CreateFontDataType>();
			if (et == null) return;

			var fi = new FileInfo(PartnerPath.GetUserProgramCopyDataPath() + "\\" + copyLayoutToAnotherDataFile);
			if (fi.Exists == false)
			{
				return;
			}

			var rbuf = PartnerBuffer.MakeAPartnerBuffer(fi.FullName);
			// The header is read through a copyHeaderSize view, matching the fixed block
			// CopyLayoutToAnotherData wrote, before the length-prefixed sections.
			var hbuf = PartnerBuffer.MakeAPartnerBuffer(rbuf, copyHeaderSize, false);
			string dataGuid = hbuf.ReadAsciiString(36);
			int count = hbuf.ReadInt();
			hbuf.Dispose();

			for (int i = 0; i < count; i++)
			{
				int len = rbuf.ReadInt();
				PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(rbuf, len, false);
				// The flag and count come from a separate headerSize view; the section body is
				// then read from buf, matching the order in which the writer put the header block
				// into buf ahead of the content.
				hbuf = PartnerBuffer.MakeAPartnerBuffer(buf, headerSize, false);
				string flag = hbuf.ReadAsciiString(titleSize);

				if (flag == ClipboardData.layoutFlag)
				{
					lyt = new Layout();
					lyt.UndoRead(buf, et);
					// A pasted layout gets a new guid and is bound to the current data's system
					// id, so it belongs to the data it is pasted into.
					lyt.guid = new PartnerGUId();
					lyt.header.dataSystem = DataCenter.GetData().GetCurrentPartnerData().currentSystemId;
				}
				else if (flag == ClipboardData.presetFlag)
				{
					pst = new Preset();
					pst.UndoRead(buf, et);
				}
				else if (flag == ClipboardData.labelFlag)
				{
					int lblCount = hbuf.ReadInt();
					for (int j = 0; j < lblCount; j++)
					{
						int key = buf.ReadInt();
						PartnerLabel lbl = new PartnerLabel();
						lbl.UndoRead(buf, et);
						// Each pasted label gets a new gid so it does not share identity with the
						// label it was copied from.
						lbl.label.gid = Guid.NewGuid().ToString();
						lblDic[key] = lbl;
					}
				}
				else if (flag == ClipboardData.fontFlag)
				{
					int pcount = hbuf.ReadInt();
					fonts = new List<CreateFontDataType>();
					for (int j = 0; j < pcount; j++)
					{
						var f = new CreateFontDataType();
						f.UndoRead(buf, et);
						fonts.Add(f);
					}
				}

				hbuf.Dispose();
				buf.Dispose();
			}

			rbuf.Dispose();
		}

		/// <summary>
		/// Returns true only if the layout copy file exists and its stored data guid differs from
		/// the current data's guid. A copy made in the same data reports false.
		/// </summary>
		public static bool HasLayoutToAnotherData()
		{
			var fi = new FileInfo(PartnerPath.GetUserProgramCopyDataPath() + "\\" + copyLayoutToAnotherDataFile);
			if (fi.Exists == false)
			{
				return false;
			}

			var data = DataCenter.GetData().GetCurrentPartnerData();
			var rbuf = PartnerBuffer.MakeAPartnerBuffer(fi.FullName);
			var hbuf = PartnerBuffer.MakeAPartnerBuffer(rbuf, copyHeaderSize, false);
			string dataGuid = hbuf.ReadAsciiString(36);
			hbuf.Dispose();
			rbuf.Dispose();
			return dataGuid != data.guid.guid;
		}

		/// <summary>
		/// Returns without writing when gs is null or empty. imgList and orgImageList are read with
		/// .Count, so they must not be null, though they may be empty. The header holds four
		/// 36-character strings (PartnerPath.guid, data, layout and child layout guids), then the
		/// section count. After it come the item section and optional font, image, original-image
		/// and preset sections.
		/// </summary>
		public static void CopyItems(ChildLayout clyt, List<ItemGroup> gs, Image itemsAllImg, EncodeTransfer et, List<PartnerImage> imgList, List<PartnerImage> orgImageList, Dictionary<string, string[]> pst = null)
		{
			if (gs == null || gs.Count <= 0) return;

			var data = DataCenter.GetData().GetCurrentPartnerData();
			Layout lyt = null;
			// The layout guid is taken from the child layout's owner; with no child layout or no
			// owner, an empty string is written instead.
			if (clyt != null && clyt.owner != null)
			{
				lyt = clyt.owner;
			}
			var tbuf = PartnerBuffer.MakeAPartnerBuffer();

			List<LayoutItemBase> allItms = new List<LayoutItemBase>();
			foreach (var g in gs)
			{
				var its = g.GetAllItems();
				allItms.AddRange(its);
			}
			var itemFont = ChildLayout.GetItemUserFontInfo(allItms);

			// The item section is always present. For example, with images and presets but no
			// fonts and no original images, the count is 1 + 1 + 1 = 3.
			int copyCount = 1;
			if (pst != null && pst.Count > 0) copyCount++;
			if (imgList.Count > 0) copyCount++;
			if (orgImageList.Count > 0) copyCount++;
			if (itemFont.Count > 0) copyCount++;

			var hbuf = PartnerBuffer.MakeAPartnerBuffer(copyHeaderSize);
			string gname = PartnerPath.guid;
			hbuf.WriteAsciiString(gname, 36);
			hbuf.WriteAsciiString(data.guid.guid, 36);
			hbuf.WriteAsciiString(lyt != null ? lyt.guid.guid : "", 36);
			hbuf.WriteAsciiString(clyt != null ? clyt.guid.guid : "", 36);
			hbuf.WriteInt(copyCount);
			tbuf.WritePartnerBuffer(hbuf);
			hbuf.Dispose();

			var buf = PartnerBuffer.MakeAPartnerBuffer();
			hbuf = PartnerBuffer.MakeAPartnerBuffer(ClipboardData.headerSize);
			hbuf.WriteAsciiString(itemFlag, 16);
			hbuf.WriteInt(gs.Count);
			buf.WritePartnerBuffer(hbuf);
			hbuf.Dispose();

			foreach (var g in gs)
			{
				// The true argument is passed to UndoWrite and matches the true given to UndoRead
				// in PasteItems.
				g.UndoWrite(buf, et, true);
			}
			tbuf.WriteInt((int)buf.Length);
			tbuf.WritePartnerBuffer(buf);
			buf.Dispose();

			if (itemFont.Count > 0)
			{
				buf = PartnerBuffer.MakeAPartnerBuffer();
				hbuf = PartnerBuffer.MakeAPartnerBuffer(ClipboardData.headerSize);
				hbuf.WriteAsciiString(fontFlag, 16);
				hbuf.WriteInt(itemFont.Count);
				buf.WritePartnerBuffer(hbuf);
				hbuf.Dispose();

				foreach (var f in itemFont)
				{
					var loadTarget = data.fontManager.userFontManager.GetFontDataType(f.Key);
					loadTarget.ReadFromFile();
					loadTarget.UndoWrite(buf, et);
					loadTarget.undoFontData = null;
				}

				tbuf.WriteInt((int)buf.Length);
				tbuf.WritePartnerBuffer(buf);
				buf.Dispose();
			}

			if (imgList.Count > 0)
			{
				buf = PartnerBuffer.MakeAPartnerBuffer();
				hbuf = PartnerBuffer.MakeAPartnerBuffer(ClipboardData.headerSize);
				hbuf.WriteAsciiString(imageFlag, ClipboardData.titleSize);
				hbuf.WriteInt(imgList.Count);
				buf.WritePartnerBuffer(hbuf);
				hbuf.Dispose();
				foreach (var img in imgList)
				{
					img.img.Write(buf, et);
				}
				tbuf.WriteInt((int)buf.Length);
				tbuf.WritePartnerBuffer(buf);
				buf.Dispose();
			}

			if (orgImageList.Count > 0)
			{
				buf = PartnerBuffer.MakeAPartnerBuffer();
				hbuf = PartnerBuffer.MakeAPartnerBuffer(ClipboardData.headerSize);
				hbuf.WriteAsciiString(orgImageFlag, ClipboardData.titleSize);
				hbuf.WriteInt(orgImageList.Count);
				buf.WritePartnerBuffer(hbuf);
				hbuf.Dispose();
				foreach (var img in orgImageList)
				{
					img.img.Write(buf, et);
				}
				tbuf.WriteInt((int)buf.Length);
				tbuf.WritePartnerBuffer(buf);
				buf.Dispose();
			}

			if (pst != null && pst.Count > 0)
			{
				var pstbuf = PartnerBuffer.MakeAPartnerBuffer();
				hbuf = PartnerBuffer.MakeAPartnerBuffer(headerSize);
				hbuf.WriteAsciiString(ClipboardData.presetFlag, 16);
				hbuf.WriteInt(pst.Count);
				pstbuf.WritePartnerBuffer(hbuf);
				hbuf.Dispose();

				// Each preset entry has its own length prefix inside the preset section. Its
				// content is a 4-character ASCII key, the string count, then each string written
				// through et.
				foreach (var kv in pst)
				{
					buf = PartnerBuffer.MakeAPartnerBuffer();
					buf.WriteAsciiString(kv.Key, 4);
					buf.WriteInt(kv.Value.Length);
					for (int i = 0; i < kv.Value.Length; i++)
					{
						buf.WriteString(kv.Value[i], et);
					}
					pstbuf.WriteInt((int)buf.Length);
					pstbuf.WritePartnerBuffer(buf);
					buf.Dispose();
				}

				tbuf.WriteInt((int)pstbuf.Length);
				tbuf.WritePartnerBuffer(pstbuf);
				pstbuf.Dispose();
			}

			var fi = new FileInfo(PartnerPath.GetUserProgramCopyDataPath() + "\\" + copyDataFile);
			if (fi.Exists)
			{
				fi.Delete();
			}

			// The whole buffer is taken as a byte array and written in one step, after any old
			// file is deleted.
			var arr = tbuf.ReadByteArray();
			File.WriteAllBytes(fi.FullName, arr);

			// The same image goes to the system clipboard and to the bitmap file; HasItemPasteData
			// compares the two. If no image is passed, neither is written here, and the paste
			// check depends on whatever bitmap file already exists.
			if (itemsAllImg != null)
			{
				Clipboard.SetImage(itemsAllImg);
				FileInfo fi2 = new FileInfo(PartnerPath.GetUserProgramCopyDataPath() + "\\" + copyDataImageFile);
				itemsAllImg.Save(fi2.FullName);
			}

			arr = null;
			tbuf.Dispose();
		}

		/// <summary>
		/// All outputs stay null (fonts an empty list) unless HasItemPasteData confirms the
		/// clipboard still matches this copy. The four header guids are read only to move past
		/// them; GetCopyDataGuids exposes them instead.
		/// </summary>
		public static void PasteItems(out List<ItemGroup> gs, out Dictionary<string, string[]> pst, out List<PartnerImage> imgList, out List<PartnerImage> orgImgList, out List<CreateFontDataType> fonts, EncodeTransfer et)
		{
			gs = null;
			pst = null;
			imgList = null;
			orgImgList = null;
			fonts = new List<CreateFontDataType>();
			if (!HasItemPasteData()) return;

			var fi = new FileInfo(PartnerPath.GetUserProgramCopyDataPath() + "\\" + copyDataFile);
			var arr = File.ReadAllBytes(fi.FullName);
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(arr);
			PartnerBuffer hbuf = PartnerBuffer.MakeAPartnerBuffer(buf, copyHeaderSize, false);
			string gname = hbuf.ReadAsciiString(36);
			string proGuid = hbuf.ReadAsciiString(36);
			string lytGuid = hbuf.ReadAsciiString(36);
			string clytGuid = hbuf.ReadAsciiString(36);
			int count = hbuf.ReadInt();
			hbuf.Dispose();

			for (int i = 0; i < count; i++)
			{
				// Stops when the buffer is exhausted, so a stored count larger than the sections
				// present does not read past the end.
				if (buf.Position >= buf.Length) break;
				int len = buf.ReadInt();
				PartnerBuffer itembuf = PartnerBuffer.MakeAPartnerBuffer(buf, len, false);
				hbuf = PartnerBuffer.MakeAPartnerBuffer(itembuf, ClipboardData.headerSize, false);
				string flag = hbuf.ReadAsciiString(titleSize);
				
				if (flag == ClipboardData.itemFlag)
				{
					gs = new List<ItemGroup>();
					int gcount = hbuf.ReadInt();
					for (int j = 0; j < gcount; j++)
					{
						var g = new ItemGroup();
						g.UndoRead(itembuf, et, true);
						gs.Add(g);
					}
				}

				if (flag == ClipboardData.imageFlag)
				{
					int icount = hbuf.ReadInt();
					// A zero image count leaves imgList null rather than an empty list; the same
					// holds for orgImgList below.
					if (icount > 0)
					{
						imgList = new List<PartnerImage>();
						for (int j = 0; j < icount; j++)
						{
							var img = new PartnerImage();
							img.img.Read(itembuf, et);
							imgList.Add(img);
						}
					}
				}

				if (flag == ClipboardData.orgImageFlag)
				{
					int icount = hbuf.ReadInt();
					if (icount > 0)
					{
						orgImgList = new List<PartnerImage>();
						for (int j = 0; j < icount; j++)
						{
							var img = new PartnerImage();
							img.img.Read(itembuf, et);
							orgImgList.Add(img);
						}
					}
				}
				
				if (flag == ClipboardData.presetFlag)
				{
					pst = new Dictionary<string, string[]>();
					int pcount = hbuf.ReadInt();
					for (int j = 0; j < pcount; j++)
					{
						// Each preset entry is read from a sub-buffer of its stored length,
						// mirroring how CopyItems nested them, so each entry's reads stay within
						// its own bytes.
						int plen = itembuf.ReadInt();
						PartnerBuffer pbuf = PartnerBuffer.MakeAPartnerBuffer(itembuf, plen, false);
						string key = pbuf.ReadAsciiString(4);
						int svCount = pbuf.ReadInt();
						pst[key] = new string[svCount];
						for (int k = 0; k < svCount; k++)
						{
							pst[key][k] = pbuf.ReadString(et);
						}
						pbuf.Dispose();
					}
				}

				if (flag == ClipboardData.fontFlag)
				{
					int iCount = hbuf.ReadInt();
					fonts = new List<CreateFontDataType>();
					for (int j = 0; j < iCount; j++)
					{
						var f = new CreateFontDataType();
						f.UndoRead(itembuf, et);
						fonts.Add(f);
					}
				}

				hbuf.Dispose();
				itembuf.Dispose();
			}

			buf.Dispose();
		}

		/// <summary>
		/// Both the copy file and the bitmap file must exist. Then the clipboard image must match
		/// the saved bitmap pixel for pixel, so copying something else to the clipboard makes the
		/// item copy stale. Any exception yields false.
		/// </summary>
		public static bool HasItemPasteData()
		{
            try
            {
				var fi = new FileInfo(PartnerPath.GetUserProgramCopyDataPath() + "\\" + copyDataFile);
				if (fi.Exists == false) return false;

				var fi2 = new FileInfo(PartnerPath.GetUserProgramCopyDataPath() + "\\" + copyDataImageFile);
				if (fi2.Exists == false) return false;

				var img = Clipboard.GetImage();
				// Mono's X11 clipboard holds the image but gives none back; then its presence is the check.
				if (img == null) return Clipboard.ContainsImage();

				// Both bitmaps, including the one from the clipboard, are disposed after the
				// comparison.
				var bmp1 = (Bitmap)Bitmap.FromFile(fi2.FullName);
				var bmp2 = (Bitmap)img;
				bool same = ImageEquals(bmp1, bmp2);
				bmp1.Dispose();
				bmp2.Dispose();
				return same;
			}
            catch (Exception)
            {
				return false;
			}
        }

		/// <summary>
		/// Images of different sizes are unequal at once. Otherwise both are locked as 32-bit ARGB
		/// and width × height × 4 bytes are copied from each; a 10 × 5 image gives 200 bytes. The
		/// bytes are then compared one by one, returning false at the first difference.
		/// </summary>
		public static bool ImageEquals(Bitmap bmp1, Bitmap bmp2)
		{
			if (bmp1.Width != bmp2.Width || bmp1.Height != bmp2.Height)
				return false;

			//获取图像1的argb
			BitmapData data1 = bmp1.LockBits(new Rectangle(0, 0, bmp1.Width, bmp1.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			//获取图像2的argb
			BitmapData data2 = bmp2.LockBits(new Rectangle(0, 0, bmp2.Width, bmp2.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			//argb数据的总长度
			int len = bmp1.Width * bmp1.Height * 4;
			//存储argb数据的数组
			IntPtr ptr1 = data1.Scan0;
			byte[] arr1 = new byte[len];
			System.Runtime.InteropServices.Marshal.Copy(ptr1, arr1, 0, len);
			//存储argb数据的数组
			IntPtr ptr2 = data2.Scan0;
			byte[] arr2 = new byte[len];
			System.Runtime.InteropServices.Marshal.Copy(ptr2, arr2, 0, len);
			// The bits are unlocked before the loop because the comparison runs on the managed
			// copies.
			bmp1.UnlockBits(data1);
			bmp2.UnlockBits(data2);
			//循环比较argb数据是否相同
			for (int i = 0; i < arr2.Length; ++i)
			{
				if (arr2[i] != arr1[i])
				{
					return false;
				}
			}
			arr1 = null;
			arr2 = null;
			return true;
		}

		/// <summary>
		/// Reads the four 36-character strings in the order CopyItems wrote them. All four stay
		/// empty strings when the item copy file does not exist.
		/// </summary>
		public static void GetCopyDataGuids(out string proGuid, out string dataGuid, out string lytGuid, out string clytGuid)
		{
            proGuid = "";
			dataGuid = "";
			lytGuid = "";
			clytGuid = "";
			var fi = new FileInfo(PartnerPath.GetUserProgramCopyDataPath() + "\\" + copyDataFile);
			if (fi.Exists == false)
			{
				return;
			}

			var arr = File.ReadAllBytes(fi.FullName);
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(arr);
			PartnerBuffer hbuf = PartnerBuffer.MakeAPartnerBuffer(buf, copyHeaderSize, false);
			proGuid = hbuf.ReadAsciiString(36);
			dataGuid = hbuf.ReadAsciiString(36);
			lytGuid = hbuf.ReadAsciiString(36);
			clytGuid = hbuf.ReadAsciiString(36);
			hbuf.Dispose();
			buf.Dispose();
		}
	}
}
