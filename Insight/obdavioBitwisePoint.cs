/*
 * Parses a single-bit monitor point definition into a read message, a label, a bit position and
 * optional names for the cleared and set states. When data arrives, the label is shown with the
 * name matching that one bit of the value. The raw and scaled ranges are both set to 0-255.
 */
using System;
using System.Windows.Forms;

namespace Insight
{
    class obdavioBitwisePoint : MonitorPoint
    {

        private String bitposition;
        private String[] bitnames;
        private String defText;
        /// <summary>
        /// 2 raised to the bit position, e.g. position 3 gives 8; it stays 0 if the position is not
        /// an integer.
        /// </summary>
        private int mask;


        public obdavioBitwisePoint(String input)
        {
            //B_HPACT_1
            //New BitWisePoint("B_HPACT1", "HandPos1", "1", "off", "on");
            String temp = input.Substring(input.IndexOf('(') + 1);
            temp = temp.Substring(0, temp.IndexOf(')'));
            String[] elements = temp.Split(',');

            //Element 0 is Read Message
            //Element 1 is text 
            //Element 2 is bitpositions 
            //Element 3 is text associated with bit zero (optional)
            //Element 4 is text associated with bit one (optional)
            elements[0] = elements[0].Substring(elements[0].IndexOf('"') + 1);
            readMsg = elements[0].Substring(0, elements[0].IndexOf('"'));

            elements[1] = elements[1].Substring(elements[1].IndexOf('"') + 1);
            textString = elements[1].Substring(0, elements[1].IndexOf('"'));

                // The position field is used as its trimmed text, with no quote stripping.
                bitposition = elements[2].Trim();

            // Both state names are read only when exactly five fields are present. Otherwise
            // bitnames stays null, and setRawData leaves the caption unchanged.
            if (elements.Length == 5)
            {
                bitnames = new String[2];
                bitnames[0] = elements[3].Substring(elements[3].IndexOf("\"") + 1);
                bitnames[0] = bitnames[0].Substring(0, bitnames[0].IndexOf("\""));
                bitnames[1] = elements[4].Substring(elements[4].IndexOf("\"") + 1);
                bitnames[1] = bitnames[1].Substring(0, bitnames[1].IndexOf("\""));
            }

            try
            {
                mask = (int)Math.Pow(2, int.Parse(bitposition));
            }
            catch
            {
                MessageBox.Show("Error setting mask in bitwisepoint");
            }


            //Some defaults for this point type.
            min = 0;
            max = 255;
            sMin = 0;
            sMax = 255;

            init();
        }

        public override void setRawData(String rawData)
        {
            base.setRawData(rawData);
            int num = (int)yData;

            if(bitnames != null && bitnames.Length == 2)
            {
                String outtext;
                // Example: mask 8 with value 12 has the bit set and shows the second name, while
                // value 4 shows the first.
                if((mask & num) > 0)
                {
                    outtext = " " + bitnames[1] + " ";
                }
                else
                {
                    outtext = " " + bitnames[0] + " ";
                }
                this.Text = textString + ":" + outtext;
            }          
        }
    }
}
