using System;
using System.Text.RegularExpressions;

namespace neoXPartner {
    /// <summary>
    /// Partnerを一意に区別するGUID
    /// </summary>
    public class PartnerGUId {
        /// <summary>
        /// Holds the ID text; a parsed ID keeps the caller's casing and format.
        /// </summary>
        public string guid;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public PartnerGUId() {
            guid = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="guid"></param>
        public PartnerGUId(PartnerGUId guid) {
            this.guid = guid.guid;
        }

        /// <summary>
        /// 文字列からパートナGUIDを作成する
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static PartnerGUId GetAPartnerGUID(string guid) {
            // Returns null rather than throwing when the text is not a GUID.
            if ( !IfStr2Guid(guid) )
                return null;

            PartnerGUId pguid = new PartnerGUId();
            pguid.guid = guid;

            return pguid;
        }

        /// <summary>
        /// 文字列の中身がGUIDか確認
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static bool IfStr2Guid(string str) {
            if ( str == null )
                return false;

            bool isGuid = false;
            // Accepts the hyphenated 8-4-4-4-12 form in any case. The second alternative accepts
            // 32 plain hex digits.
            Match m = Regex.Match(str, @"^[0-9a-f]{8}(-[0-9a-f]{4}){3}-[0-9a-f]{12}$|^[0-9a-f]{32}$", RegexOptions.IgnoreCase);
            if ( m.Success ) {
                isGuid = true;
            }
            return isGuid;
        }
        /// <summary>
        /// コピーを生成して返す
        /// </summary>
        /// <returns></returns>
        public PartnerGUId Copy() {
            return new PartnerGUId(this);
        }

        /// <summary>
        /// Overwrites the ID of the target instead of creating a new object.
        /// </summary>
        public void CopyTo(PartnerGUId guid) {
            guid.guid = this.guid;
        }

        public override bool Equals(object obj) {
            if ( base.Equals(obj) )
                return true;

            PartnerGUId guid = obj as PartnerGUId;
            if ( guid == null )
                return false;

            // The compare is ordinal and case-sensitive, so the same GUID in different case counts
            // as unequal.
            if ( guid.guid != this.guid )
                return false;

            return true;
        }

        /// <summary>
        /// Equals compares values and the hash is taken from the ID text, so equal IDs hash alike.
        /// </summary>
        public override int GetHashCode() {
            return guid == null ? 0 : guid.GetHashCode();
        }

        public override string ToString() {
            return guid;
        }
    }
}
