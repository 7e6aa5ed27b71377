/*
 * Holds one range for the CFM lookups: a raw span passed to the base class through setMin and
 * setMax, a circ low/high pair, and name/position pairs for shape, diameter, length, width, K and
 * J. It is built from explicit values or by parsing a saved text form, and each getter turns a
 * pair into the hash of the text "name:pos".
 */
using System;
using System.Windows.Forms;

namespace Insight
{
    class CFMRange : PDCRange
    {
        private int RawLow;
        private int RawHigh;
        private int ShapePos;
        private int CircLow;
        private int CircHigh;
        private int DiamPos;
        private int LenPos;
        private int WidPos;
        private int KPos;
        private int JPos;
        private string ShapeCmnd;
        private string DiamCmnd;
        private string LenCmnd;
        private string WidCmnd;
        private string KCmnd;
        private string JCmnd;
        //seting up a set of Range Classes for managing the CFM lookups and calibrations

        //opening the range for the CFM types
        public CFMRange(int rlow, int rhigh,
            string shapec, int shapep,
            int circl, int circh, string diamc, int diamp,
            string lenc, int lenp, string widc, int widp,
            string kc, int kp,
            string jc, int jp)
        {
            RawLow = rlow;
            RawHigh = rhigh;
            ShapeCmnd = shapec;
            ShapePos = shapep;
            CircLow = circl;
            CircHigh = circh;
            DiamCmnd = diamc;
            DiamPos = diamp;
            LenCmnd = lenc;
            LenPos = lenp;
            WidCmnd = widc;
            WidPos = widp;
            KCmnd = kc;
            KPos = kp;
            JCmnd = jc;
            JPos = jp;
            setMin(RawLow);
            setMax(RawHigh);
            isCFMRange(true);
        }

        /// <summary>
        /// Parses the list after the last '(' once the surrounding quotes and the trailing ')' are
        /// trimmed; "(0,1023,S,1,...)" gives RawLow 0 and RawHigh 1023. Only a count of 16 fields
        /// sets the J pair, so otherwise JCmnd stays null and JPos 0. A parse error shows a message
        /// and leaves the later fields at their defaults.
        /// </summary>
        public CFMRange(string input)
        {
            try
            {
                input = input.Trim('\"');
                input = input.Trim(')');
                int ind = input.LastIndexOf('(') + 1;
                string[] word = input.Substring(ind).Split(',');
                RawLow = int.Parse(word[0]);
                RawHigh = int.Parse(word[1]);
                ShapeCmnd = word[2].Trim('\"');
                ShapePos = int.Parse(word[3]);
                CircLow = int.Parse(word[4]);
                CircHigh = int.Parse(word[5]);
                DiamCmnd = word[6].Trim('\"');
                DiamPos = int.Parse(word[7]);
                LenCmnd = word[8].Trim('\"');
                LenPos = int.Parse(word[9]);
                WidCmnd = word[10].Trim('\"');
                WidPos = int.Parse(word[11]);
                KCmnd = word[12].Trim('\"');
                KPos = int.Parse(word[13]);
                if (word.Length == 16) //version > 2.2
                {
                    JPos = int.Parse(word[15].Trim('\"'));
                    JCmnd = word[14].Trim('\"');
                }
                setMin(RawLow);
                setMax(RawHigh);
                isCFMRange(true);
            }
            catch (Exception)
            { MessageBox.Show("Problem with input on CFMRange"); }
        }

        /// <summary>
        /// Hash of the text "name:pos": ShapeCmnd "S" with ShapePos 2 hashes "S:2", and equal pairs
        /// give equal values.
        /// </summary>
        public int getShapeCmnd()
        {
            return (ShapeCmnd + ":" + ShapePos.ToString()).GetHashCode();
        }

        public int getDiamCmnd()
        {
            return (DiamCmnd + ":" + DiamPos.ToString()).GetHashCode();
        }

        public int getLenCmnd()
        {
            return (LenCmnd + ":" + LenPos.ToString()).GetHashCode();
        }

        public int getWidCmnd()
        {
            return (WidCmnd + ":" + WidPos.ToString()).GetHashCode();
        }

        /// <summary>
        /// Unlike the other getters, the text is trimmed before hashing.
        /// </summary>
        public int getKCmnd()
        {
            return (KCmnd + ":" + KPos.ToString()).Trim().GetHashCode();
        }

        public int getJCmnd()
        {
            // With no J fields parsed this hashes ":0".
            return (JCmnd + ":" + JPos.ToString()).GetHashCode();
        }

        /// <summary>
        /// Returns the K pair as "name:pos", the same text getKCmnd hashes after trimming.
        /// </summary>
        public override string ToString() { return KCmnd + ":" + KPos.ToString(); }
    }
}
