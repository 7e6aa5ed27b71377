using System;

namespace Insight
{
    /// <summary>
    /// Position Class
    /// Contains the following information for each position
    ///     Variable Name, Section, Unit, Max and Min, Default
    /// </summary>
    internal class Position : IComparable<Position>
    {
        private string Number; // Position number identifier
        private string Description; //What posiiton will represent
        private string Default;   //What position will be at 
        private string Minimum;   //The minimum value 
        private string Maximum;  //The maximum value
        private string sMin;
        private string sMax;
        private string units;
        private string message;
        private string data;

        /// <summary>
        /// Constructor
        /// </summary>
        public Position()
        {
            // Placeholder shown when loading fails.
            Number = "16";
            Description = "Error Loading File";
            Default = "0";
            Minimum = "0";
            Maximum = "0";
            // "-" marks no scale, and hasScale treats it as absent.
            sMin = "-";
            sMax = "-";
            units = "";
        }

        /// <summary>
        /// Another Constuctor : Creates Position object with given number, description, default values, min values and max values.
        /// </summary>
        /// <param name="num">Position number</param>
        /// <param name="variable">Object Name associated with position</param>
        /// <param name="defValue">Position default value</param>
        /// <param name="min">Minimum position</param>
        /// <param name="max">Maximum position</param>
        /// <param name="unit">The unit the position uses</param>
        public Position(string num, string variable, string defValue, string min, string max, string unit)
        {
            Number = num.Trim();
            Description = variable.Trim();
            Default = defValue.Trim();
            Minimum = min.Trim();
            Maximum = max.Trim();
            sMin = "-";
            sMax = "-";
            units = unit;
        }

        /// <summary>
        /// Only Number is set, and every other field stays null. Calling hasScale, CompareTo or the
        /// getters that trim on this object can throw or return null.
        /// </summary>
        public Position(string num)
        {
            Number = num.Trim();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="num">position number</param>
        /// <param name="variable">the variable associated with the position</param>
        /// <param name="defValue">the default value for the position</param>
        /// <param name="min">the minimum value for the position</param>
        /// <param name="max">the maximum value for the position</param>
        /// <param name="scalMin"></param>
        /// <param name="scalMax"></param>
        /// <param name="Units">the units the position uses</param>
        public Position(string num, string variable, string defValue, string min,
                        string max, string scalMin, string scalMax, string Units)
        {
            Number = num.Trim();
            Description = variable.Trim();
            Default = defValue.Trim();
            Minimum = min.Trim();
            Maximum = max.Trim();
            sMin = scalMin.Trim();
            sMax = scalMax.Trim();
            units = Units.Trim();
        }

        public string getUnit()
        {
            return units;
        }

        /// <summary>
        /// Gets the positions description
        /// </summary>
        /// <returns>The Position Description</returns>
        public string getVariable()
        {
            return Description;
        }

        /// <summary>
        /// Returns the string value for the default
        /// </summary>
        /// <returns></returns>
        public string getDefault()
        {
            return Default;
        }

        /// <summary>
        /// Returns a data converted version of the default value
        /// </summary>
        /// <returns></returns>
        public int getDefNum()
        {
            try
            {
                // The value is parsed as a double first so that "12.0" is accepted.
                // Convert.ToInt16 rounds to even, so 2.5 becomes 2, and values beyond short range
                // overflow into the catch. Any failure returns 0.
                return Convert.ToInt16(double.Parse(Default));
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the position minimum
        /// </summary>
        /// <returns>the position minimum</returns>
        public string getMin()
        {
            return Minimum;
        }

        /// <summary>
        /// Gets the position maximum
        /// </summary>
        /// <returns>the position maximum</returns>
        public string getMax()
        {
            return Maximum;
        }

        /// <summary>
        /// Gets the position scale minimum
        /// </summary>
        /// <returns></returns>
        public string getMinScaled()
        {
            return sMin;
        }

        /// <summary>
        /// Gets the position scale maximum
        /// </summary>
        /// <returns></returns>
        public string getMaxScaled()
        {
            return sMax;
        }

        public bool hasScale()
        {
            // A scale counts only when both bounds are present and neither is "-" or empty.
            return (!sMin.Equals("-") && !sMax.Equals("-") && !sMin.Equals("") && !sMax.Equals(""));
        }

        /// <summary>
        /// Returns an Int version of the position number
        /// </summary>
        /// <returns>the int form of the number</returns>
        public int getNumber()
        {
            // A negative number is returned as its magnitude. Non-numeric text gives 0.
            Number = Number.Trim();
            try
            {
                return Math.Abs(int.Parse(Number));
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        public string getMsg()
        {
            return message;
        }

        public string getData()
        {
            return data;
        }

        public void setMsg(string msg)
        {
            message = msg;
        }

        public void setData(string inData)
        {
            data = inData;
        }

        /// <summary>
        /// Necessary for sorting
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(Position other)
        {
            // Positions are sorted by unit when either one has a real unit, so an empty unit sorts
            // before named ones. When neither has a unit, they are sorted by description. A null
            // unit throws.
            string thisCompare;
            string otherCompare;
            thisCompare = getUnit(); otherCompare = other.getUnit();

            if ((!thisCompare.Equals("-") && !thisCompare.Equals(""))
                || (!otherCompare.Equals("-") && !otherCompare.Equals("")))
            {
                return thisCompare.CompareTo(otherCompare);
            }
            else
            {
                thisCompare = getVariable(); otherCompare = other.getVariable();
                return thisCompare.CompareTo(otherCompare);

            }

        }

        /// <summary>
        /// Relies on numbers for toString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Number;
        }
    }
}
