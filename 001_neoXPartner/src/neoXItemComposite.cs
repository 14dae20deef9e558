/*
 * Holds the settings that chain an item to the keys before and after it and say how the gap is
 * filled, and moves them between memory, a PartnerBuffer and the neo7ItemComposite form. Write and
 * Read walk one fixed field order directly on the shared buffer, so a change to one needs the same
 * change in the other. Copy builds a default instance and lets CopyTo overwrite every field that
 * Equals compares, so a copy compares equal to its source.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// composite用の属性です。
    /// </summary>
    public class neoXItemComposite
    {
        /// <summary>
        /// 直前のキー
        /// </summary>
        public string firstItemKey; // 4Byte

        /// <summary>
        /// 次のキー
        /// </summary>
        public string nextItemKey; // 4Byte

        public CompositeFillMode fillMode;
        public sbyte fillChar;

        public neoXItemComposite()
        {
            firstItemKey = "";
            nextItemKey = "";
            fillMode = CompositeFillMode.FillNone;
            fillChar = 0x20;// 半角空白
        }

        public override bool Equals(object obj)
        {
            // Reference equality returns true at once; otherwise null or any object that is not a
            // neoXItemComposite is unequal, and both keys are compared as strings by value.
            if (base.Equals(obj)) return true;

            neoXItemComposite item = obj as neoXItemComposite;

            if (item == null) return false;
            if (item.firstItemKey != this.firstItemKey) return false;
            if (item.nextItemKey != this.nextItemKey) return false;
            if (item.fillMode != this.fillMode) return false;
            if (item.fillChar != this.fillChar) return false;

            return true;

        }

        /// <summary>
        /// ハッシュ値を取得。
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// このオブジェクトのコピーを作成します。
        /// </summary>
        /// <returns></returns>
        public neoXItemComposite Copy()
        {
            neoXItemComposite composite = new neoXItemComposite();
            this.CopyTo(composite);
            return composite;
        }

        public void CopyTo(neoXItemComposite nic)
        {
            nic.fillChar = this.fillChar; // 1Byte

            nic.firstItemKey = this.firstItemKey; // 4Byte
            nic.nextItemKey = this.nextItemKey; // 4Byte

            nic.fillMode = this.fillMode; // 1Byte
        }

        public void Write(PartnerBuffer write)
        {
            write.WriteAsciiString(this.firstItemKey, 4);
            // A zero byte sits between the first key and the fill mode, and Read skips it with a
            // bare ReadByte; dropping it on either side shifts every later field.
            write.WriteByte(0);
            write.WriteByte((byte)this.fillMode);
            write.WriteSbyte(this.fillChar);
            write.WriteAsciiString(this.nextItemKey, 4);
        }

        public void Read(PartnerBuffer read)
        {
            this.firstItemKey = read.ReadAsciiString(4);
            read.ReadByte();
            // The raw byte is cast without a range check, so a byte outside the defined
            // CompositeFillMode values still becomes an enum value.
            this.fillMode = (CompositeFillMode)read.ReadByte();
            this.fillChar = read.ReadSbyte();
            this.nextItemKey = read.ReadAsciiString(4);
        }

        /// <summary>
        /// NEO7フォーマットの値からインスタンスを更新します。
        /// </summary>
        /// <param name="nic"></param>
        public void FromNeo7ItemComposite(neo7ItemComposite nic)
        {
            this.fillChar = nic.fillChar;

            this.firstItemKey = nic.firstItemKey;
            this.nextItemKey = nic.nextItemKey;

            this.fillMode = nic.fillMode;
        }


        public neo7ItemComposite ToNeo7ItemComposite()
        {
            neo7ItemComposite nic = new neo7ItemComposite();
            nic.fillChar = this.fillChar;

            nic.firstItemKey = this.firstItemKey;
            nic.nextItemKey = this.nextItemKey;

            nic.fillMode = this.fillMode;

            return nic;
        }

    }
}
