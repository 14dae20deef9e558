/*
 * Keeps an ordered set of layouts for one partner, identified by its GUID, plus the id of the
 * current layout. The order of the `layouts` list is the real order, and `lytOrder` is rebuilt
 * from it after each add, delete or move. Adds and deletes are forwarded to the optional owner, so
 * the owner's set follows this one. Only the current id and the id order go into undo buffers; the
 * Layout objects themselves are not written.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace neoXPartner {
	public class LayoutList : IDisposable, IUndoData {
		private bool isDisposed = false;

		const int headerSize = 64;

		public LayoutManager? owner = null;

		public string partnerId {
			get {
				return guid.guid;
			}
			set {
				guid.guid = value;
			}
		}
		public PartnerGUId guid = new PartnerGUId();

		public int currentLayoutId = 0;

		public List<int> lytOrder = new List<int>();
		public List<Layout> layouts = new List<Layout>();

		/// <summary>
		/// Equality compares the current layout id, the GUID and the id order element by element.
		/// The Layout objects and the owner are not compared, so two lists holding the same ids in
		/// the same order are equal.
		/// </summary>
		public override bool Equals(object? obj) {
			if(base.Equals(obj)) {
				return true;
			}

			if(!(obj is LayoutList ll)) { return false; }
			if(ll.currentLayoutId != currentLayoutId) { return false; }

			if(!ll.guid.Equals(guid)) { return false; }

			if(ll.lytOrder.Count != lytOrder.Count) { return false; }
			for(int i = 0; i < lytOrder.Count; i++) {
				if(ll.lytOrder[i] != lytOrder[i]) { return false; }
			}

			return true;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public LayoutList Copy() {
			LayoutList newLyt = new LayoutList();
			CopyTo(newLyt);

			return newLyt;
		}

		/// <summary>
		/// The GUID is copied and both lists are new List instances, but they hold the same Layout
		/// references, and the owner is shared. Changing a Layout through the copy changes it in
		/// this list too.
		/// </summary>
		public void CopyTo(LayoutList lytList) {
			lytList.currentLayoutId = this.currentLayoutId;
			lytList.owner = this.owner;
			lytList.guid = this.guid.Copy();

			lytList.lytOrder = new List<int>(this.lytOrder);
			lytList.layouts = new List<Layout>(this.layouts);

		}
		public void Dispose() {
			if(isDisposed) return;
			isDisposed = true;

			layouts.Clear();
			lytOrder.Clear();
		}

		public bool HasLayoutType(LayoutType t) {
			foreach(Layout l in layouts) {
				if(l.header.type == t) return true;
			}
			return false;
		}



		/// <summary>
		/// Reads the record that WriteUndoBuffer produces: a length prefix, then a fixed headerSize
		/// block (skipped version int, id count, current layout id), then one int per id. Only
		/// `currentLayoutId` and `lytOrder` are restored; `layouts` is left unchanged.
		/// </summary>
		public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et) {
			// データ部Read
			int size = read.ReadInt();
			// 保存サイズ分のNeoBufferを生成
			PartnerBuffer dataBuffer = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

			// ヘッダ部サイズ分
			PartnerBuffer headerBuffer = PartnerBuffer.MakeAPartnerBuffer(dataBuffer, headerSize, false);
			headerBuffer.ReadInt();         // Lytヘッダ部のバージョンを読み飛ばす
			int cnt = headerBuffer.ReadInt();           // Lytの数

			currentLayoutId = headerBuffer.ReadInt();

			headerBuffer.Dispose();

			// レイアウト数分のIDを書き込み
			lytOrder.Clear();
			for(int i = 0; i < cnt; i++) {
				lytOrder.Add(dataBuffer.ReadInt());
			}
			dataBuffer.Dispose();
		}



		/// <summary>
		/// The whole record is built in a temporary buffer first, so its length can be written
		/// ahead of it. ReadUndoBuffer needs that prefix to cut out exactly this record.
		/// </summary>
		public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et) {
			PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();

			PartnerBuffer headerBuffer;
			headerBuffer = PartnerBuffer.MakeAPartnerBuffer(64);
			headerBuffer.WriteReverse(4);		// ヘッダ部のサイズ
			headerBuffer.WriteInt(lytOrder.Count);
			// When an owner exists, its current layout id is saved instead of this list's own
			// value.
			headerBuffer.WriteInt(owner == null ? currentLayoutId : owner.currentLayoutId);
			pb.WritePartnerBuffer(headerBuffer);
			headerBuffer.Dispose();

			lytOrder.ForEach((int id) => {
				pb.WriteInt(id);
			});

			write.WriteInt((int)pb.Length);
			write.WritePartnerBuffer(pb);

			pb.Dispose();
		}



		public Layout? GetLayout(int id) {
			foreach(Layout l in layouts) {
				if(l.header.id == id) return l;
			}

			return null;
		}

		/// <summary>
		/// Moves a layout to a new index. For example, ids [1,2,3] with id 3 moved to index 0
		/// become [3,1,2] once the layout is removed and inserted. Valid indexes run from 0 to the
		/// count after removal, and an unknown id changes nothing.
		/// </summary>
		public void ResetLayoutOrder(int id, int newIndex) {
			Layout? newLyt = null;
			for(int i = layouts.Count - 1; i >= 0; i--) {
				if(layouts[i].header.id == id) {
					newLyt = layouts[i];
					layouts.RemoveAt(i);
					break;
				}
			}

			if(newLyt == null) return;

			if(newIndex >= 0 && !(newIndex > layouts.Count)) {
				layouts.Insert(newIndex, newLyt);
			}
			ResetOrder();
		}



		private void ResetOrder() {
			lytOrder.Clear();
			layouts.ForEach((Layout lytq) => {
				lytOrder.Add(lytq.header.id);
			});
		}



		public void DeleteLayout(int id) {
			for(int i = layouts.Count - 1; i >= 0; i--) {
				if(layouts[i].header.id == id) {
					layouts.RemoveAt(i);
					break;
				}
			}

			ResetOrder();

			if(owner != null) {	// 親参照を持っている場合は、親のレイアウトも削除する
				owner.DeleteLayout(id);
			}
		}

		/// <summary>
		/// The owner receives the same Layout instance, but only when it has no layout with that id
		/// yet, so adding twice does not duplicate it there.
		/// </summary>
		public void AddLayout(Layout lyt) {
			layouts.Add(lyt);
			ResetOrder();

			if(owner != null) {// 親参照を持っている場合は、親のレイアウトを検査して、もし無かったら親に追加する
				Layout? masterLyt = owner.GetLayout(lyt.header.id);
				if(masterLyt == null) {
					owner.AddLayout(lyt);
				}
			}
		}

		public void Clear() {
			lytOrder.Clear();
			layouts.Clear();
		}

		public Layout? GetMasterLayout() {
			foreach(Layout l in layouts) {
				if(l.IsMasterLayout()) return l;
			}

			return null;
		}

		/// <summary>
		/// Counts the layouts that are neither print layouts nor the master layout.
		/// </summary>
		public int GetNormalLayoutCount() {
			int count = 0;
			foreach(Layout l in layouts) {
				if(!l.IsPrintLayout() && !l.IsMasterLayout()) {
					count++;
				}
			}
			return count;
		}
		public int GetPrintLayoutCount() {
			int count = 0;
			foreach(Layout l in layouts) {
				if(l.IsPrintLayout()) {
					count++;
				}
			}
			return count;
		}
	}
}
