/*
 * Holds two option models: BeefInputData is a flat set of fourteen text values with a Copy that
 * yields a separate instance holding the same values. BeefOption wraps one neoXLayoutBeef, judges
 * equality by that object, and copies through CopyTo, which gives the target its own copy of beef.
 */
using System;

namespace neoXPartner {
	public class BeefInputData {
		public string Ai01Text {
			get => this.ai01Text;
			set => this.ai01Text = value;
		}
		public string Ai10Text {
			get => this.ai10Text;
			set => this.ai10Text = value;
		}
		public string Ai21Text {
			get => this.ai21Text;
			set => this.ai21Text = value;
		}
		public string Ai11Text {
			get => this.ai11Text;
			set => this.ai11Text = value;
		}
		public string Ai3102Text {
			get => this.ai3102Text;
			set => this.ai3102Text = value;
		}
		public string Ai251Text {
			get => this.ai251Text;
			set => this.ai251Text = value;
		}
		public string Ai7002Text {
			get => this.ai7002Text;
			set => this.ai7002Text = value;
		}
		public string Ai240Text {
			get => this.ai240Text;
			set => this.ai240Text = value;
		}
		public string Id1Text {
			get => this.id1Text;
			set => this.id1Text = value;
		}
		public string Id2Text {
			get => this.id2Text;
			set => this.id2Text = value;
		}
		public string Id3Text {
			get => this.id3Text;
			set => this.id3Text = value;
		}
		
		public string Log1Text {
			get => this.log1Text;
			set => this.log1Text = value;
		}
		public string Log2Text {
			get => this.log2Text;
			set => this.log2Text = value;
		}
		public string Log3Text {
			get => this.log3Text;
			set => this.log3Text = value;
		}

		/// <summary>
		/// Fields are copied directly, and strings are immutable, so the new instance shares no
		/// mutable state with this one. Any field added to the class must be added here or copies
		/// keep its "" initializer.
		/// </summary>
		public BeefInputData Copy() {
			BeefInputData ret = new BeefInputData();
			ret.ai01Text = this.ai01Text;
			ret.ai10Text = this.ai10Text;
			ret.ai11Text = this.ai11Text;
			ret.ai21Text = this.ai21Text;
			ret.ai240Text = this.ai240Text;
			ret.ai251Text = this.ai251Text;
			ret.ai3102Text = this.ai3102Text;
			ret.ai7002Text = this.ai7002Text;
			ret.id1Text = this.id1Text;
			ret.id2Text = this.id2Text;
			ret.id3Text = this.id3Text;
			ret.log1Text = this.log1Text;
			ret.log2Text = this.log2Text;
			ret.log3Text = this.log3Text;
			return ret;
		}

		/// <summary>
		/// Starting at "" means a fresh instance returns empty strings, not null, until a setter
		/// assigns something else.
		/// </summary>
		private string ai01Text = "";
		private string ai10Text = "";
		private string ai21Text = "";
		private string ai11Text = "";
		private string ai3102Text = "";
		private string ai251Text = "";
		private string ai7002Text = "";
		private string ai240Text = "";
		private string id1Text = "";
		private string id2Text = "";
		private string id3Text = "";
		private string log1Text = "";
		private string log2Text = "";
		private string log3Text = "";
	}
	public class BeefOption {
		public neoXLayoutBeef beef = new neoXLayoutBeef();

		public const uint CBitsMin = 8;
		public const uint CBitsMax = 32;
		public const uint CBitsDef = 20;

		/// <summary>
		/// object's Equals matches the same instance at once; a null or non-BeefOption argument
		/// returns false before beef is compared.
		/// </summary>
		public override bool Equals(object obj) {
			if(base.Equals(obj)) return true;

			BeefOption objInst = obj as BeefOption;
			if(objInst == null) return false;

			return this.beef.Equals(objInst.beef);
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		public BeefOption Copy() {
			BeefOption ret = new BeefOption();
			CopyTo(ret);
			return ret;
		}
		/// <summary>
		/// A null target is ignored. The target receives beef.Copy() rather than this.beef, so the
		/// two options do not hold the same neoXLayoutBeef reference afterward.
		/// </summary>
		public void CopyTo(BeefOption option) {
			if(option == null) return;

			option.beef = this.beef.Copy();
		}
	}
}
