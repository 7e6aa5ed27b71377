/*
 * Turns a scaled analog output reading into a 0–100 percent command, choosing a direct or an
 * inverted formula from three settings read out of the shared point table: output action, output
 * span and control type. The constructors only store hash keys for those settings, so
 * setPointTable must run before the first read or the property getters have no table to read.
 * processReadResponse scales the raw text, converts it to percent, clamps it, stores the unrounded
 * value through the inherited Data setter and shows the rounded value on the label.
 */
using System;

namespace LoadAndBalanceII
{
    class AnalogPercentPoint : MonitorPoint
    {
        /// <summary>
        /// Table keys for the span, action and type settings, built from parameter name plus
        /// position text by the same formula as DataPoint.GetHashCode.
        /// </summary>
        private int spanKey;
        private int actionKey;
        private int typeKey;
        /// <summary>
        /// When true, AnalogType reports Heating as Cooling and Cooling as Heating; other type
        /// values pass through unchanged.
        /// </summary>
        private Boolean hcTypeReversed;

        /// <summary>
        /// processReadResponse scales with its own 0 to 200 range and one decimal rather than the 0
        /// to 1000 scale given to the base here.
        /// </summary>
        public AnalogPercentPoint(string parameter, int position, string text, string units, String spanParam, int spanPos, String actionParam, int actionPos, String typeParam, int typePos, int min,int max)
            : base(parameter,position,text,units,min,max,0,1000,1)
        {
            spanKey = (spanParam + spanPos.ToString()).GetHashCode();
            actionKey = (actionParam + actionPos.ToString()).GetHashCode();
            typeKey = (typeParam + typePos.ToString()).GetHashCode();
            hcTypeReversed = false;
        }

        // Controls with type attributes that come from different places
        public AnalogPercentPoint(string parameter, int position, string text, string units, String spanParam, int spanPos, String actionParam, int actionPos, String typeParam, int typePos, Boolean typeIsReversed, int min, int max)
            : base(parameter, position, text, units, min, max, 0, 1000, 1)
        {
            spanKey = (spanParam + spanPos.ToString()).GetHashCode();
            actionKey = (actionParam + actionPos.ToString()).GetHashCode();
            typeKey = (typeParam + typePos.ToString()).GetHashCode();
            hcTypeReversed = typeIsReversed;
        }

        private double getSpan()
        {
            // Returns 20 for the 0–20 span and 16 for any other span value; this width is the
            // percent divisor.
            if (AnalogSpan == AnalogOutputSpan._0_20)
                return (20.0);
            else return (16.0);

        }
        public AnalogOutputAction AnalogAction
        {
            get
            {
                return ((AnalogOutputAction)((DataPoint)pointTable[actionKey]).Data);
            }
        }
        public AnalogOutputSpan AnalogSpan
        {
            get
            {
                return ((AnalogOutputSpan)((DataPoint)pointTable[spanKey]).Data);
            }
        }
        public AnalogControlType AnalogType
        {
            get
            {
                int temp=(int)((DataPoint)pointTable[typeKey]).Data;
                if (hcTypeReversed)
                {
                    if (temp==(int)AnalogControlType.Cooling)
                        temp=(int)AnalogControlType.Heating;
                    else if (temp==(int)AnalogControlType.Heating)
                        temp=(int)AnalogControlType.Cooling;
                }
                return ((AnalogControlType)(temp));
            }
        }
        public override Boolean processReadResponse(String response)
        {
            double data;
            double value;

            // Returns false for an exact empty string; false also comes back when the scaled text
            // does not parse as a number.
            if (response.Equals(""))
                return (false);

            data = (double)Format.obdavioStringToInt(response);
            response = Format.DecimalScale(data.ToString(), Min, Max, 0.00, 200.0, 1, false,false);

            if (Double.TryParse(response, out value))
            {
                if ((AnalogAction==AnalogOutputAction.Reverse && AnalogType==AnalogControlType.Cooling)
                    || (AnalogAction==AnalogOutputAction.Direct && AnalogType==AnalogControlType.Heating))
                {
                    // Inverted scale: with value 12, a 0–20 span gives (20 − 12) / 20 × 100 = 40,
                    // and a 4–20 span gives (20 − 12) / 16 × 100 = 50.
                    value = ((20.0 - value) / getSpan()) * 100.0;
                }
                else if ((AnalogAction==AnalogOutputAction.Direct && AnalogType==AnalogControlType.Cooling)
                    ||   (AnalogAction==AnalogOutputAction.Reverse && AnalogType==AnalogControlType.Heating))
                {
                    // A 4–20 span is shifted to start at zero before dividing: value 12 gives (12
                    // − 4) / 16 × 100 = 50, while a 0–20 span gives 12 / 20 × 100 = 60.
                    if (AnalogSpan == AnalogOutputSpan._4_20)
                        value = value - 4.0;

                    value = (value / getSpan()) * 100.0;
                }
                // Added so if action isn't selected (i.e. one of the two above action was not selected)
                // the setpoint and commanded output % will still match.
                else if (AnalogAction==AnalogOutputAction.Direct)
                {
                    if (AnalogSpan == AnalogOutputSpan._4_20)
                        value = value - 4.0;

                    value = (value / getSpan()) * 100.0;
                }
                else
                {
                    // Any remaining combination, such as Reverse with a type other than Heating or
                    // Cooling, takes the inverted formula.
                    value = ((20.0 - value) / getSpan()) * 100.0;
                }


                // Clamping to 0–100 means, for example, that value 2 on a 4–20 span gives 0 rather
                // than −12.5.
                if (value > 100.0)
                    value = 100.0;
                if (value < 0.0)
                    value = 0.0;

                // The inherited setter raises DataChanged when the value differs and copies it
                // into this point's table entry when one exists.
                Data = value; // assign unrounded data

                // round off before printing to screen
                value=Math.Round(value);

                setLabelData(value.ToString() + Units);

            } else
            {
                return (false);
            }
            
            return (true);
        }
    }
}
