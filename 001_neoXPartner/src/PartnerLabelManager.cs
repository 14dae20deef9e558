/*
 * Keeps a partner's ordered label list together with a guid, and supports value equality, copying,
 * lookup and undo-buffer round trips. The undo record is an int byte length followed by a body
 * whose fixed 64-byte header holds the label count, then each label's record in list order.
 * ReadUndoBuffer must consume exactly what WriteUndoBuffer produces, in the same order. Dispose is
 * guarded by a flag, so calling it again does nothing. CopyTo and ReadUndoBuffer clear that flag
 * afterwards so the object can be reused.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;

namespace neoXPartner
{
	public class PartnerLabelManager:IUndoData
	{
		private const int headerSize = 64;

		public PartnerData owner = null;
		public PartnerGUId guid = new PartnerGUId();
		public List<PartnerLabel> labels = new List<PartnerLabel>();
		private bool isDisposed = false;
		
		/// <summary>
		/// Equality compares the guid, then the labels pair by pair, so the same labels in a
		/// different order are unequal.
		/// </summary>
		public override bool Equals (Object obj)
		{
			if(base.Equals(obj)) return true;
			
			PartnerLabelManager value = obj as PartnerLabelManager;
			if(value == null) return false;
			
			if(!this.guid.Equals(value.guid)) return false;
			if(this.labels.Count != value.labels.Count) return false;
			for(int i=0; i<this.labels.Count; i++){
				if(!this.labels[i].Equals(value.labels[i])) return false;
			}
			return true;
		}
		public override int GetHashCode ()
		{
			return base.GetHashCode();
		}
		/// <summary>
		/// Disposing the target first makes the copied labels replace its old ones rather than
		/// append to them. The owner is assigned directly, while the guid and each label go through
		/// Copy.
		/// </summary>
		public void CopyTo(PartnerLabelManager plmng){
			plmng.Dispose();
			plmng.isDisposed = false;
			plmng.owner = this.owner;
			
			plmng.guid = this.guid.Copy();
			foreach(PartnerLabel pl in this.labels){
				plmng.labels.Add(pl.Copy());
			}
		}
		public PartnerLabelManager Copy(){
			PartnerLabelManager plmng = new PartnerLabelManager();
			CopyTo(plmng);
			return plmng;
		}
		
		public PartnerLabel GetLabelByGid(string gid){
			for(int i=0; i<this.labels.Count; i++){
				if(this.labels[i].label.gid== gid) return this.labels[i];
			}
			
			return null;
		}
		public PartnerLabel GetLabelByCaption(string caption){
			for(int i=0; i<this.labels.Count; i++){
				if(this.labels[i].label.caption == caption) return this.labels[i];
			}
			
			return null;
		}
		public bool ContainsLabel(string gid){
			foreach(PartnerLabel lbl in this.labels){
				if(lbl.label.gid == gid) return true;
			}
			return false;
		}

		public string partnerId {
			get{ return this.guid.guid;}
			set{
				this.guid.guid = value;
			}
		}
		
		public void Dispose(){
			if(this.isDisposed) return;
			this.isDisposed = true;
			
			foreach(PartnerLabel lbl in this.labels){
				if(lbl != null){
					lbl.Dispose();
				}
			}
			this.labels.Clear();
		}
		/// <summary>
		/// A match in this manager's own labels is returned as is. Otherwise a copy is made from
		/// the global manager, by the default caption or else its first label. The copy gets a
		/// fresh gid and is not added to this list.
		/// </summary>
		public PartnerLabel GetDefaultLabel()
		{
			PartnerLabel ptnLbl = this.GetLabelByCaption(ProgramSetting.defaultLabelCaption);
			if(ptnLbl == null){
				DalvenexLabelManager shnLblMng = DataCenter.GetData().labelManager;
				ptnLbl = shnLblMng.GetLabelByCaption(ProgramSetting.defaultLabelCaption);
				if(ptnLbl != null){
					ptnLbl = ptnLbl.Copy();
				}
				if(ptnLbl == null && shnLblMng.labels.Count > 0){
					ptnLbl = shnLblMng.labels[0].Copy();
				}
				if(ptnLbl == null) return null;
				ptnLbl.label.gid = Guid.NewGuid().ToString();
				if(ptnLbl.label.gapF <= 0){
					ptnLbl.label.isForbidCut = true;
				}
			}
			return ptnLbl;
		}
		public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
		{
			PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer();
			
			// The header is always headerSize bytes even though it holds only the count, so the
			// reader can skip exactly that much before the labels.
			PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(headerSize);
			header.WriteInt(this.labels.Count);
			body.WritePartnerBuffer(header);
			header.Dispose();
			
			this.labels.ForEach((PartnerLabel lbl)=>{
				lbl.UndoWrite(body,et);
			});
			
			// The length prefix lets ReadUndoBuffer slice out exactly this body.
			write.WriteInt((int)body.Length);
			write.WritePartnerBuffer(body);
			body.Dispose();
		}
		public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
		{
			// Dropping the current labels and resetting the flag lets a live manager be refilled
			// from the buffer.
			Dispose();
			this.isDisposed = false;
			
			int byteLength = read.ReadInt();
			
			PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, byteLength, false);
			
			PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(pb, PartnerLabelManager.headerSize, false);
			int count = header.ReadInt();
			header.Dispose();
			
			for(int i=0; i<count; i++){
				PartnerLabel lbl = new PartnerLabel();
				lbl.UndoRead(pb,et);
				this.labels.Add(lbl);
			}
			
			pb.Dispose();
		}
	}
}
