/*
 * Parses default-value commands into a table keyed by the hash of "param:position" and answers
 * lookups by that hash. addProgCmnd reads three quoted arguments from between the parentheses: a
 * parameter name, a hex enable mask and a string of four-character data groups. Each set bit of
 * the mask becomes one entry.
 */
using System;
using System.Collections;

namespace Insight
{
    class InitialCommand
    {
        private Hashtable cmndTable;

        public InitialCommand()
        {
            cmndTable = new Hashtable();
        }

        public void addProgCmnd(string progCmnd)
        {
            // Only the text between the first '(' and the next ')' is used. It is split on commas,
            // and each of the first three tokens is cut down to what lies between its quotes.
            progCmnd = progCmnd.Substring(progCmnd.IndexOf("(") + 1);
            progCmnd = progCmnd.Substring(0, progCmnd.IndexOf(")"));

            string[] tokens = progCmnd.Split(new char[] { ',' });
            tokens[0] = tokens[0].Substring(tokens[0].IndexOf("\"") + 1);
            tokens[0] = tokens[0].Substring(0, tokens[0].IndexOf("\""));
            tokens[1] = tokens[1].Substring(tokens[1].IndexOf("\"") + 1);
            tokens[1] = tokens[1].Substring(0, tokens[1].IndexOf("\""));
            tokens[2] = tokens[2].Substring(tokens[2].IndexOf("\"") + 1);
            tokens[2] = tokens[2].Substring(0, tokens[2].IndexOf("\""));

            string param = tokens[0];
            string enable = tokens[1];
            string data = tokens[2];

            // The mask and data must be well formed here. A bad hex mask, or a data length that
            // isn't a multiple of four, throws before the try below.
            int _bitSensor = Int32.Parse(enable, System.Globalization.NumberStyles.HexNumber);
            string[] Data = new string[data.Length / 4];
            int j = 0;
            int tmp = 0x00008000;
            for (int i = 0; i < data.Length; i = i + 4)
            {
                Data[j] = data.Substring(i, 4);
                j++;
            }
            j = 0;
            tmp = 0x00008000;

            progCmnd p = new progCmnd();
            try
            {
                // Bits are scanned from 15 down to 0, and data groups are taken in order. E.g.
                // mask "8001" with data "AAAABBBB" gives position 15 = "AAAA" and position 0 =
                // "BBBB".
                for (int i = 0; i < 16; i++, tmp >>= 1)
                {
                    if ((_bitSensor & tmp) == tmp && tmp > 0)
                    {
                        p.param = param;
                        p.position = (15 - i).ToString();
                        p.data = Data[j++];
                        p.hashCode = (param + ":" + p.position).GetHashCode();
                        // A duplicate key or too few data groups throws here. The message box is
                        // then shown, and later bits are not added.
                        cmndTable.Add(p.hashCode, p);
                    }
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("There is a problem with you default controller values, cmnd =" + param);
            }
        }

        public bool hasCommand(int hashCode)
        {
            return cmndTable.ContainsKey(hashCode);
        }

        public string getCmndData(int hashCode)
        {
            if (cmndTable.ContainsKey(hashCode))
            {
                return ((progCmnd)cmndTable[hashCode]).data;
            }
            return "";
        }

        struct progCmnd
        {
            public string param;
            public string position;
            public string data;
            public int hashCode;
        }
    }
}
