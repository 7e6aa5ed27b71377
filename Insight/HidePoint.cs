/*
 * Holds one monitored value with low and high limits, an invert flag and a hide flag, named
 * "param:pos". Values arrive mostly as text through setData(string), which ignores incomplete
 * numbers. For a bit point, that method reduces the parsed number with format.getBits over
 * lowBit..highBit. Both setData overloads report whether the stored value changed. Bit points
 * append their bit range to ToString, and GetHashCode hashes that string, so points with the same
 * name and bits hash alike.
 */
using System;
using System.Windows.Forms;

namespace Insight
{
    class HidePoint
    {
        private int highLim;
        private int lowLim;
        private int highBit;
        private int lowBit;
        private double data;
        private string nameString;
        private bool isBHP;
        private bool Invert;
        private bool Hide;
        private ValueFmtr format = new ValueFmtr();

        public HidePoint(string name)
        {
            nameString = name;
            Invert = false;
        }

        /// <summary>
        /// Parse failures show a message box instead of throwing, and fields after the failing one
        /// keep their defaults. Invert is true when the text contains "true" anywhere, e.g.
        /// "true)".
        /// </summary>
        public HidePoint(string param, string pos, string lowLimit, string highLimit, string invert)
        {
            nameString = param.Trim() + ":" + pos.Trim();
            try
            {
                lowLim = Int32.Parse(lowLimit);
                highLim = Int32.Parse(highLimit);
                if (invert.Contains("true"))
                {
                    Invert = true;
                }
                else
                {
                    Invert = false;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("HidePoint Error Constructor 2 setting hight limit " + highLimit);
            }

        }

        /// <summary>
        /// isBHP is set before parsing, so the point counts as a bit point even if a number fails.
        /// hBit may carry a trailing ')', which is trimmed. lBit is parsed as given.
        /// </summary>
        public HidePoint(string param, string pos, string lowLimit, string highLimit, string invert, string lBit, string hBit)
        {
            nameString = param + ":" + pos;
            isBHP = true;
            try
            {
                lowLim = Int32.Parse(lowLimit);
                highLim = Int32.Parse(highLimit);
                highBit = Int32.Parse(hBit.Trim(new char[] { ')' }));
                lowBit = Int32.Parse(lBit);
                if (invert.Contains("true"))
                {
                    Invert = true;
                }
                else
                {
                    Invert = false;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("HidePoint Error Constructor 3 setting hight limit " + hBit);
            }

        }

        /// <summary>
        /// highLimit may carry a trailing ')', which is trimmed. If highLimit fails to parse,
        /// neither limit changes.
        /// </summary>
        public void setLimits(string lowLimit, string highLimit)
        {
            try
            {
                highLim = Int32.Parse(highLimit.Trim(new char[] { ')' }));
                lowLim = Int32.Parse(lowLimit);
            }
            catch (Exception)
            {
                MessageBox.Show("HidePoint Error settting hight limit " + highLimit);
            }
        }

        /// <summary>
        /// Sets the limits like the two-argument overload and also marks the point as a bit point.
        /// The bit range is set through setHighLowBit or the seven-argument constructor.
        /// </summary>
        public void setLimits(string lowLimit, string highLimit, string lBit, string hBit)
        {
            isBHP = true;
            try
            {
                highLim = Int32.Parse(highLimit.Trim(new char[] { ')' }));
                lowLim = Int32.Parse(lowLimit);
            }
            catch (Exception)
            {
                MessageBox.Show("HidePoint Error settting high limit " + highLimit);
            }
        }

        public void shouldHide(bool hideShow)
        {
            Hide = hideShow;
        }
        /// <summary>
        /// Stores the value and returns true only when it differs from the current one.
        /// </summary>
        public bool setData(double Data)
        {
            if (data != Data)
            {
                data = Data;
                return true;
            }
            return false;
        }

        public bool setData(String Data)
        {
            Data = Data.Trim();
            // Partial entries such as "-", "." and "-.", and blank text, are ignored and return
            // false.
            if (!Data.Equals("-") && !Data.Equals(".") && !Data.Equals("-.") && !Data.Equals(""))
            {
                // The previous value is kept for the change test. Double.Parse throws before data
                // is assigned, so a failed parse leaves data unchanged and returns false.
                double tmp = data;
                try
                {
                    data = Double.Parse(Data);
                    if (isBHP)
                    {
                        // The parsed number is truncated to int before format.getBits, e.g. "12.7"
                        // is passed as 12.
                        data = format.getBits((int)data, lowBit, highBit);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("HidePoint problem with setting data " + Data);
                }
                if (tmp != data)
                {
                    return true;
                }
            }

            return false;
        }

        public void setHighLowBit(int lBit, int hBit)
        {
            lowBit = lBit;
            highBit = hBit;
        }

        public bool shouldHide()
        {
            return Hide;
        }
        public bool isBitHidePoint()
        {
            return isBHP;
        }

        public void isBitHidePoint(bool tf)
        {
            isBHP = tf;
        }

        public double getData()
        {
            return data;
        }

        public bool invert()
        {
            return Invert;
        }

        public int getHighLimit()
        {
            return highLim;
        }

        public int getLowLimit()
        {
            return lowLim;
        }

        public int getLowBit()
        {
            return lowBit;
        }

        public int getHighBit()
        {
            return highBit;
        }

        /// <summary>
        /// With param "T", pos "3" and bits 4 and 7, a bit point gives "T:3:4:7" and a plain point
        /// gives "T:3".
        /// </summary>
        public override string ToString()
        {
            if (isBHP)
            {
                return nameString + ":" + lowBit.ToString() + ":" + highBit.ToString();
            }
            else
            {
                return nameString.Trim();
            }
            
        }
        
        /// <summary>
        /// Hashing ToString puts a bit point's range into its hash. A plain point hashes the same
        /// "param:position" string that InitialCommand uses as its key.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

    }
}
