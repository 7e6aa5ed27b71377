/*
 * Computes airflow from a pressure reading plus duct parameters that are fetched with separate
 * calc messages. The constructor stores the read message and unit, then queues messages for shape,
 * diameter, length, width, an optional entering factor and the exit factor into calcList, in that
 * order. Callers walk the list with hasNextCalcMsg and getNextCalcMsg and pass each reply to
 * setCalcData. setCalcData picks the parameter from the cursor position, so replies must arrive in
 * request order. setRawData then turns the pressure into CFM using the stored parameters.
 */
using System;
using System.Windows.Forms;

namespace Insight
{
    class obdavioCFMPoint : MonitorPoint
    {
        private double shape;
        private double diameter;
        private double length;
        private double width;
        private double kFactor;
        private int jFactor;
        private double area;

        private double CFM;
        /// <summary>
        /// Cursor into calcList. After getNextCalcMsg it points one past the message just handed
        /// out, which setCalcData relies on.
        /// </summary>
        private int calcIndex;

        public obdavioCFMPoint(String input)
        {
            //CFM_Echo_
            //New CFMMonitorPoint("Air Supply to Zone", "Shape", 0, 1, "Diameter", 0, 25F, "Length", 0, 50F, "Width", 0, 50F, "Jexit", 0, 1, "Jentering", 0, 16, "ECHOLOW", "ECHOHIGH");
            textString = "Air Supply to Zone";

            String temp = input.Substring(input.IndexOf('(') + 1);
            temp = temp.Substring(0, temp.IndexOf(')'));
            String[] elements = temp.Split(',');
            calcIndex = 0;

            area = 0;

            // With ten fields, elements 8 and 9 set min and max and the s-range becomes 0-1;
            // otherwise all four bounds are 0-255.
            if (elements.Length == 10)
            {
                try
                {
                    min = double.Parse(elements[8]);
                    max = double.Parse(elements[9]);
                    sMin = 0;
                    sMax = 1;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error setting scaled low/high value");
                }
            }
            else
            {
                sMin = 0;
                sMax = 255;
                min = 0;
                max = 255;
            }

            //Setup the Read Message
            elements[0] = elements[0].Substring(elements[0].IndexOf('"') + 1);
            readMsg = elements[0].Substring(0, elements[0].IndexOf('"'));

            //Setup the Unit name
            elements[1] = elements[1].Substring(elements[1].IndexOf('"') + 1);
            elements[1] = elements[1].Substring(0, elements[1].IndexOf('"'));
            unitString = elements[1];

            //Setup the Shape Data Message
            elements[2] = elements[2].Substring(elements[2].IndexOf('"') + 1);
            elements[2] = elements[2].Substring(0, elements[2].IndexOf('"'));
            addCalcMessage(elements[2]);

            //Setup the Diameter Data Message
            elements[3] = elements[3].Substring(elements[3].IndexOf('"') + 1);
            elements[3] = elements[3].Substring(0, elements[3].IndexOf('"'));
            addCalcMessage(elements[3]);

            //Setup the Length Data Message
            elements[4] = elements[4].Substring(elements[4].IndexOf('"') + 1);
            elements[4] = elements[4].Substring(0, elements[4].IndexOf('"'));
            addCalcMessage(elements[4]);

            //Setup the Width Data Message
            elements[5] = elements[5].Substring(elements[5].IndexOf('"') + 1);
            elements[5] = elements[5].Substring(0, elements[5].IndexOf('"'));
            addCalcMessage(elements[5]);

            // When an entering-factor message exists, it is queued before the exit-factor message,
            // giving six calc messages; otherwise there are five.
            if (elements.Length > 7)
            {
                //Setup the Jentering Data Message
                elements[7] = elements[7].Substring(elements[7].IndexOf('"') + 1);
                elements[7] = elements[7].Substring(0, elements[7].IndexOf('"'));
                addCalcMessage(elements[7]);
            }
            else
            {
                jFactor = 0; //Assume Jfactor = Jexit for most cases.
            }

            //Setup the Jexit Data Message
            elements[6] = elements[6].Substring(elements[6].IndexOf('"') + 1);
            elements[6] = elements[6].Substring(0, elements[6].IndexOf('"'));
            addCalcMessage(elements[6]);

            init();
        }

        public override string getNextCalcMsg()
        {
            // There is no bounds check here; hasNextCalcMsg must have returned true first.
            string temp = (string)calcList[calcIndex];
            calcIndex += 1;
            return temp;
        }

        /// <summary>
        /// Returning false also rewinds the cursor, so the next cycle starts again at the shape
        /// message.
        /// </summary>
        public override bool hasNextCalcMsg()
        {
            if (calcIndex < calcList.Count)
            {
                return true;
            }
            calcIndex = 0;
            return false;
        }

        public override void setRawData(String rawData)
        {
            base.setRawData(rawData, false);
            if (hasCalcData())
            {
                // Shape 0 means round, with the area taken from the diameter in inches; any other
                // value is rectangular. Example: diameter 12 gives about 113.1 square inches, or
                // about 0.785 square feet.
                if(shape ==0)
                {
                    area = Math.Pow((diameter / 2), 2) * 3.1415926535897931; //round
                }
                else
                {
                    area = length * width;  //rectangular
                }
                area = area / 144;  // convert square inches to square feet!

                // jFactor 0 divides the pressure by kFactor and 1 multiplies by it; any other
                // value keeps CFM from the previous update. Example: yData 0.25, kFactor 1 and
                // area 0.785 give 4005 × 0.5 × 0.785, about 1572.8.
                if (jFactor == 0)
                {
                    CFM = 4005 * Math.Sqrt(yData / kFactor) * area;
                }
                else if (jFactor == 1)
                {
                    CFM = 4005 * Math.Sqrt(yData * kFactor) * area;
                }
                          

                // The value is rounded, then truncated, to three decimals before it replaces yData
                // and the caption.
                CFM = Math.Round(CFM, 3);
                CFM = Math.Truncate(CFM * 1000.0f) / 1000.0f;

                yData = CFM;

                this.Text = textString + ": " + yData.ToString() + "  " + unitString;
            }
        }

        public override void setCalcData(string calcData)
        {
            // calcIndex has already moved past the reply's message, so calcIndex-1 is its slot.
            // With five messages the fifth is the exit factor, so slot 4 is remapped to 5. With
            // six, slot 4 is the entering factor read as jFactor, and slot 5 is the factor value.
            switch ((calcIndex-1 == 4 && calcList.Count == 5) ? 5 : calcIndex-1)
            {
                case 0: //Shape
                    {
                        shape = ScaleData(calcData, 0, 1, 0, 1, false);
                        break;
                    }
                case 1: //Diameter
                    {
                        diameter = ScaleData(calcData, 0, 25, 0, 25, false);
                        break;
                    }
                case 2: //Length
                    {
                        length = ScaleData(calcData, 0, 50, 0, 50, false);
                        break;
                    }
                case 3: //Width
                    {
                        width = ScaleData(calcData, 0, 50, 0, 50, false);
                        break;
                    }
                case 4: //Jfactor
                    {
                        jFactor = (int)ScaleData(calcData, 0, 1, 0, 1, false);
                        break;
                    }
                case 5: //Jexit / Jentering (KFactor)
                    {
                        // jFactor, set from slot 4, picks the upper bound passed to ScaleData: 4
                        // when entering, 16 otherwise.
                        if (jFactor == 1) //Use entering
                        {
                            kFactor = ScaleData(calcData, 0, 255, 1, 4, false);
                        }
                        else //Use Exit
                        {
                            kFactor = ScaleData(calcData, 0, 255, 1, 16, false);
                        }
                        break;
                    }
            }
        }
    }
}
