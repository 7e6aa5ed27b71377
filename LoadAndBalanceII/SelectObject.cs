/*
 * Pairs the text a combo box shows through ToString with a value string and an integer parsed from
 * that string.
 */
namespace LoadAndBalanceII
{
    class SelectObject
    {
        private string display;
        private string value;
        private int intValue;

        public SelectObject()
        {
            this.display = "";
            this.value = "";
            // Starts at -1 here; in the other paths a failed parse leaves 0 instead.
            intValue= -1;
        }

        public SelectObject(string dis, string val)
        {
            this.display = dis;
            this.value = val;
            int.TryParse(this.value, out intValue);
        }

        public void setDisplay(string dsply)
        {
            this.display = dsply;
        }

        public void setValue(string val)
        {
            this.value = val;
            int.TryParse(this.value, out intValue);
        }

        public string getValue()
        {
            return this.value;
        }
        /// <summary>
        /// Setting Value changes only the integer, not the string returned by getValue.
        /// </summary>
        public int Value
        {
            get
            {
                return intValue;
            }
            set
            {
                intValue = value;
            }
        }

        public override string ToString()
        {
            return this.display;
        }
    }
}
