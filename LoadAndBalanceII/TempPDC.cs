using System;
using System.Windows.Forms;

namespace LoadAndBalanceII
{
    class TempPDC : EditPDC
    {

        bool isDifferential;
        String posString;

        /// <summary>
        /// The temperature unit is fixed to °F. isdiff is passed to the scaling step.
        /// </summary>
        public TempPDC(int span, String cmnd, int pos, String prefix, Boolean isdiff)
            : base(span, cmnd, pos, prefix, "°F")
        {
            this.isDifferential = isdiff;

            // The parameter position becomes a one-bit mask written in hex and padded to four
            // digits. Example: pos 8 gives 0x100, written as "0100", and pos 11 gives "0800". A
            // pos above 15 produces more than four digits.
            posString = (1 << pos).ToString("X");

            while (posString.Length < 4 ) posString = "0" + posString;
        }


        /// <summary>
        /// Reads with the scaling that the write message uses, so that a value written back as it
        /// was read stays the same.
        /// </summary>
        public override void processOBDAVIOReadData(string readData)
        {
            Text = Format.DecimalScale(Format.obdavioStringToInt(readData).ToString(), currRange.Min, currRange.Max,
                currRange.ScaleMin, currRange.ScaleMax, currRange.Decimals, false, isDifferential);
        }

        /// <summary>
        /// The message is the parameter, then the bit mask, then the text scaled from the current
        /// range's scale limits to its raw limits.
        /// </summary>
        public override String getOBDAVIOWriteMsg()
        {

            return Parameter + posString+
                Format.obdavioScale(Text, currRange.ScaleMin, currRange.ScaleMax,
                currRange.Min, currRange.Max, currRange.Decimals, isDifferential);  

        }



    }
}
