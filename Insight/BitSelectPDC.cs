/*
 * Drop-down field that holds one bit range of a shared register value. The bounds come from the
 * parenthesised option list, and each change of selection is passed on through the control event
 * so the owner can react.
 */
using System;
using System.Windows.Forms;


namespace Insight 
{
	class BitSelectPDC : SelectPDC, BitPDC
	{
        int LB;
        int HB;
        ComboBox select;
        ValueFmtr format;
        PDCEvent controlEvent;

        public BitSelectPDC(string input):base(input)
		{
            string options = input.Substring(input.LastIndexOf("(")+1);
            options = options.Substring(0, options.IndexOf(')'));

            char[] delimit = { ',' };
            string[] opt = options.Split(delimit, StringSplitOptions.RemoveEmptyEntries);
            format = new ValueFmtr();
            this.controlEvent = getControlEvent();
            select = getSelectBox();
            // The handler is attached once here, and the event delegate is read at construction,
            // so the handler checks it for null.
            select.SelectedIndexChanged += new EventHandler(select_SelectedIndexChanged);
            
            try
            {
                LB = int.Parse(opt[5].Trim());
                HB = int.Parse(opt[6].Trim());
            }
            catch (Exception)
            {
                MessageBox.Show("BitSelectPDC Problem getting LB, HB" + opt[0] + " , " + opt[1]);
                LB = HB =  0;
            }

            // The redraw flag counts only when exactly eight options are present.
            if (opt.Length == 8 && opt[7].Contains("true") )
            {
                redraw(true);
            }
		}

        public int getDataLB()
        {
            return LB;
        }

        public int getDataHB()
        {
            return HB;
        }

        private void select_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (controlEvent != null)
                controlEvent(this.ToString(),this.GetHashCode(), getData(), CauseRedraw);
        }

        public override string ToString()
        {
            // Appending the bounds keeps the hash distinct for selects that share the base text
            // but cover different bits.
            return base.ToString() + ":" + LB + ":" + HB;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
