/*
 * Combines a default monitor point with conditional points, each paired with a condition that
 * holds a command and an inclusive min-max range. Polling is a state machine shared by
 * hasNextCalcMsg and setCalcData. For each pair it sends the point's calc messages, then its read
 * message, then the condition's command, whose reply becomes the condition's data. After the last
 * pair, the default point's calc messages follow. setRawData shows the first point whose condition
 * data is in range, otherwise the default point; pointList and conditionList must stay the same
 * length.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Insight
{
    class obdavioMultiPoint : MonitorPoint
    {
        /// <summary>
        /// Tells setCalcData which reply to expect: a current point's calc data, its read data, its
        /// condition value, or the default point's calc data.
        /// </summary>
        enum MessageMode
        {
            defPointCalc,
            calcMessage,
            dataMessage,
            condMessage
        }
        private MessageMode msgMode;

        /// <summary>
        /// Index of the pair being polled, used for both pointList and conditionList.
        /// </summary>
        private int pointIndex;

        private struct PointCondition
        {
            public string command;
            /// <summary>
            /// Last value read for the command, after sign decoding in setCalcData.
            /// </summary>
            public int data;
            public int min;
            public int max;
            public bool invert;
        }

        private MonitorPoint defPoint;
        /// <summary>
        /// Point whose messages are being sent; addPoint sets it to the first entry, and
        /// setCalcData moves it forward.
        /// </summary>
        private MonitorPoint currPoint;

        private ArrayList pointList;
        private ArrayList conditionList;

        /// <summary>
        /// Message picked by hasNextCalcMsg and returned by getNextCalcMsg.
        /// </summary>
        private string nextMsgString;
        private Boolean currPointsDataMsg;
        private Boolean pointsCondMsg;

        /// <summary>
        /// Starts with an empty default point and no pairs.
        /// </summary>
        public obdavioMultiPoint()
        {
            defPoint = new MonitorPoint();
            pointList = new ArrayList();
            conditionList = new ArrayList();
            pointIndex = 0;
            currPointsDataMsg = false;
            pointsCondMsg = false;
            msgMode = MessageMode.calcMessage;
        }

        public obdavioMultiPoint(String input)
        {
                
            //U_BOARD_TYPE
            //U_CFMLOW_SET
            //New MultiKeyMonitorPoint(New MonitorPoint("U_BOARD_TYPE"), _
            //                                New PointCondition("U_CFMLOW_SET", 0, 3, False) = New MonitorPoint("U_CFMECHO1"), _
            //                                New PointCondition("U_CFMMID_SET", 0, 3, False) = New MonitorPoint("U_CFMECHO2"), _
            //                                New PointCondition("U_CFMHIGH_SET", 0, 3, False) = New MonitorPoint("U_CFMECHO3"), _
            //                                New PointCondition("U_CFMLOW_SET", 4, 6, False) = New MonitorPoint("U_CFMINVLOW"), _
            //                                New PointCondition("U_CFMMID_SET", 4, 6, False) = New MonitorPoint("U_CFMINVMID"), _
            //                                New PointCondition("U_CFMHIGH_SET", 4, 6, False) = New MonitorPoint("U_CFMINVHIGH"))

            //New MultiKeyMonitorPoint(New MonitorPoint("B_EVENT0_ACT", "Effective Event", "1", defPoint), _
            //                      New PointCondition("U_EVENTACT_SW"), _
            //                      New PointCondition("U_EVENTOCC_CSW"), _
            //                      New PointCondition("U_EVENTUNOCC_SW"), _
            //                      New PointCondition("U_EVENTStndby_SW"), _
            //                      New PointCondition("U_EVENTNITE_CSW"))
            String temp = input.Substring(input.IndexOf("(") + 1);
            // LastIndexOf keeps the nested parentheses of the inner definitions inside temp.
            temp = temp.Substring(0, temp.LastIndexOf(")"));

            pointList = new ArrayList();
            conditionList = new ArrayList();

            // Only lowercase "new" is detected. The text after "new" and one more character
            // defines the default point, whose read message and label this point takes over.
            if (temp.Contains("new"))
            {
                string defaultString = temp.Substring(temp.IndexOf("new") + 4).Trim();
                defPoint = new MonitorPoint();
                defPoint = defPoint.getPointFromString(defaultString);
              
                this.Text = defPoint.textString;
                readMsg = defPoint.readMsg;
                textString = defPoint.textString;
            }

            pointIndex = 0;
            currPointsDataMsg = false;
            pointsCondMsg = false;
            // Polling starts with the first pair's calc messages.
            msgMode = MessageMode.calcMessage;
        }

        public void addPoint(String input)
        {
            // Lines without a condition are ignored. The expected form is a PointCondition with a
            // quoted command, min, max and invert flag, followed by the point it guards.
            if (input.Contains("new PointCondition"))
            {
                input = input.Substring(input.IndexOf("PointCondition") + 14);
                // ending is just past the condition's closing ')', so temp2 holds the
                // parenthesised argument list, e.g. ("U_CFMLOW_SET", 0, 3, False).
                int ending = input.IndexOf(")") + 1;
                String temp2 = input.Substring(0, ending);

                try
                {
                    PointCondition pCond = new PointCondition();
                    string[] parts = temp2.Split(',');
                    pCond.command = parts[0].Substring((parts[0].IndexOf("\"") + 1));
                    pCond.command = pCond.command.Substring(0, pCond.command.IndexOf("\""));
                    pCond.min = int.Parse(parts[1]);
                    pCond.max = int.Parse(parts[2]);
                    // invert is set only when the fourth part contains lowercase "true".
                    if (parts[3].Contains("true"))
                    {
                        pCond.invert = true;
                    }
                    else
                    {
                        pCond.invert = false;
                    }
                    conditionList.Add(pCond);
                }
                catch (Exception ex)
                {
                    // A failed parse adds neither the condition nor its point, keeping the two
                    // lists in step.
                    MessageBox.Show("Error setting PointCondition in obdavioMultiPoint");
                    return;
                }


                // The text after the condition, cut at its first ')' and ended with ';', is parsed
                // as the guarded point; anything after a lowercase "new" is kept.
                String temp = input.Substring(ending + 1);
                if (temp.Contains("new"))
                {
                    temp = temp.Substring(temp.IndexOf("new") + 3);
                }
                temp = temp.Substring(0, temp.IndexOf(")") + 1) + ";";
                MonitorPoint mp = new MonitorPoint();
                mp = mp.getPointFromString(temp);
                pointList.Add(mp);
                // currPoint returns to the first point after each addition, so polling begins at
                // the start of the list.
                currPoint = (MonitorPoint)pointList[0];
            }
        }
        
        public override Boolean hasCalcData()
        {
            return true;
        }

        public override void setRawData(String rawData)
        {
            //This sets the "defPoint" to equal the raw data.  The "defPoint" is what is displayed normally
            //if none of the conditions in "Point Condition" are met.  The name of the Monitor Point stays the same.
            defPoint.setRawData(rawData);
            for (int i = 0; i < pointList.Count; i++)
            {
                PointCondition cond = ((PointCondition)conditionList[i]);
                // Bounds are inclusive, and the first match in list order wins. Example: data 2
                // with range 0-3 shows that point's caption and value.
                if (cond.data >= cond.min && cond.data <= cond.max)
                {
                    MonitorPoint mp = (MonitorPoint)pointList[i];
                    this.Text = mp.Text;
                    textString = mp.textString;
                    yData = mp.yData;
                    return;
                }
            }
            this.Text = defPoint.Text;
            textString = defPoint.textString;
            yData = defPoint.yData;
         }

        public override string getNextCalcMsg()
        {
            return nextMsgString;
        }

        /// <summary>
        /// Each call picks the next message and may change msgMode; setCalcData routes the reply
        /// using the mode as left here.
        /// </summary>
        public override Boolean hasNextCalcMsg()

        {
            if (pointIndex < pointList.Count)
            {
                switch(msgMode)
                {
                    case MessageMode.calcMessage:
                        {
                            if (currPoint.hasNextCalcMsg())
                            {
                                nextMsgString = currPoint.getNextCalcMsg();
                            }
                            else
                            {
                                // The read message goes out with the mode already switched, so its
                                // reply is handled as the point's data.
                                nextMsgString = currPoint.getReadMsg();
                                msgMode = MessageMode.dataMessage;
                            }
                            break;
                        }
                    case MessageMode.dataMessage:
                        {
                            nextMsgString = ((PointCondition)conditionList[pointIndex]).command;
                            msgMode = MessageMode.condMessage;
                            break;
                        }
                    case MessageMode.condMessage:
                        break;

                }
                return true;
            }
            else
            {
                // Past the last pair, the default point's calc messages are sent.
                msgMode = MessageMode.defPointCalc;

                if (defPoint.hasNextCalcMsg())
                {
                    nextMsgString = defPoint.getNextCalcMsg();
                    return true;
                }
                else
                {
                    // When those run out, the cycle resets to the first pair and reports no more
                    // messages. This indexes pointList[0], so at least one pair must have been
                    // added.
                    msgMode = MessageMode.calcMessage;
                    pointIndex = 0;
                    currPoint = (MonitorPoint)pointList[pointIndex];
                }
            }
            return false;
        }
        
        public override void setCalcData(string calcData)
        {
            switch (msgMode)
            {
                case MessageMode.calcMessage:
                    {
                        currPoint.setCalcData(calcData);
                        break;
                    }
                case MessageMode.dataMessage:
                    {
                        currPoint.setRawData(calcData);
                        break;
                    }
                case MessageMode.condMessage:
                    {
                        // The reply is hex with bit 15 as a sign flag: set means positive and
                        // clear means negative. Example: "8005" gives 5, while "0005" gives -5.
                        int cond = int.Parse(calcData.Trim(), System.Globalization.NumberStyles.HexNumber);
                        if ((cond & 0x8000) == 0x8000)
                        {
                            cond = cond - 0x8000;
                        }
                        else
                        {
                            cond = -cond;
                        }
                        // PointCondition is a struct, so the unboxed copy is changed and stored
                        // back; changing p alone would not update the list.
                        PointCondition p = (PointCondition)conditionList[pointIndex];
                        p.data = cond;
                        conditionList[pointIndex] = p;
                        pointIndex += 1;
                        // After the last pair the mode stays condMessage, and hasNextCalcMsg then
                        // moves on to the default point.
                        if (pointIndex < pointList.Count)
                        {
                            currPoint = (MonitorPoint)pointList[pointIndex];
                            msgMode = MessageMode.calcMessage;
                        }
                        break;
                    }
                case MessageMode.defPointCalc:
                    {
                        defPoint.setCalcData(calcData);
                        break;
                    }
            }
        }

    }
    
}
