using System;

namespace Insight
{
    /// <summary>
    /// Range parsed from a "new VarRangePDC(rlow, rhigh, lcmnd, lpos, hcmnd, hpos, dcmnd, dpos[,
    /// isdiff])" line: a fixed raw range whose scale minimum, maximum and decimal places are the
    /// values of other parameters, named as command and position.
    /// </summary>
    class VarPDCRange : PDCRange
    {
        private string lowCmd, highCmd, decCmd;

        public VarPDCRange(string input)
        {
            String[] tokens = input.Substring(input.LastIndexOf('(') + 1).Split(',');
            for (int i = 0; i < tokens.Length; i++)
            {
                tokens[i] = tokens[i].Trim().TrimEnd(';').TrimEnd(')').Trim().Trim('"');
            }

            isVarRange(true);
            setMin(double.Parse(tokens[0]));
            setMax(double.Parse(tokens[1]));
            lowCmd = tokens[2] + ":" + tokens[3];
            highCmd = tokens[4] + ":" + tokens[5];
            decCmd = tokens[6] + ":" + tokens[7];

            if (tokens.Length > 8 && tokens[8].Contains("true"))
            {
                setIsDiff(true);
            }
        }

        /// <summary>
        /// Keys of the HidePoints (their "param:pos" hash) that hold the scale bounds and the
        /// decimal places.
        /// </summary>
        public int getLowCmnd()
        {
            return lowCmd.GetHashCode();
        }

        public int getHighCmnd()
        {
            return highCmd.GetHashCode();
        }

        public int getDecCmnd()
        {
            return decCmd.GetHashCode();
        }
    }
}
