/*
 * A °F temperature monitor point that toggles between a primary and a secondary scaling, each with
 * its own scale min, scale max and decimals, according to one calc reply. The constructor applies
 * the primary set, and setCalcData switches sets only when the decoded reply changes.
 */
using System;

namespace Insight
{
    internal class obdavioAnalogDualTempPoint : MonitorPoint
    {
        #region Data Members

        private double primScaleMin;
        private double primScaleMax;
        private double secScaleMin;
        private double secScaleMax;
        private int primDecPlace;
        private int secDecPlace;
        private int calcIndex;
        private int prevRead;

        #endregion

        #region Constructors

        public obdavioAnalogDualTempPoint(string input)
            : base()
        {
            // Field 0 is the read message and 1 the text, quoted or bare. Fields 2 to 4 are the
            // primary scale min, max and decimals, 6 is the calc command, and 7 to 9 are the
            // secondary scale min, max and decimals.
            string input1 = input.Substring(input.IndexOf('(') + 1);
            input1 = input1.Substring(0, input1.IndexOf(')'));

            string[] sp = input1.Split(new Char[] { ',' });
            calcIndex = 0;
            prevRead = 0;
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

            sp[6] = sp[6].Substring(sp[6].IndexOf('"') + 1);
            sp[6] = sp[6].Substring(0, sp[6].IndexOf('"'));
            // This class registers only one calc command, so setCalcData acts on the reply at
            // index 0.
            addCalcMessage(sp[6]);

            this.min = 0;
            this.max = 255;
            try
            {
                primScaleMin = double.Parse(sp[2]);
                primScaleMax = double.Parse(sp[3]);
                secScaleMin = double.Parse(sp[7]);
                secScaleMax = double.Parse(sp[8]);

                primDecPlace = int.Parse(sp[4]);
                secDecPlace = int.Parse(sp[9]);
                this.setScaleMin(primScaleMin);
                this.setScaleMax(primScaleMax);
                this.setDecimalPlace(primDecPlace);
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Error parsing min/max in obdavioAnalogDualTempPoint");
            }
            this.init();
        }

        #endregion

        #region MonitorPoint Members

        /// <summary>
        /// Advancing after the read means setCalcData sees the index of the command just sent as
        /// calcIndex - 1; hasNextCalcMsg resets it to 0 at the end of the list.
        /// </summary>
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
            calcIndex = 0;
            return false;
        }

        public override void setCalcData(string calcData)
        {
            if ((calcIndex - 1) == 0)
            {
                // With bit 15 set, the low bits are taken as positive: "8002" gives 2. Otherwise
                // the value is negated: "0002" gives -2. Both "8000" and "0000" give 0.
                int temp = int.Parse(calcData.Trim(), System.Globalization.NumberStyles.HexNumber);
                if ((temp & 0x8000) == 0x8000)
                {
                    temp = temp - 32768;
                }
                else
                {
                    temp = temp * -1;
                }
                // prevRead starts at 0, matching the primary set applied in the constructor, so
                // scaling is re-applied only on a change: 0 selects the primary set and any other
                // value the secondary.
                if (temp != prevRead)
                {
                    prevRead = temp;
                    if (temp == 0)
                    {
                        this.setScaleMin(primScaleMin);
                        this.setScaleMax(primScaleMax);
                        this.setDecimalPlace(primDecPlace);
                    }
                    else
                    {
                        this.setScaleMin(secScaleMin);
                        this.setScaleMax(secScaleMax);
                        this.setDecimalPlace(secDecPlace);
                    }
                }
            }

        }

        #endregion
    }
}
