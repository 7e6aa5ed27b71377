/*
 * A °F monitor point with a default scaling and any number of alternate ranges, each added with
 * its own calc command. During a poll cycle, each calc reply is tested against the alternate range
 * at the same position, and the first match switches the scaling. If none matched, hasNextCalcMsg
 * restores the default at the end of the cycle.
 */
using System;
using System.Collections;

namespace Insight
{
    internal class obdavioAnalogMultiTempPoint : MonitorPoint
    {
        #region Data Members

        private int calcIndex;
        private int decPoint;
        /// <summary>
        /// Kept in the same order as the commands addAlternateRange appends to calcList, so
        /// calcIndex - 1 indexes both.
        /// </summary>
        private ArrayList AltRangeList;
        private bool foundNewRange;
        private double defSMax;
        private double defSMin;

        #endregion

        #region Constructors

        public obdavioAnalogMultiTempPoint(string input)
            : base()
        {
            string monitorPointString = input.Substring(input.IndexOf('(') + 1);
            monitorPointString = monitorPointString.Substring(0, monitorPointString.IndexOf(')'));

            string[] sp = monitorPointString.Split(new Char[] { ',' });

            calcIndex = 0;
            foundNewRange = false;
            AltRangeList = new ArrayList();
            if (sp[1].Contains("\""))
            {
                sp[1] = sp[1].Substring(sp[1].IndexOf('"') + 1);

                textString = sp[1].Substring(0, sp[1].IndexOf('"'));
            }
            else
            {
                textString = sp[1];
            }
            unitString = "°F";
            sp[0] = sp[0].Substring(sp[0].IndexOf('"') + 1);
            readMsg = sp[0].Substring(0, sp[0].IndexOf('\"'));
            try
            {

                decPoint = int.Parse(sp[4]);
                defSMin = double.Parse(sp[2]);
                defSMax = double.Parse(sp[3]);

                // The scale limits are stored already divided by ten to the power of the decimals:
                // "720" with 1 decimal becomes 72.0.
                defSMin = defSMin / Math.Pow(10, decPoint);
                defSMax = defSMax / Math.Pow(10, decPoint);

                setMin(0.0);
                setMax(255.0);

                setScaleMin(defSMin);
                setScaleMax(defSMax);
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Error setting min/max scaling in obdavioAnalogMultiTempPoint");
            }
            this.init();
        }

        #endregion
   
        #region MonitorPoint Members

        public void addAlternateRange(String altRangeString)
        {
            AlternateRange temp = new AlternateRange(altRangeString);
            AltRangeList.Add(temp);
            this.calcList.Add(temp.getCmndString());
        }

        public override string getNextCalcMsg()
        {
            string temp = (string)calcList[calcIndex];
            calcIndex++;
            return temp;
        }

        public override bool hasNextCalcMsg()
        {
            if (calcIndex < calcList.Count)
            {
                return true;
            }
            // Reached once per cycle, after the last command; clearing foundNewRange afterwards
            // lets the next cycle search again.
            if (!foundNewRange)
            {
                setScaleMin(defSMin);
                setScaleMax(defSMax);
            }
            foundNewRange = false;
            calcIndex = 0;
            return false;
        }

        public override void  setRawData(string rawData)
        {
            base.setRawData(rawData);
        }

        public override void setCalcData(string calcData)
        {
            // Once a range has matched, later replies in the same cycle are ignored.
            if (!foundNewRange)
            {
                int temp = int.Parse(calcData.Trim(), System.Globalization.NumberStyles.HexNumber);
                if ((temp & 0x8000) == 0x8000)
                {
                    temp = temp - 32768;
                }
                else
                {
                    temp = temp * -1;
                }

                // Replies beyond the alternate ranges are skipped. A range matches when the
                // decoded value, such as 5 from "8005", lies between getMaxValue and getMinValue
                // inclusive.
                if (calcIndex - 1 < AltRangeList.Count)
                {
                    AlternateRange tempRange = (AlternateRange)AltRangeList[calcIndex - 1];
                    if (temp <= tempRange.getMinValue() && temp >= tempRange.getMaxValue())
                    {
                        foundNewRange = true;
                        setScaleMin(tempRange.getScaleMin());
                        setScaleMax(tempRange.getScaleMax());
                    }
                }
            }
        }
        #endregion
    }
}
