using System;
using System.Collections.Generic;

namespace Insight
{
    /// <summary>
    /// Monitor point whose scale range and decimal place are read from the device via up to three
    /// calc messages before the value is scaled.
    /// </summary>
    class obdavioVariableRangePoint:MonitorPoint
    {
        private int calcIndex;                                          //!< keeps track of current calculation for hasNextCalcMsg = false; Data used to calculate high and low scales
        private double lowScale, highScale;						        //!< Lowest and highest scaled values
        private int decPoint;                                           //!< Location of decimal point for display; rawData scaling for VariableRange is not affected by this factor, but the displayed data is.
        private List<int> calcKinds = new List<int>();                  //!< Kind of each queued calc message (0 = low scale, 1 = high scale, 2 = decimal location)

        public obdavioVariableRangePoint(string input)                      // standard constructor
        {
            string newInput = input.Substring(input.IndexOf('(') + 1);  //String passed for processing (pos, lbl,# rel(dec),rel(hex),rel(hex),units,min,max)
            newInput = newInput.Substring(0, newInput.IndexOf(')'));    //Remove trailing ")"

            String [] data = newInput.Split(',');                       //Split data into a String[]

            // Any field containing null becomes an empty quoted string, so the quote searches
            // below find a pair and the field reads as empty.
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i].Contains("null"))
                {
                    data[i] = "\"\"";
                }
            }
                                                                        //Expect data between '(' and ')' to be newInput that is split by "," into an array: data (easier to view and modify)

            //Label
            data[1] = data[1].Substring(data[1].IndexOf('"') + 1);      //Find first '"' 
            this.textString = data[1].Substring(0, data[1].IndexOf('"'));  //Final TextLabel - substring to next '"'

            //Unit label
            this.unitString = data[5].Substring(data[5].IndexOf('"') + 1);      //remove '"'
            this.unitString = this.unitString.Substring(0, unitString.IndexOf('"')); //set our unitString to text before next '"'

            //Read Msg 
            data[0] = data[0].Substring(data[0].IndexOf('"') + 1);          //Find first '"'
            this.readMsg = data[0].Substring(0, data[0].IndexOf('"'));    //Final readMsg - substring to next '"'

            //minimum and maximum for progress bar when no scaling is performed
            if (data.Length == 8)
            {
                if (!data[6].Trim().Equals(""))
                    this.setMin(data[6]);
                else
                    this.min = 0;

                if (!data[7].Trim().Equals(""))
                    this.setMax(data[7]);
                else
                    this.max = 255.0;
            }
            else
            {
                this.setMin("0");
                this.setMax("255");
            }
           
            this.decPoint = 0;
            this.sMin = 0.0;
            this.sMax = 255.0;

            //Parse command msgs or other
            data[2] = data[2].Substring(data[2].IndexOf('"') + 1);
            data[2] = data[2].Substring(0, data[2].IndexOf('"')); //low scale (needs 2 hex)
            // Blank calc fields are skipped, so fewer messages may be queued; calcKinds records
            // what each queued message reads.
            if (!data[2].Trim().Equals(""))
            {
                this.addCalcMessage(data[2]);
                this.calcKinds.Add(0);
            }

            data[3] = data[3].Substring(data[3].IndexOf('"') + 1);
            data[3] = data[3].Substring(0, data[3].IndexOf('"')); //high scale (needs 2 hex)
            if (!data[3].Trim().Equals(""))
            {
                this.addCalcMessage(data[3]);
                this.calcKinds.Add(1);
            }

            data[4] = data[4].Substring(data[4].IndexOf('"') + 1);
            data[4] = data[4].Substring(0, data[4].IndexOf('"')); //decimal location
            if (!data[4].Trim().Equals(""))
            {
                this.addCalcMessage(data[4]);
                this.calcKinds.Add(2);
            }

            this.init();
        }

        public override string getNextCalcMsg() //! Returns next calculation message and increments calculation index
        {
            string calcStr = (String)this.calcList[calcIndex];
            calcIndex++;
            return calcStr;
        }

        public override bool hasNextCalcMsg()   //! Returns true if next calculation to process exsists
        {
            if (calcIndex < this.calcList.Count)
                return true;
            this.calcIndex = 0;
            return false;
        }

        public override void setRawData(string rawData)   //! Sets the raw data recieved and performs necessary calculationss
        {
            if (decPoint > 0)
            {

                // With one decimal place the device scale is divided by 10, e.g. low 0 and high
                // 1000 become 0 to 100.
                double dec = Math.Pow(10, decPoint);
                this.sMin = this.lowScale / dec;
                this.sMax = this.highScale / dec;

                base.setRawData(rawData, false);
                
                // Cuts to one digit beyond the decimal place: with decPoint 1, 23.456 becomes
                // 23.45.
                this.yData = (Math.Truncate(this.yData * dec * 10.0) / (dec * 10)); //Corrects to the appropriate decimal point in first fraction value
                this.Text = this.textString + ": " + this.yData.ToString() + "  " + this.unitString;

            }
            else
            {
                this.sMin = this.lowScale;
                this.sMax = this.highScale;
                base.setRawData(rawData, true);
            }
         }

        public override void setCalcData(string calcData)
        {
            int data;
            switch ((this.calcIndex > 0 && this.calcIndex - 1 < this.calcKinds.Count) ? this.calcKinds[this.calcIndex - 1] : -1)
            {
                case (0): //!< Low scale (needs hex)
                    // Bit 0x8000 set means a positive magnitude in the low bits and clear means
                    // negative, e.g. 0x8064 is 100 and 0x0064 is -100.
                    data = int.Parse(calcData.Trim(), System.Globalization.NumberStyles.HexNumber);
                    if ((data & 0x8000) == 0x8000)
                    {
                        data -= 0x8000;
                    }
                    else
                    {
                        data = -data;
                    }
                    this.lowScale = data;
                    break;

                case (1):	  //!< High scale (needs hex)
                    data = int.Parse(calcData.Trim(), System.Globalization.NumberStyles.HexNumber);
                    if ((data & 0x8000) == 0x8000)
                    {
                        data -= 0x8000;
                    }
                    else
                    {
                        data = -data;
                    }
                    this.highScale = data;
                    break;

                case (2): //!< Decimal location (0 = 0, 1 = 1, 255 = 0.1)
                    // Scaled into 0 to 1, so decPoint ends as 0 or 1.
                    this.decPoint = (int)this.ScaleData(calcData, 0, 1, 0, 1, false);
                    break;

                default: //!< toss out extra data (there should not be any) 
                    break;
            }
         }
    }
}
