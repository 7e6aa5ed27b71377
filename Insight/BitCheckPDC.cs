/*
 * Check-box field that owns one bit range of a shared register value. The constructor reads the
 * range bounds and the redraw flag from the parenthesised option list. The accessors and ToString
 * expose these so a BitPDCHandler can pack the field.
 */
using System.Windows.Forms;

namespace Insight 
{
    class BitCheckPDC : CheckPDC , BitPDC
	{
        private string LB;
        private string HB;

        public BitCheckPDC(string input):base(input)
        {
            string options = input.Substring(input.LastIndexOf("(")+1);
            options = options.Substring(0, options.IndexOf(')'));

            string[] opt = options.Split(new char[] {','});
            if (opt.Length == 8 && opt[7].Contains("true"))
            {
                CauseRedraw = true;
            }
            // Bounds stay as text and are parsed again on every getDataLB or getDataHB call.
            LB = opt[5];
            HB = opt[6];
        }

        public int getDataLB()
        {
            return int.Parse(LB.Trim());
        }

        public int getDataHB()
        {
            return int.Parse(HB.Trim());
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
