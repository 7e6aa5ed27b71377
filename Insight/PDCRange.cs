/*
 * Holds the numeric range for one display control: a raw minimum and maximum, a scaled minimum and
 * maximum, a decimal-place count, a list of HidePoint entries, and flags for variable, advanced
 * variable, CFM and differential ranges. The constructors either take the four bounds directly or
 * parse a description of the form (MIN,MAX,SCALE_MIN,SCALE_MAX,DEC_PLACE). When they parse, the
 * scale bounds are divided by ten to the power of the decimal places before they are stored.
 * addHideRangePDC parses hide descriptions into HidePoint objects, and callers read these back
 * through getHideRelations.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Insight
{
    internal class PDCRange
    {
        //data held not displayed when data message with PDCRange Received

        private double min;
        private double max;
        private double Smin;
        private double Smax;
        private int decimalPlaces;
        /// <summary>
        /// Only addHideRangePDC adds to this list, and getHideRelations hands it out without
        /// copying, so callers see entries added later.
        /// </summary>
        private ArrayList hidePoints;
        /// <summary>
        /// Set to true by the first completed addHideRangePDC call; nothing here clears it.
        /// </summary>
        private bool hasHidePDC;
        private bool varRange;
        private bool advVarRange;
        private bool cfmRange;
        private bool isDif;

        /// <summary>
        /// Default Createor
        /// </summary>
        public PDCRange()
        { 
            // The hide list is created by every constructor, so addHideRangePDC always has a list.
            hidePoints = new ArrayList();
            // The defaults give a raw range of 0 to 255 that maps one-to-one onto a 0 to 255
            // scale, with no decimal places.
            min = 0;
            max = 255;
            Smin = 0;
            Smax = 255;
            decimalPlaces = 0;
            isDif = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Min">Minimum of Scaled Range</param>
        /// <param name="Max">Maximum of Scaled Range</param>
        /// <param name="sMin">The Scale Minimum</param>
        /// <param name="sMax">The Scale Maximum</param>
        public PDCRange(string Min, string Max, string sMin, string sMax)
        {
            hidePoints = new ArrayList();
            // double.Parse throws on text that isn't a number, so one bad bound makes the whole
            // construction fail.
            min = double.Parse(Min);
            max = double.Parse(Max);
            Smin = double.Parse(sMin);
            Smax = double.Parse(sMax);
            decimalPlaces = 0;
            isDif = false;
        }

        public PDCRange(string Min, string Max, string sMin, string sMax, int dec)
        {
            hidePoints = new ArrayList();
            min = double.Parse(Min);
            max = double.Parse(Max);
            Smin = double.Parse(sMin);
            Smax = double.Parse(sMax);
            // The decimal count is only recorded here, and the scale bounds are taken as given
            // without being divided.
            decimalPlaces = dec;
            isDif = false;
        }

        public PDCRange(string input)
        {
            //New Range(MIN,MAX,SCALE_MIN,SCALE_MAX,DEC_PLACE)
            string[] fields = input.Substring(input.LastIndexOf('(')).Split(',');
            // Example: input ending in (0,100,0,1000,1); is cut at the last '(' and split into
            // "(0", "100", "0", "1000" and "1);". This gives min 0, max 100, scale text 0 and
            // 1000, and decimal text 1.
            string min = fields[0].Trim('(');
            string max = fields[1];
            string sMin = fields[2];
            string sMax = fields[3];
            // For a last field of "1);", Trim(')') removes nothing because ';' is the last
            // character, so the ';' trim leaves "1)". The further Trim(')') before int.Parse below
            // removes that leftover parenthesis.
            string dec = fields[4].Trim(')').Trim(';');


            hidePoints = new ArrayList();
            decimalPlaces = 0;

            // Text equal to "0" skips scaling. Because of the trimming order, a field ending "0);"
            // arrives here as "0)" and enters the block, where dividing by ten to the power zero
            // leaves the bounds unchanged.
            if (!dec.Equals("0"))
            {
                try
                {
                    decimalPlaces = int.Parse(dec.Trim(')'));
                    // With decimal places 1 and scale text "1000", Smax becomes 1000 / 10 = 100.
                    // The divided values are turned back into text so that setRange below can
                    // parse them together with the raw bounds.
                    Smin = double.Parse(sMin) / (Math.Pow(10, decimalPlaces));
                    Smax = double.Parse(sMax) / (Math.Pow(10, decimalPlaces));
                    sMin = Smin.ToString();
                    sMax = Smax.ToString();
                }
                catch (Exception e)
                {
                    // If parsing fails, the scale text falls back to 0 and 255. decimalPlaces
                    // keeps whatever was parsed before the failure, which is 0 if int.Parse itself
                    // failed.
                    MessageBox.Show("PDCRange Problem setting scale " + decimalPlaces);
                    sMin = "0";
                    sMax = "255";
                }
            }

            // setRange parses all four strings, so a non-numeric MIN or MAX still throws here;
            // only the scale part has a fallback.
            this.setRange(min, max, sMin, sMax);
            isDif = false;
        }

        public void setRange(string Min, string Max, string ScaleMin, string ScaleMax)
        {
            min = double.Parse(Min);
            max = double.Parse(Max);
            Smin = double.Parse(ScaleMin);
            Smax = double.Parse(ScaleMax);
        }

        public void setMin(double Min)
        {
            min = Min;
        }

        public void setMax(double Max)
        {
            max = Max;
        }

        public void setScaleMin(double ScaleMin)
        {
            Smin = ScaleMin;
        }

        public void setScaleMin(string ScaleMin)
        {
            Smin = double.Parse(ScaleMin);
        }

        public void setScaleMax(double ScaleMax)
        {
            Smax = ScaleMax;
        }

        public void setScaleMax(string ScaleMax)
        {
            Smax = double.Parse(ScaleMax);
        }

        /// <summary>
        /// Converts the Decimal Places to String version
        /// </summary>
        /// <param name="decPlaces"></param>
        public void setDecPlaces(string decPlaces)
        {
            // Each call divides the current scale bounds again, so two calls with "2" scale them
            // by 1/10000 in total. If the text isn't an integer, int.Parse throws before either
            // bound changes, and the catch shows a message box.
            try
            {
                Smin /= Math.Pow(10, int.Parse(decPlaces));
                Smax /= Math.Pow(10, int.Parse(decPlaces));
            }
            catch (Exception e)
            {
                MessageBox.Show("Error setting decimal places");
            }
        }

        /// <summary>
        /// Converts the Decimal Places to Integer Version
        /// </summary>
        /// <param name="decPlaces"></param>
        public void setDecPlaces(int decPlaces)
        {
            try
            {
                // Records the count so getDecPlaces reports it, then divides both scale bounds by
                // 10^n. For example, 2 turns a 0 to 5000 scale into 0 to 50.
                decimalPlaces = decPlaces;
                Smin /= Math.Pow(10, decPlaces);
                Smax /= Math.Pow(10, decPlaces);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error setting decimal places");
            }
        }

        public double getMin()
        {
            return min;
        }

        public double getMax()
        {
            return max;
        }

        public double getScaleMin()
        {
            return Smin;
        }

        public double getScaleMax()
        {
            return Smax;
        }

        public int getDecPlaces()
        {
            return decimalPlaces;
        }

        public void addHideRangePDC(string input)
        {
            // Cutting just after the last '(' leaves the quoted name as the first field, followed
            // by the numeric fields.
            string[] fields = input.Substring(input.LastIndexOf("(") + 1).Split(',');
            //Contains matching pdcIDPointName:number
            fields[0] = fields[0].Substring(fields[0].IndexOf('"') + 1);
            // Keeps only the text between the first two quotes, so a first field of "P:1" in
            // quotes becomes P:1.
            fields[0] = fields[0].Substring(0, fields[0].IndexOf('"'));

            
            HidePoint hPoint;
                    
            // Example: ("P",0,10,1,2) has five fields. The last one is "2)", which is cut at the
            // ')' to give "2".
            if (fields.Length == 5) //No relationship point or messages so its at the end
            {
                fields[4] = fields[4].Substring(0, fields[4].IndexOf(')'));
                hPoint = new HidePoint(fields[0], fields[1], fields[2], fields[3], fields[4]);
            }
            else if (fields.Length > 5)//relationship point
            {
                // With more than five fields, the seven-argument HidePoint is built from fields 0
                // through 6, and the closing parenthesis is trimmed from the last one.
                hPoint = new HidePoint(fields[0], fields[1], fields[2], fields[3], fields[4], fields[5], fields[6].Trim(')'));
            }
            else //old style with ':'
            {
                // With fewer than five fields, ("P",3,0,10); gives a HidePoint named P:3 with
                // limits 0 and 10. The last field loses its ';' and then its ')' in that order.
                hPoint = new HidePoint(fields[0] + ":" + fields[1]);
                hPoint.setLimits(fields[2], fields[3].Trim(';').Trim(')'));
            }
            hidePoints.Add(hPoint);
            // The flag is set only after the point has been built and added, so a parse exception
            // above leaves it unchanged.
            hasHidePDC = true;
        }

        public ArrayList getHideRelations()
        {
            return hidePoints;
        }

        public bool hasHideRelation()
        {
            return hasHidePDC;
        }

        /// <summary>
        /// The flag members below are setter and getter overloads that share one name. They only
        /// store and return values, and nothing in this class acts on them.
        /// </summary>
        public void isVarRange(bool isVariable)
        {
            varRange = isVariable;
        }

        public bool isVarRange()
        {
            return varRange;
        }

        public void isAdvVarRange(bool isAdvanced)
        {
            this.advVarRange = isAdvanced;
        }

        public bool isAdvVarRange()
        {
            return advVarRange;
        }

        public void setIsDiff(bool isDifferential)
        {
            this.isDif = isDifferential;
        }

        public bool isDiff()
        {
            return this.isDif;
        }

        public void isCFMRange(bool isCFM)
        {
            this.cfmRange = isCFM;
        }

        public bool isCFMRange()
        {
            return this.cfmRange;
        }
    }
}
