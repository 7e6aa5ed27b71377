/*
 * A monitor point that shows a thermostat setpoint derived from a main reading plus three extra
 * readings: unoccupied setpoint, setpoint adjustment and occupancy status. The caller loops on
 * hasNextCalcMsg and getNextCalcMsg and hands each reply to setCalcData. setCalcData uses the
 * index just advanced to know which value it received. setRawData then combines the stored values
 * with the main reading.
 */
using System;

namespace Insight
{
    class obdavioSuperstatSetPoint:MonitorPoint
    {
        private int calcIndex;                                                     //!< keeps track of current calculation for hasNextCalcMsg = false; Data used to calculate set point
        private double unoccSP;
        private double currSPAdjust;
        private int occStatus;

        public obdavioSuperstatSetPoint(string input)                    //! standard constructor
        {
            string newInput = input.Substring(input.IndexOf('(') + 1);
            newInput = newInput.Substring(0, newInput.IndexOf(')'));
            string[] data = newInput.Split(',');

            // With ten fields, the read message is the tenth field and the constructor queues no
            // calc messages. Otherwise the first field is the read message, and the next three
            // quoted fields are the calc messages, in the order setCalcData expects.
            if (data.Length == 10)
            {
                data[9] = data[9].Substring(data[9].IndexOf('"') + 1);
                this.readMsg = data[9].Substring(0, data[9].IndexOf('"'));
            }
            else
            {
                data[0] = data[0].Substring(data[0].IndexOf('"') + 1);
                this.readMsg = data[0].Substring(0, data[0].IndexOf('"'));

                data[1] = data[1].Substring(data[1].IndexOf('"') + 1);
                data[1] = data[1].Substring(0, data[1].IndexOf('"'));
                this.addCalcMessage(data[1]);

                data[2] = data[2].Substring(data[2].IndexOf('"') + 1);
                data[2] = data[2].Substring(0, data[2].IndexOf('"'));
                this.addCalcMessage(data[2]);

                data[3] = data[3].Substring(data[3].IndexOf('"') + 1);
                data[3] = data[3].Substring(0, data[3].IndexOf('"'));
                this.addCalcMessage(data[3]);
            }

            // In both forms, fields five to eight are the label, scale minimum, scale maximum and
            // decimal places.
            data[4] = data[4].Substring(data[4].IndexOf('"') + 1);
            this.textString = data[4].Substring(0, data[4].IndexOf('"'));

            this.min = 0.0;
            this.max = 255.0;
            this.setScaleMin(data[5].Trim());
            this.setScaleMax(data[6].Trim());

            this.setDecimalPlace(data[7]);

            // Defaults used until replies arrive: an unoccupied setpoint of 40, no adjustment, and
            // status 1 (unoccupied).
            unoccSP = 40.0;
            currSPAdjust = 00.0;
            occStatus = 1;

            calcIndex = 0;
            this.init();
        }

        public override string getNextCalcMsg()                               //! Returns next calculation message and increments calculation index
        {
            // Returns the message first and then advances, so afterwards calcIndex - 1 names the
            // message whose reply comes next.
            string calcStr = (String)this.calcList[calcIndex];
            calcIndex++;
            return calcStr;
        }

        public override bool hasNextCalcMsg()                                 //! Returns true if next calculation to process exsists
        {
            if (calcIndex < this.calcList.Count)
                return true;
            // Reaching the end resets the index, so the next polling cycle starts again at the
            // first message.
            calcIndex = 0;
            return false;
        }

        public override void setRawData(string rawData)                       //! Sets the raw data recieved and performs necessary calculationss
        {
            base.setRawData(rawData);
            if (this.hasCalcData())
            {
                // Example: a reading of 72 with an adjustment of -2 shows 70 when occupied. When
                // unoccupied, the reading is replaced by unoccSP, which is 40 until a reply
                // updates it.
                if (occStatus == 0)
                {
                    this.yData = this.yData + currSPAdjust;
                }
                else
                {
                    this.yData = unoccSP;
                }

                this.Text = textString + ": " + yData.ToString() + "  " + this.unitString;
            }
        }

        public override void setCalcData(string calcData)
        {
            // Must be called after getNextCalcMsg and before its next call, because the previous
            // index decides which value is stored. Once hasNextCalcMsg has reset the index to 0, a
            // reply falls to the default case.
            switch (this.calcIndex - 1)
            {
                case (0): //Unoccupied setpoint
                    unoccSP = ScaleData(calcData, 0, 255, 40, 90, false);
                    break;

                case (1):	  //current setpoint adjust
                    currSPAdjust = ScaleData(calcData, -50, 50, -50, 50, true);
                    break;

                case (2): //occupied status (0 = occupied, 1 = unoccupied)
                    occStatus = (int)ScaleData(calcData, 0, 1, 0, 1, false);
                    break;

                default: //toss out extra data (there should not be any) 
                    break;
            }
        }
    }
}
