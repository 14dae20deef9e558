/*
 * Holds a key with its display caption and the padding settings used for its value: fill mode,
 * fill character and time composite mode, all public and writable.
 */
namespace neoXPartner
{
    public class ItemKeyProperty
    {
        private string key;
        private string caption;
        private CompositeFillMode fillMode;
        private sbyte fillChar;
        public string Key
        {
            get { return key; }
            set { key = value; }
        }
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }
        public CompositeFillMode FillMode
        {
            get { return fillMode; }
            set { fillMode = value; }
        }
        public sbyte FillChar
        {
            get { return fillChar; }
            set { fillChar = value; }
        }
        public TimeCompositeMode timeComMode = TimeCompositeMode.FixLength;

        public ItemKeyProperty()
        {
            fillMode = CompositeFillMode.FillNone;
            // 0x20 is the ASCII space, paired by default with FillNone.
            fillChar = 0x20;
        }

        /// <summary>
        /// Returns the caption, so this is null until Caption is set.
        /// </summary>
        public override string ToString()
        {
            return caption;
        }
    }
}
