/*
 * Edit-box field that holds one bit range of a shared register value. The constructor parses the
 * bounds once, and the accessors hand them to a BitPDCHandler, which packs and unpacks the field's
 * value.
 */
using System.Windows.Forms;
using System;

namespace Insight
{
    class BitEditPDC : EditPDC, BitPDC
    {
        private ValueFmtr format;
        private PDCEvent controlEvent;
        private int LB;
        private int HB;

        public BitEditPDC( string input):base (input)
        {
            // Options start two characters past the last double quote, and here the first two
            // entries are LB and HB.
            string PDCOptions = input.Trim().Substring(input.Trim().LastIndexOf('"')+2);
            string[] options = PDCOptions.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                
            format = new ValueFmtr();
            this.controlEvent = getControlEvent();

            try
            {
                LB = int.Parse(options[0].Trim());
                HB = int.Parse(options[1].Trim());
            }
            catch (Exception)
            {
                // After a parse failure both bounds become 0, which gives a one-bit field at bit
                // 0.
                MessageBox.Show("BitSelectPDC Problem getting LB/HB " + LB + " / " + HB);
                LB = 0;
                HB = 0;
            }

            if (options.Length == 8 && options[7].Contains("true"))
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

        public override string ToString()
        {
            return base.ToString() + ":" + LB + ":" + HB;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
