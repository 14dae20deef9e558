/*
 * Holds one label specification: the neoXLabel values in millimetres, their dot equivalents, and
 * optional background image bytes with a decoded Bitmap. GetLabelDot and GetLabelMM convert
 * between the mm and dot fields with a factor of 11.8 per mm. Label files are read in one of two
 * formats chosen by a signature string, but are always written in the first. Undo records save the
 * dot values, the image bytes and the label, and reading one rebuilds the Bitmap from the bytes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection.Emit;

namespace neoXPartner {
	public class PartnerLabel : IDisposable, IUndoWrite {
		private bool isDisposed = false;
		/// <summary>
		/// Written into a fixed 32-byte ASCII field at the start of each undo record. UndoRead
		/// reads past that field without using it.
		/// </summary>
		public const string undoFlag = "Label"; // 31バイト 名称
		public const int undoFlagSize = 32;     // ラベルフラグのサイズ
		public bool isUseImage = false;
		/// <summary>
		/// Encoded image bytes; `backImage` is decoded from these by MakeBackImage and can be
		/// rebuilt from them at any time.
		/// </summary>
		public byte[]? imageData = null;
		public Bitmap? backImage = null;
		public neoXLabel label = new neoXLabel();

		#region Dotサイズ
		/// <summary>
		/// The dot fields are derived from the label's mm values by GetLabelDot and turned back
		/// into mm by GetLabelMM.
		/// </summary>
		public uint widthD;
		public uint heightD;
		public uint topMarginD;
		public uint bottomMarginD;
		public uint leftMarginD;
		public uint rightMarginD;
		public uint gapD;
		#endregion

		/// <summary>
		/// Takes a copy of the given label, so later changes to the caller's object do not reach
		/// this one, and then recomputes the dot fields with the default factor.
		/// </summary>
		internal void FromNeoXLabel(neoXLabel label) {
			this.label = label.Copy();
			GetLabelDot();
		}

		/// <summary>
		/// The target is disposed first, which drops its image bytes and disposes its Bitmap before
		/// the new values are copied in. Image bytes are copied only when isUseImage is set, so
		/// otherwise the target ends up with none.
		/// </summary>
		public void CopyTo(PartnerLabel pl) {
			pl.Dispose();

			pl.widthD = widthD;     // ラベル規格のdot幅 72dpi相当
			pl.heightD = heightD;   // ラベル規格のdot高さ 72dpi相当
			pl.topMarginD = topMarginD;     // 上余白
			pl.bottomMarginD = bottomMarginD;       // 下余白
			pl.leftMarginD = leftMarginD;       // 左余白
			pl.rightMarginD = rightMarginD;      // 右余白
			pl.gapD = gapD;         // ラベル間
			pl.label = label.Copy();

			pl.isUseImage = isUseImage;
			if(isUseImage && imageData != null) { //imageDataには、バイト配列でビットマップが入っている
				pl.imageData = new byte[imageData.Length];
				Array.Copy(imageData, pl.imageData, imageData.Length);
			}
			if(backImage != null) {                 // この画像はなくても再生成できる
				pl.backImage = (Bitmap)backImage.Clone();
			}
		}
		public PartnerLabel Copy() {
			PartnerLabel pl = new PartnerLabel();
			CopyTo(pl);

			return pl;
		}

		/// <summary>
		/// A pix value of zero or less selects the default factor of 11.8 dots per mm in
		/// GetDotFromMM.
		/// </summary>
		public void GetLabelDot(Single pix = 0) {
			widthD = GetDotFromMM(label.widthF, pix);
			heightD = GetDotFromMM(label.heightF, pix);

			topMarginD = GetDotFromMM(label.topMarginF, pix);
			bottomMarginD = GetDotFromMM(label.bottomMarginF, pix);

			leftMarginD = GetDotFromMM(label.leftMarginF, pix);
			rightMarginD = GetDotFromMM(label.rightMarginF, pix);

			gapD = GetDotFromMM(label.gapF, pix);
		}

		public static UInt32 GetDotFromMM(Single mm, Single pix = 0) {
			pix = pix <= 0 ? 11.8f : pix;

			// The cast truncates toward zero: 12.34 mm × 11.8 = 145.612, which gives 145 dots.
			return (UInt32)(mm * pix);
		}

		public void GetLabelMM() {
			label.widthF = GetMMFromDot(widthD);
			label.heightF = GetMMFromDot(heightD);

			label.topMarginF = GetMMFromDot(topMarginD);
			label.bottomMarginF = GetMMFromDot(bottomMarginD);

			label.leftMarginF = GetMMFromDot(leftMarginD);
			label.rightMarginF = GetMMFromDot(rightMarginD);

			label.gapF = GetMMFromDot(gapD);
		}

		/// <summary>
		/// Converts with the same factor and truncates to one decimal. For example, 145 dots / 11.8
		/// = 12.288, ×10 = 122.88, floored to 122, /10 = 12.2 mm. So a mm→dot→mm round trip can
		/// lose a little.
		/// </summary>
		public static Single GetMMFromDot(UInt32 v) {
			// 微妙にぶれるのでそろえてます
			return (Single)(Int32)Math.Floor(v / 11.8f * 10) / 10;
		}

		/// <summary>
		/// Compares the label and, when isUseImage is set, the image bytes one by one. The dot
		/// fields and `backImage` are not compared.
		/// </summary>
		public override bool Equals(object? obj) {
			if(base.Equals(obj)) { return true; }

			if(!(obj is PartnerLabel pl)) { return false; }
			if(!label.Equals(pl.label)) { return false; }
			if(isUseImage != pl.isUseImage) { return false; }
			if(isUseImage) {
				if(imageData.Length != pl.imageData.Length) { return false; }
				for(int i = 0; i < imageData.Length; i++) {
					if(imageData[i] != pl.imageData[i]) { return false; }
				}
			}
			return true;
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return label.caption;
		}

		/// <summary>
		/// ラベルファイルの読み込み処理 演算回数を減らすため、dot値の取得は滅多に行わない
		/// </summary>
		/// <param name="fileName">ファイルの名称</param>
		/// <param name="et"></param>
		public void ReadFromLabelFile(String fileName, EncodeTransfer et) {
			// Any exception here, including the one thrown for an unknown signature, is caught by
			// the empty catch below. The label is then left holding whatever was read before the
			// failure.
			PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(fileName);
			try {
				label = new neoXLabel();

				string lblver1 = "NeoXPartnerLabelFileV1.0";
				string lblver7 = "Neo7PartnerLabelFileV1.0";
				// The signature is read with the length of the first signature string; both
				// signatures have the same length.
				string lbl = pb.ReadString(et, lblver1.Length);
				if(lbl == lblver1) {
					string s = pb.ReadAsciiString(36);
					// When the 36-character ID is not a valid GUID, a new random GUID is assigned.
					try {
						label.gid = new Guid(s).ToString();
					} catch {
						label.gid = Guid.NewGuid().ToString();
					}

					label.caption = pb.ReadString(et, 50);

					label.heightF = pb.ReadFloat();     // ラベル規格のmm 高さ
					label.widthF = pb.ReadFloat();       // ラベル規格のmm 幅
					label.gapF = pb.ReadFloat();        // ラベル間

					label.topMarginF = pb.ReadFloat();         // 上余白
					label.bottomMarginF = pb.ReadFloat();      // 下余白
					label.leftMarginF = pb.ReadFloat();        // 左余白
					label.rightMarginF = pb.ReadFloat();       // 右余白

					label.markLocation = pb.ReadFloat();        // マークの位置調整(mm).
					label.printPosAdjust = pb.ReadFloat();		// 印刷位置調整
					label.tearOffPosAdjust = pb.ReadFloat();	// ちぎり位置調整
					label.peelOffPosAdjust = pb.ReadFloat();	// はがし位置調整
					label.continuePosAdjust_unused = pb.ReadFloat();       // 連続紙の間隔調整

					label.labelType = (LabelType)pb.ReadByte();            // ラベルの種類
					label.markSensitivity = pb.ReadByte();      // マーク検知感度ステップ番号
					label.gapSensitivity = pb.ReadByte();      // ギャップ検知感度ステップ番号
					label.markDCP = pb.ReadByte();     // マーク検知自動調整値
					label.gapDCP = pb.ReadByte();     // ギャップ検知自動調整値
					// After these four lines each pair ends up either both nonzero or both zero.
					// For example, sensitivity 3 with adjust value 0 ends with sensitivity 0.
					if(label.markSensitivity == 0) label.markDCP = 0;	// 自動設定していない場合は自動調整値は０
					if(label.markDCP == 0) label.markSensitivity = 0;
					if(label.gapSensitivity == 0) label.gapDCP = 0;	// 自動設定していない場合は自動調整値は０
					if(label.gapDCP == 0) label.gapSensitivity = 0;

					isUseImage = pb.ReadBool();

					if(isUseImage) {
						int imgSize = pb.ReadInt();
						imageData = pb.ReadByteArray(imgSize, false); // 画像データ

						MakeBackImage();
					}

					label.printDark = pb.ReadByte();           // 印字濃度
					label.printSpeedAC = pb.ReadByte();        // 印字速度
					label.printSpeedDC = pb.ReadByte();        // キャリブレーションスピード

					label.cutPosAdjust = pb.ReadFloat();        // カットポジション調整

					label.isDalvenexLabel = pb.ReadBool();       // 機種専用ラベル
					label.isFreesizeLabel = pb.ReadBool();          // フリーサイズラベル

					label.tag = (int)pb.ReadUint(); // リミットオーバーフラグをここに入れる

					label.isForbidCut = pb.ReadBool();
					label.isTransparentPaper = pb.ReadBool();										// Neo7から！

					// Whatever the file held, these values are overwritten after reading: both
					// sensitivities become 0, the calibration speed 100, and the print speed 130
					// unless the paper is transparent.
					label.markSensitivity = 0;           // マーク検知感度ステップ番号
					label.gapSensitivity = 0;           // ギャップ検知感度ステップ番号

					label.printSpeedDC = 100;      // キャリブレーションスピード
					if(!label.isTransparentPaper) {
						label.printSpeedAC = 130;      // 印字速度
					}

					label.isDalvenexLabel = true;

					// A free-size label always gets a top margin of 2 and a height of 800,
					// whatever was stored.
					if(label.isFreesizeLabel) {
						label.topMarginF = 2;
						label.heightF = 800;
					}

					// The dot values are derived here once per file, not on each use.
					GetLabelDot();
				} else if(lbl == lblver7) {
					// The shared VarToByte.DataEndian setting is switched to big-endian for this
					// format only; the finally block restores little-endian even if reading fails.
					VarToByte.DataEndian = DataEndian.BigEndian;
					try {
						string s = pb.ReadAsciiString(36);
						try {
							label.gid = new Guid(s).ToString();
						} catch {
							label.gid = Guid.NewGuid().ToString();
						}

						label.caption = pb.ReadString(et, 50);

						// Sizes in this format are unsigned 16-bit values; the optional float
						// block further down may replace them.
						label.heightF = pb.ReadUshort();     // ラベル規格のmm 高さ
						label.widthF = pb.ReadUshort();       // ラベル規格のmm 幅
						label.gapF = pb.ReadUshort();        // ラベル間

						label.topMarginF = pb.ReadUshort();         // 上余白
						label.bottomMarginF = pb.ReadUshort();      // 下余白
						label.leftMarginF = pb.ReadUshort();        // 左余白
						label.rightMarginF = pb.ReadUshort();       // 右余白

						label.markLocation = pb.ReadFloat();        // マークの位置調整(mm).
						label.printPosAdjust = pb.ReadFloat();		// 印刷位置調整
						label.tearOffPosAdjust = pb.ReadFloat();	// ちぎり位置調整
						label.peelOffPosAdjust = pb.ReadFloat();	// はがし位置調整
						label.continuePosAdjust_unused = pb.ReadFloat();       // 連続紙の間隔調整

						label.labelType = (LabelType)pb.ReadByte();            // ラベルの種類
						label.markSensitivity = pb.ReadByte();      // マーク検知感度ステップ番号
						label.gapSensitivity = pb.ReadByte();      // ギャップ検知感度ステップ番号
						label.markDCP = pb.ReadByte();     // マーク検知自動調整値
						label.gapDCP = pb.ReadByte();     // ギャップ検知自動調整値
						if(label.markSensitivity == 0) label.markDCP = 0;	// 自動設定していない場合は自動調整値は０
						if(label.markDCP == 0) label.markSensitivity = 0;
						if(label.gapSensitivity == 0) label.gapDCP = 0;	// 自動設定していない場合は自動調整値は０
						if(label.gapDCP == 0) label.gapSensitivity = 0;

						// These fixed-size blocks are skipped; their content is not used.
						pb.ReadByteArray(64, false);
						pb.ReadByteArray(28, false);

						isUseImage = pb.ReadBool();
						pb.ReadByteArray(67, false);

						if(isUseImage) {
							int imgSize = pb.ReadInt();
							string mapfileName = pb.ReadAsciiString(36);
							// The stored size also covers the map file name plus one byte, so
							// these are subtracted. For example, a size of 1000 with a
							// 36-character name leaves 963 bytes of image data.
							imgSize = imgSize - mapfileName.Length - 1;

							imageData = pb.ReadByteArray(imgSize, false); // 画像データ

							MakeBackImage();
						}

						// The file may end before any of the following groups. Each group is read
						// only while bytes remain, and a missing group keeps the values already
						// set.
						if(pb.Position < pb.Length) {
							label.printDark = pb.ReadByte();           // 印字濃度
							label.printSpeedAC = pb.ReadByte();        // 印字速度
							label.printSpeedDC = pb.ReadByte();        // キャリブレーションスピード
						}

						if(pb.Position < pb.Length) {
							label.cutPosAdjust = pb.ReadFloat();        // カットポジション調整
						}

						if(pb.Position < pb.Length) {
							label.isDalvenexLabel = pb.ReadBool();       // 機種専用ラベル
						}

						// A stored zero keeps the size read earlier as ushort, so only nonzero
						// floats replace it.
						if(pb.Position < pb.Length) {
							Single v;
							v = pb.ReadFloat();
							label.heightF = v == 0 ? label.heightF : v;
							v = pb.ReadFloat();
							label.widthF = v == 0 ? label.widthF : v;
							v = pb.ReadFloat();
							label.gapF = v == 0 ? label.gapF : v;

							v = pb.ReadFloat();
							label.topMarginF = v == 0 ? label.topMarginF : v;
							v = pb.ReadFloat();
							label.bottomMarginF = v == 0 ? label.bottomMarginF : v;
							v = pb.ReadFloat();
							label.leftMarginF = v == 0 ? label.leftMarginF : v;
							v = pb.ReadFloat();
							label.rightMarginF = v == 0 ? label.rightMarginF : v;
						}

						if(pb.Position < pb.Length) {
							label.isFreesizeLabel = pb.ReadBool();          // フリーサイズラベル
						}

						if(pb.Position < pb.Length) {
							label.tag = (int)pb.ReadUint(); // リミットオーバーフラグをここに入れる
						}

						label.markSensitivity = 0;           // マーク検知感度ステップ番号
						label.gapSensitivity = 0;           // ギャップ検知感度ステップ番号

						label.printSpeedDC = 100;      // キャリブレーションスピード
						label.printSpeedAC = 130;      // 印字速度

						label.isDalvenexLabel = true;

						if(label.isFreesizeLabel) {
							label.topMarginF = 2;
							label.heightF = 800;
						}

						GetLabelDot();
					} finally {
						VarToByte.DataEndian = DataEndian.LittleEndian;
					}

				} else {
					throw new Exception();
				}

			} catch {
			}
			pb.Dispose();
		}

		/// <summary>
		/// Always writes the first format, in the same field order that ReadFromLabelFile reads it
		/// back. The two fields after the tag are read only by the first-format branch.
		/// </summary>
		public void WriteToLabelFile(String fileName, EncodeTransfer et) {
			PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
			pb.WriteString("NeoXPartnerLabelFileV1.0", et, "NeoXPartnerLabelFileV1.0".Length);
			// 用紙固有IDをセットする。
			pb.WriteAsciiString(label.gid, 36);

			pb.WriteString(label.caption, et, 50);

			pb.WriteFloat(label.heightF);     // ラベル規格のmm 高さ
			pb.WriteFloat(label.widthF);      // ラベル規格のmm 幅
			pb.WriteFloat(label.gapF);        // ラベル間

			pb.WriteFloat(label.topMarginF);         // 上余白
			pb.WriteFloat(label.bottomMarginF);      // 下余白
			pb.WriteFloat(label.leftMarginF);        // 左余白
			pb.WriteFloat(label.rightMarginF);       // 右余白

			pb.WriteFloat(label.markLocation);        // マークの位置調整(mm).
			pb.WriteFloat(label.printPosAdjust);		// 印刷位置調整
			pb.WriteFloat(label.tearOffPosAdjust);       // ちぎり位置調整
			pb.WriteFloat(label.peelOffPosAdjust);      // はがし位置調整
			pb.WriteFloat(label.continuePosAdjust_unused);       // 連続紙の間隔調整

			pb.WriteByte((byte)label.labelType);            // ラベルの種類
			pb.WriteByte(label.markSensitivity);      // マーク検知感度ステップ番号
			pb.WriteByte(label.gapSensitivity);      // ギャップ検知感度ステップ番号
			pb.WriteByte(label.markDCP);     // マーク検知自動調整値
			pb.WriteByte(label.gapDCP);     // ギャップ検知自動調整値

			pb.WriteBool(isUseImage);

			if(isUseImage) {
				pb.WriteInt(imageData.Length);
				pb.WriteByteArray(imageData, false); // 画像データ
			}

			pb.WriteByte(label.printDark);           // 印字濃度
			pb.WriteByte(label.printSpeedAC);        // 印字速度
			pb.WriteByte(label.printSpeedDC);        // キャリブレーションスピード

			pb.WriteFloat(label.cutPosAdjust);        // カットポジション調整

			pb.WriteBool(label.isDalvenexLabel);       // 機種専用ラベル
			pb.WriteBool(label.isFreesizeLabel);          // フリーサイズラベル

			// Stored as a signed int; the reader reads it as uint and casts it back to int.
			pb.WriteInt(label.tag); // リミットオーバーフラグをここに入れる

			pb.WriteBool(label.isForbidCut); // 切断禁止
			pb.WriteBool(label.isTransparentPaper);     // Neo7から！

			pb.SaveToFile(fileName);
			pb.Dispose();
		}

		/// <summary>
		/// Repeat calls do nothing. The Bitmap is disposed but the field still refers to it.
		/// </summary>
		public void Dispose() {
			if(isDisposed) return;
			isDisposed = true;

			if(imageData != null) {
				imageData = null;
			}
			if(backImage != null) {
				backImage.Dispose();
			}
		}

		/// <summary>
		/// The decoded image is copied into a new Bitmap, so the result no longer needs the
		/// MemoryStream, which is closed when the using block ends.
		/// </summary>
		public void MakeBackImage() {
			if(isUseImage) {
				using(MemoryStream ms = new MemoryStream(imageData))
				using(Image img = Bitmap.FromStream(ms)) {
					backImage = new Bitmap(img);    // 背景画像データを作る
				}
			}
		}

		/// <summary>
		/// Writes a length-prefixed record: flag, the seven dot values, the image flag, the image
		/// length (0 when there are no bytes) with the bytes, and then the label. UndoRead expects
		/// exactly this order.
		/// </summary>
		public void UndoWrite(PartnerBuffer write, EncodeTransfer et) {
			PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
			pb.WriteAsciiString(undoFlag, undoFlagSize);
			pb.WriteUint(widthD);
			pb.WriteUint(heightD);
			pb.WriteUint(topMarginD);
			pb.WriteUint(bottomMarginD);
			pb.WriteUint(leftMarginD);
			pb.WriteUint(rightMarginD);
			pb.WriteUint(gapD);
			// 画像
			pb.WriteBool(isUseImage);
			if(imageData == null) {
				pb.WriteInt(0);
			} else {
				pb.WriteInt(imageData.Length);
				pb.WriteByteArray(imageData, false);
			}
			// ラベルの書き出し
			label.Write(pb, et);

			write.WriteInt((int)pb.Length);
			write.WritePartnerBuffer(pb);
			pb.Dispose();
		}

		public void UndoRead(PartnerBuffer read, EncodeTransfer et) {
			Int32 ss;
			ss = read.ReadInt();
			PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, ss, false);

			String name = pb.ReadAsciiString(undoFlagSize);

			widthD = pb.ReadUint();
			heightD = pb.ReadUint();
			topMarginD = pb.ReadUint();
			bottomMarginD = pb.ReadUint();
			leftMarginD = pb.ReadUint();
			rightMarginD = pb.ReadUint();
			gapD = pb.ReadUint();

			isUseImage = pb.ReadBool();
			ss = pb.ReadInt();
			// A stored length of 0 means no image bytes, so imageData becomes null.
			if(ss > 0) {
				imageData = pb.ReadByteArray(ss, false);
			} else {
				imageData = null;
			}

			label = new neoXLabel();
			label.Read(pb, et);

			// The Bitmap is rebuilt only when isUseImage is set.
			MakeBackImage();

			pb.Dispose();
		}

		/// <summary>
		/// Rotates the image, swaps width and height, turns the margins a quarter turn and then
		/// recomputes the dot values with the default factor.
		/// </summary>
		public void RotationLabel() {
			// 画像の用紙に対して90度反時計回りに回転させる
			if(isUseImage) {
				Boolean isCreate = false;
				// If no Bitmap exists yet, one is decoded just for the rotation and disposed again
				// at the end, so the object keeps its previous state.
				if(backImage == null) {
					MakeBackImage();
					isCreate = true;
				}

				backImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
				MemoryStream ms2 = new MemoryStream();

				// The rotated image is saved back as BMP, so after this `imageData` holds BMP
				// bytes whatever format it had before.
				backImage.Save(ms2, System.Drawing.Imaging.ImageFormat.Bmp);
				try {
					imageData = ms2.ToArray();
				} catch {
					isUseImage = false;
					imageData = null;
				}

				if(isCreate) {
					backImage.Dispose();
					backImage = null;
				}
			}

			// 高さと幅を逆転させる
			Single wk;
			wk = label.widthF;
			label.widthF = label.heightF;
			label.heightF = wk;

			// 余白の値も補正しなければならない
			Single left, right, top, bottom;
			left = label.leftMarginF;
			right = label.rightMarginF;

			top = label.topMarginF;
			bottom = label.bottomMarginF;

			// The margins move one side over. For example, top 1, right 2, bottom 3, left 4 become
			// top 2, right 3, bottom 4, left 1.
			label.bottomMarginF = left;
			label.leftMarginF = top;

			label.rightMarginF = bottom;
			label.topMarginF = right;

			GetLabelDot();
		}

		/// <summary>
		/// Copies the given label and gives the copy this label's GUID, so the equality check
		/// ignores the GUID and compares only the content.
		/// </summary>
		public Boolean ImportUseExistEnable(PartnerLabel lbl) {
			// 用紙データのインポートでのみ使用

			PartnerLabel pl = lbl.Copy();
			pl.label.gid = label.gid;

			return Equals(pl);
		}
	}
}
