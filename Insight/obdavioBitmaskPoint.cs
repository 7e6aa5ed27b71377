/*
 * Parses a bitmask monitor point definition into a read message, a label, a list of bit positions,
 * matching names and a default text. When data arrives, it lists the name of every set bit. The
 * raw and scaled ranges are both set to 0-255 here.
 */
using System;
using System.Windows.Forms;

namespace Insight
{
    class obdavioBitmaskPoint :MonitorPoint
    {
        private string[] bitpositions;
        private string[] bitnames;
        private string defText;

        public obdavioBitmaskPoint(String input)
        {
            //B_CBUSACT_
            //new BitMaskMonitorPoint ("B_CBUSACT", "CBusActive", "1", "Hand;Afc;Run;Vft;Cal");
            String temp = input.Substring(input.IndexOf('(') + 1);
            // Everything between the first '(' and the next ')' is split on commas, so quoted
            // texts cannot themselves contain commas or ')'.
            temp = temp.Substring(0, temp.IndexOf(')'));
            String[] elements = temp.Split(',');

            //Element 0 is Read Message
            //Element 1 is text 
            //Element 2 is bitpositions (separated by spaces)
            //Element 3 is text associated with bits (separated by spaces)
            //Element 4 is either empty string or default text
            elements[0] = elements[0].Substring(elements[0].IndexOf('"') + 1);
            readMsg = elements[0].Substring(0, elements[0].IndexOf('"'));

            elements[1] = elements[1].Substring(elements[1].IndexOf('"') + 1);
            textString = elements[1].Substring(0, elements[1].IndexOf('"'));

            string temppositions = elements[2].Substring(elements[2].IndexOf('"') + 1);
            temppositions = temppositions.Substring(0, temppositions.IndexOf('"'));

            string tempnames = elements[3].Substring(elements[3].IndexOf('"') + 1);
            tempnames = tempnames.Substring(0, tempnames.IndexOf('"'));

            // Positions and names pair up by index, e.g. "0 2" with "Hand Run".
            bitpositions = temppositions.Split(' ');
            bitnames = tempnames.Split(' ');

            defText = elements[4].Substring(elements[4].IndexOf('"') + 1);
            defText = defText.Substring(0, defText.IndexOf('"'));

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

            // A value of zero or less shows the default text instead of an empty list.
            if (yData > 0)
            {
                int num = (int)yData;
                string outtext = "";

                for (int i = 0; i < bitpositions.Length; i++)
                {
                    string bits = bitpositions[i];
                    try
                    {
                        // Example: yData 5 with positions "0 2" has bits 1 and 4 set, so both
                        // names appear. A non-integer position, or fewer names than positions,
                        // shows an error box and that entry is skipped.
                        if( ( (int)Math.Pow(2, int.Parse(bits)) & num) > 0)
                        {
                            outtext = outtext + " " + bitnames[i] + " ";
                        }
                    }
                    catch
                    {
                        MessageBox.Show("Error setting data in bitmaskpoint");
                    }
                }
                // Each name is padded with a space on both sides.
                this.Text = textString + ":" + outtext;
            }
            else
            {
                this.Text = textString + ": " + defText;
            }
        }
    }
}
