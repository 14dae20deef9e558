/*
 * Carries one text message tagged with a PartnerGUId between server and client. Each message made
 * by CreateAPartnerMessage gets a fresh random ID, and Copy and CopyTo duplicate both fields using
 * a separate ID object.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner {
    /// <summary>
    /// neo10のサーバとクライアント間で情報のやり取りを行う部分の情報を定義するクラス
    /// </summary>
    public class PartnerMessage {
        public string Message {
            get;
            set;
        }
        public PartnerGUId Guid {
            get;
            set;
        } = new PartnerGUId();

        private PartnerMessage()
        {
            // デフォルトは使用させない
        }

        public static PartnerMessage CreateAPartnerMessage(string msg)
        {
            PartnerMessage message = new PartnerMessage();
            message.Message = msg;

            return message;
        }

        public override string ToString()
        {
            return string.Format("{0} = {1}", this.Guid.ToString(), this.Message);
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            PartnerMessage msg = obj as PartnerMessage;
            if (msg == null)
                return false;

            if (msg.Message != this.Message)
                return false;

            if (!msg.Guid.Equals(this.Guid))
                return false;

            return true;
        }

        /// <summary>
        /// Hashing only the message text stays consistent with Equals, because messages that
        /// compare equal always have equal text.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Message == null ? 0 : this.Message.GetHashCode();
        }

        public PartnerMessage Copy()
        {
            PartnerMessage msg = new PartnerMessage();
            // The fresh random ID the new message received is replaced here by a copy of this
            // one's.
            this.CopyTo(msg);
            return msg;
        }

        public void CopyTo(PartnerMessage msg)
        {
            msg.Message = this.Message;
            // Gives the target its own PartnerGUId holding the same text, so the two messages
            // never share one ID object.
            msg.Guid = this.Guid.Copy();
        }
    }

    public class PartnerMessageSet : List<PartnerMessage> { }
}
