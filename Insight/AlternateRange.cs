using System;
using System.Linq;
using System.Windows.Forms;

namespace Insight
{
    class AlternateRange
    {
        //A BACnet string value
        private string cmndString;

        //The minimum allowed value, an integer value stored in the Analog Value object, may be negative
        private int minVal;

        //The maximum allowed value, an integer value stored in the Analog Value object
        private int maxVal;

        //The number of decimal places to display the value as, ie X out of 101 with 2 decimal points displayed is 1.01
        private int decPoint;

        //The beginning of the scale for display, shouldn't be less than 0, but can be if you really need it
        private double scaleMin;

        //The end of the scale for display
        private double scaleMax;

        //Parses a string input from the ref files into object fields, there is no meaningful way to instantiate this
        //object outside of parsing such a string
        public AlternateRange(string input)
        {
            // Arguments are taken between the first '(' and the next ')'; a line without ')'
            // throws here, outside any try.
            input = input.Substring(input.IndexOf("(") + 1);
            input = input.Substring(0, input.IndexOf(")"));
            string[] tokens = input.Split(new char[] { ',' });
            cmndString = tokens[0];
            // A quoted command keeps only the text between its first pair of quotes.
            if (cmndString.Contains("\""))
            {
                cmndString = cmndString.Substring(cmndString.IndexOf("\"") + 1);
                cmndString = cmndString.Substring(0, cmndString.IndexOf("\""));
            }

            try
            {
                minVal = Int32.Parse(tokens[1]);
                maxVal = Int32.Parse(tokens[2]);
            }
            catch (Exception)
            {
                MessageBox.Show("Error setting min/max value in AlternateRage");
                // On a bad min or max both are forced to 1 so the range stays consistent.
                minVal = maxVal = 1;
            }

            try
            {
                // Decimal places are parsed first because both scale ends are divided by
                // 10^decPoint; e.g. 101 with 2 places gives 1.01.
                decPoint = Int32.Parse(tokens[5]);

                scaleMin = Double.Parse(tokens[3]);
                scaleMax = Double.Parse(tokens[4]);
                
                scaleMin /= Math.Pow(10,decPoint);
                scaleMax /= Math.Pow(10,decPoint);
                
            }
            catch (Exception)
            {
                // After this error the scale values may be left at 0 or unscaled, depending on
                // which parse failed.
                MessageBox.Show("Error setting min/max scaling in AlternateRange");
            }
        }

        //-----------------
        //Getters
        //-----------------
        public int getMinValue()
        {
            return minVal;
        }

        public int getMaxValue()
        {
            return maxVal;
        }

        public double getScaleMin()
        {
            return scaleMin;
        }

        public double getScaleMax()
        {
            return scaleMax;
        }

        public String getCmndString()
        {
            return cmndString;
        }
    }
}
