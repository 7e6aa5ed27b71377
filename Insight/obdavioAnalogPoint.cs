using System;
using System.Windows.Forms;

namespace Insight
{
    class obdavioAnalogPoint: MonitorPoint
    {
        public obdavioAnalogPoint(String input)
        {
            //U_ANALACT_
            //New AnalogInputMonitorPoint("U_ANALACT1", "Analog Input 1", 32, -10, 37, "V", 0, 255, 3);
            String temp = input.Substring(input.IndexOf('(') + 1);
            // Everything between the first '(' and the first ')' is taken as the argument list, so
            // a ')' inside a quoted name would cut the list short.
            temp = temp.Substring(0, temp.IndexOf(')'));
            // Splitting on every comma means a quoted display name or unit that contains a comma
            // shifts all later element indexes.
            String[] elements = temp.Split(',');

            //Element 1 is Display Name
            elements[1] = elements[1].Substring(elements[1].IndexOf('"') + 1);
            textString = elements[1].Substring(0, elements[1].IndexOf('"'));

            //Element 5 is Unit Name
            unitString = elements[5].Substring(elements[5].IndexOf('"') + 1);
            // A backslash in the unit marks the next character as a prefix, so "\xV" would display
            // as "xV".
            if (unitString.Contains("\\"))
            {
                string superScript = unitString.Substring(unitString.IndexOf("\\") + 1, 1);
                unitString = unitString.Substring(unitString.IndexOf("\\") + 2);
                unitString = unitString.Substring(0, unitString.IndexOf(('"')));
                unitString = superScript + unitString;
            }
            else
            {
                unitString = unitString.Substring(0, unitString.IndexOf('"'));
            }
            //Element 0 is Read Message
            elements[0] = elements[0].Substring(elements[0].IndexOf('"') + 1);
            readMsg = elements[0].Substring(0, elements[0].IndexOf('"'));

            // Only the eight-element form carries raw min and max; shorter definitions fall back
            // to the full 0 to 255 byte range.
            if (elements.Length == 8)
            {
                setMin(elements[6].Trim());
                setMax(elements[7].Trim());
            }
            else
            {
                min = 0;
                max = 255;
            }

            //Element 2 is ScaleMin     
            //Element 3 is Scale Max
            setScaleMin(elements[2].Trim());
            setScaleMax(elements[3].Trim());
            //Element 4 is Number of Decimal Places.
            setDecimalPlace(elements[4]);

            init();
        }

        public override void setRawData(String rawData)
        {
            setRawData(rawData, false);
            // Adds 0.00007 before truncating to four decimals, so a value like 1.24999 becomes
            // 1.2500 and then rounds to 1.25.
            yData = Math.Truncate((yData  + 0.00007) * 10000.0f) / 10000.0f;
            yData = Math.Round(yData, 3); // Sometimes the number of decimal places on the info screen is wrong leading to strange values.  This cleans it up.
            // The label is rebuilt on every reading, as name, value, then unit.
            this.Text = textString + ": " + yData.ToString() + "  " + unitString;
        }
    }
}
