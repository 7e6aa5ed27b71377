//*****************************************************************
//  File:   ParamTab.cs (Form)
//*****************************************************************
// Description
//
// Windows tab for working with parameters that is inserted into
// the Insight GUI. 
//*****************************************************************
using System;

using System.Windows.Forms;
using System.IO.Ports;
using System.Collections;
using System.Drawing;

namespace Insight
{
    /// <summary>
    /// Tab page that lists up to 16 positions of one controller parameter and reads or writes them
    /// over a shared serial port, one queued message per timer tick.
    /// </summary>
    internal class ParamTab : TabPage
    {
        private ComboBox ParamBox;
        private ComboBox InstanceBox;

        private Button btnReadAll;
        private Button Read;
        private Button Write;

        private Label[] posLabel;
        private Label[] varLabel;
        private Label[] defLabel;
        private Label[] minLabel;
        private Label[] maxLabel;
        private Label[] sMinLabel;
        private Label[] sMaxLabel;
        private Label[] unitLabel;
        private Label[] outBoxRaw;
        private Label[] outBoxScaled;
        private TextBox txtminiLog;
        private TextBox[] inBox;
        private TextBox[] inBoxRaw;
        private CheckBox[] selected;

        private CheckBox chkOverride;
        private CheckBox readContinuous;

        private Label lblRawData;
        private Label paramDesc;
        private Label selectHeader;
        private Label posUnit;
        private Label outScaledHead;
        private Label inHeaderS;
        private Label maxSpanHeader;
        private Label minSpanHeader;
        private Label outRawHead;
        private Label inHeader;
        private Label maxHeader;
        private Label minHeader;
        private Label defHeader;
        private Label varHeader;
        private Label posHeader;

        private bool isExtended;
        private ValueFmtr format;

        private Timer timer1;
        private SerialPort serialPort1;
        private int msgCount;
        private int rspCount;
        private int SerialMode;
        private string controllerAddress;

        // Holds the list parameters we are asking for
        private ArrayList msgList;
        /// <summary>
        /// One flag per row (0 or 1). A 1 marks a row that was read in mode 0 or 6, so continuous
        /// reading can tick it again once the queue is drained.
        /// </summary>
        private int[] checkHold;

        private int prevWidth;
        private int prevHeight;

        /// <summary>
        /// Parameterless form with an empty parameter list, a new unopened port and controller
        /// address "00". The timer refuses to send until a port is open.
        /// </summary>
        public ParamTab()
        : this(new ArrayList(), new SerialPort(), "00")
        {
        }

        public ParamTab(ArrayList paramList, SerialPort existingPort, string contAddress)
        {
            this.initComponents();

            Text = "Parameters";

            // Initial layout uses the same minimums that reDrawComponents clamps to, so the first
            // resize at a small size does not rebuild the rows.
            drawComponents(26, 5, 25);

            ParamBox.Items.AddRange(paramList.ToArray());
            ParamBox.SelectedIndexChanged += new System.EventHandler(this.paramBox_SelectedIndexChanged);

            // Replaces the port created in initComponents. The ReadTimeout set there applies only
            // to that port, not to the one passed in.
            serialPort1 = existingPort;
            controllerAddress = contAddress;

            // Initialize values used to redraw component if window is resized
            prevWidth = 0;
            prevHeight = 0;

            timer1.Tick += new System.EventHandler(this.timer1_Tick);
            Read.Click += new System.EventHandler(this.Read_Click);
            Write.Click += new System.EventHandler(this.Write_Click);
            btnReadAll.Click += new System.EventHandler(this.btnReadAll_Click);
            Resize += new System.EventHandler(this.ParamTab_Resize);

            return;

        }// End of ParamTab constructor

        //-------------------------------------------------------------
        //  Name:   ParamTab_Resize()
        //
        //  Desc:   Callback to check the new window size and then update
        //          the formatting if it is beyond a certain value so we can
        //          maximize the existing screen space.
        //-------------------------------------------------------------
        private void ParamTab_Resize(System.Object sender, EventArgs e)
        {
            // Perform check whenever window size changes
            reDrawComponents();
        }

        //-------------------------------------------------------------
        //  Name:   ReDrawComponents()
        //
        //  Desc:   Re-size components based on a sliding scale according
        //          to the new window size. Since resizing the screen
        //          causes Resource usage (Performance) issues, this should
        //          only be called from ParamTab_Resize and nowhere else.
        //-------------------------------------------------------------
        private void reDrawComponents()
        {
            // If window size has changed, we might recalculate positions of controls
            if (Width != prevWidth || Height != prevHeight)
            {
                prevWidth = Width;
                prevHeight = Height;

                // Get the new screen height and use it to recalculate values.
                int left = Width / 155;
                // Sliding layout. For example, a 1550 x 600 tab gives left 10, top 30 and offset
                // 25; a 620 x 400 tab clamps to 5, 26 and 25.
                int top = Height / 20;
                int offSet = Height / 24;

                if (top < 26)
                    top = 26;

                if (left < 5)
                    left = 5;

                if (offSet < 25)
                    offSet = 25;

                // drawComponents creates new row controls, so every redraw clears entered values,
                // outputs and checkbox states.
                drawComponents(top, left, offSet);

                // Rebuild the position rows for the parameter that is still selected.
                if (ParamBox.SelectedItem != null)
                {
                    paramBox_SelectedIndexChanged(ParamBox, EventArgs.Empty);
                }

            } // end window changed if

        } // End of method ReDrawComponents()

        // Change the Serial port's address to something new (by reference)
        public void setSerialPort(SerialPort port)
        {
            serialPort1 = port;
            return;
        } // End of method setSerialPort()

        public void setAddress(string newAddr)
        {
            controllerAddress = newAddr;
            return;
        } // End of method setAddress()

        // Change the parameter list to something new (passed by value)
        public void setParamList(ArrayList paramList)
        {
            ParamBox.Items.Clear();
            ParamBox.Items.AddRange(paramList.ToArray());

            // Leaves nothing selected, so the position rows stay as they were until the user picks
            // a parameter from the new list.
            ParamBox.Text = "";

            // I'm forcing a redraw in case the position list is now outdated.
            reDrawComponents();

            return;

        } // End of method setParamList()


        //-------------------------------------------------------------
        //  Name:   Read_Click()
        //
        //  Desc:   Callback function to call the ReadParameter method upon
        //          when "Read Selected" is clicked.
        //-------------------------------------------------------------
        private void Read_Click(object sender, EventArgs e)
        {
            // SerialMode values used here: 0 = read selected, 1 = read all, 2 = write, 6 =
            // extended parameter. ReadParameter may switch the mode to 6 per message.
            SerialMode = 0;

            if (serialPort1.IsOpen)
            {
                // Drops any stale bytes before the new queue is sent, so the first ReadChar loop
                // does not pick up an old reply.
                serialPort1.DiscardInBuffer();
                serialPort1.DiscardOutBuffer();
            }

            ReadParameter(false);
            return;

        }// End of method Read_Click()


        //-------------------------------------------------------------
        //  Name:   btnReadAll_Click()
        //
        //  Desc:   Callback function to call the read parameter method
        //          after selecting all positions in the Position list too ;)
        //
        //----------------------------------------------------------------
        //  Modificantions
        //  2018-07 Added error handling to read all button, fix exception
        //-------------------------------------------------------------
        private void btnReadAll_Click(object sender, EventArgs e)
        {
            if (serialPort1.IsOpen)
            {
                serialPort1.DiscardInBuffer();
                serialPort1.DiscardOutBuffer();
            }

            // Select every position before reading all of the values.
            for (int i = 0; i < selected.Length; i++)
            {
                try
                {
                    // Only rows that got a description from the position list are selected. Empty
                    // rows would produce messages for positions the parameter does not define.
                    if (!varLabel[i].Text.Equals(""))
                    {
                        selected[i].Checked = true;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            // Set after the rows are checked, but ReadParameter overwrites it with 0 or 6 for each
            // message it queues.
            SerialMode = 1;
            ReadParameter(false);

            return;

        }// End of method btnReadAll_Click()


        //-------------------------------------------------------------
        //  Name:   ReadParameter()
        //          
        //  Desc:   Method that sends commands to the C worker to read
        //              the parameter value and fill in the Output boxes one by one.
        //-------------------------------------------------------------
        private void ReadParameter(bool Full)
        {

            // Clearing here means only rows read in this pass are re-selected by continuous
            // reading.
            clearCheckHold();

            if (Full)
            {
                MessageBox.Show("Full read not implemented yet");

            } // End of if(Full)
            else
            {
                // Only selected ones, ignore the others.
                for (int i = 0; i < 16; i++)
                {
                    if (selected[i].Checked)
                    {
                        try
                        {
                            Parameter p = ((Parameter)ParamBox.SelectedItem);
                            Position posParam = p.getPositionList()[i];

                            string msgParam = p.ToString();
                            // The lowercase form of the name is sent for reads unless override is
                            // on or the parameter is read-only.
                            if (!chkOverride.Checked && !p.isReadOnly())
                            {
                                msgParam = p.ToString().ToLower();
                            }

                            string msg = "";
                            if (p.isEP())
                            {
                                // Extended form: instance number followed by the formatted
                                // position with its first two characters dropped.
                                msg = controllerAddress + msgParam + InstanceBox.Text + format.getValue(posParam.getNumber()).Substring(2);
                                // The mode is shared by the whole queue, so the last queued row
                                // decides how every reply in this pass is parsed.
                                SerialMode = 6;
                            }
                            else
                            {
                                msg = controllerAddress + msgParam + format.getValue(posParam.getNumber());
                                SerialMode = 0;
                            }

                            //Send message as ">00" + parameter + instance + position + "\r"
                            //ex. ">00N0000" or ">00N0102"
                            //format output as raw data so its value isn't scaled
                            msgList.Add(">" + msg + format.getCheckSum(msg));

                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Parameter Position Problem!");

                            // Unchecking here keeps the row-to-reply mapping in step, because this
                            // row never gets a queued message.
                            selected[i].Checked = false;
                            readContinuous.Checked = false;
                        }

                    }// End of if checked
                } // End of for loop

            }// End of Else read selected

            // Starts draining the queue. Nothing is sent until the first tick.
            timer1.Enabled = true;

            return;

        }// End of method ReadParameter()


        //-------------------------------------------------------------
        //  Name:   Write_Click()
        //          
        //  Desc:   Method that queues commands to the C worker to write
        //              the raw input values of the selected positions.
        //-------------------------------------------------------------
        private void Write_Click(object sender, EventArgs e)
        {
            // Write replies are shown raw. Scaled output is skipped while mode 2 is set.
            SerialMode = 2;

            if (serialPort1.IsOpen)
            {
                serialPort1.DiscardInBuffer();
                serialPort1.DiscardOutBuffer();
            }

            for (int i = 0; i < 16; i++)
            {
                if (selected[i].Checked)
                {
                    try
                    {
                        Parameter p = ((Parameter)ParamBox.SelectedItem);
                        Position posParam = p.getPositionList()[i];

                        string msg = "";

                        // The extended framing is also used when the selected name contains "1".
                        // processEPResponse uses the same test to show the reply as an integer instead
                        // of a float.
                        if (p.isEP() || ParamBox.Text.Contains("1"))
                        {
                            // The new data is the raw box text, not the scaled entry, which only feeds
                            // the raw box through inBox_TextChanged.
                            msg = controllerAddress + p + InstanceBox.Text + format.getValue(posParam.getNumber()).Substring(2) + inBoxRaw[i].Text;
                            SerialMode = 6;
                        }
                        else
                        {
                            msg = controllerAddress + p + format.getValue(posParam.getNumber()) + inBoxRaw[i].Text;
                        }

                        //Send message as ">00" + parameter + position + new data + "\r"
                        //ex. ">00T01005E00" or ">00T0102F0CF0"
                        //ex. ">00TA8002EDD668000
                        msgList.Add(">" + msg + format.getCheckSum(msg));
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Parameter Position Problem!");
                        selected[i].Checked = false;
                    }

                }// End of if checked

            }// End of for loop

            // Nothing is sent until the first tick.
            timer1.Enabled = true;

            return;

        }// End of method Write_Click()

        //-------------------------------------------------------------
        //  Name:   timer1_Tick()
        //          
        //  Desc:   Timer event that sends commands out to the C worker and
        //              sends the responses to the corresponding processResponse() methods.
        //
        //  Modifications:
        //  2018-07         Support two parameter packet formats
        //-------------------------------------------------------------
        private void timer1_Tick(object sender, EventArgs e)
        {
            string response = "";
            // Disabled at once so a slow serial read cannot overlap the next tick. Processing
            // later re-enables the timer only when the reply is valid.
            timer1.Enabled = false;

            if (!serialPort1.IsOpen)
            {
                MessageBox.Show("Please Open Serial Port");
            }
            // One message per tick. Nothing is sent while the tab cannot take focus, for example
            // when it is hidden, and the queue then waits.
            if (msgCount < msgList.Count && serialPort1.IsOpen && CanFocus)
            {
                try
                {
                    serialPort1.Write((string)msgList[msgCount]);
                    // Every queued message is terminated with a carriage return, and the reply is
                    // read up to the next one.
                    serialPort1.Write("\r");

                    txtminiLog.AppendText((string)msgList[msgCount] + Environment.NewLine);

                    // Read from buffer until EOL is reached (returns)
                    char igetchar = ' ';

                    // Blocks the UI thread until '\r' arrives. On the port built in
                    // initComponents, each ReadChar gives up after 200 ms with a TimeoutException,
                    // which lands in the catch below.
                    while (igetchar != '\r')
                    {
                        igetchar = (char)serialPort1.ReadChar();
                        response += igetchar;
                    }

                    txtminiLog.AppendText(response + Environment.NewLine);
                }
                catch (Exception)
                {
                    MessageBox.Show("error reading serial port");

                    // Stop sending if theres a problem.
                    msgCount = msgList.Count;
                    readContinuous.Checked = false;
                }

                msgCount++;

            } // End of if (did not empty messages)


            // Only process when we actually have a response.
            if (format.isValid(response))
            {
                // If length is longer than 10, then we should screen some characters off.
                if ((response.Length >= 10) && SerialMode != 6)
                {
                    // Drops the first four characters of long replies so the value starts at a
                    // fixed offset. Extended replies keep their full text.
                    response = response.Substring(4);
                }

                if (SerialMode < 3)
                {
                    // Modes 0, 1 and 2 share one handler. Other modes below 6 are not dispatched.
                    processResponse(response);
                }
                else if (SerialMode == 6)
                {
                    processEPResponse(response);
                }

                timer1.Enabled = true;
            } // End of (if response is valid)

            // Only go back when we've processed all responses.
            if (msgCount >= msgList.Count)
            {
                timer1.Enabled = false;
                msgList.Clear();
                msgCount = 0;

                // May immediately queue the next pass through Read.PerformClick.
                checkReadState();

            } // End of message queue emptied.

            return;

        }// End of method timer1_Tick()

        //-------------------------------------------------------------
        //  Name:   processResponse()
        //
        //  Desc:   Method that handles the responses from the timer_Tick
        //
        //  Modifications:
        //  2018-07         Hidden scaling readout
        //-------------------------------------------------------------
        private void processResponse(string response)
        {
            int i;
            // The reply belongs to the first still-checked row, because replies arrive in the
            // order rows were queued and each handled row is unchecked at the end. If no row is
            // checked, i ends at 16 and every row access throws.
            for (i = 0; i < 16; i++)
            {
                if (selected[i].Checked)
                {
                    break;
                }
            } // End of selected parameter

            try
            {
                if (SerialMode == 0 || SerialMode == 6)
                {
                    // Only read replies mark the row for a continuous repeat. Writes are never
                    // repeated.
                    checkHold[i] = 1;
                }

                // Blanks the old output first, so a reply that fails to parse leaves an empty
                // cell.
                outBoxRaw[i].Text = " ";
                outBoxScaled[i].Text = " ";

            }
            catch (Exception)
            {
                readContinuous.Checked = false;
            }

            // Hexadecimal Response
            if (response.Trim().Length > 0)
            {
                try
                {
                    string parsedHex = "";
                    string output = "";

                    if (SerialMode == 0 || SerialMode == 1)
                    {
                        // Replies containing "V" are not scaled, but the raw text is still shown
                        // below.
                        if (response.Length > 4 && !response.Contains("V"))
                        {
                            // Cut off the hexadecimal and then try to find the equivalent
                            parsedHex = response.Substring(1, 4);

                            int numResponse = int.Parse(parsedHex, System.Globalization.NumberStyles.HexNumber);

                            // If the number is not a proper signed hex value, then we should flip it.
                            if ((numResponse & 0x8000) == 0x8000)
                            {
                                // Get correct 2's comp
                                numResponse = int.Parse(parsedHex, System.Globalization.NumberStyles.HexNumber) - 0x8000;
                            }
                            else
                            {
                                // Otherwise, just properly invert the string.
                                numResponse = -numResponse;
                            }

                            // If there is some type of range, we should even bother.
                            if (!sMinLabel[i].Text.Equals("-") && !sMinLabel[i].Text.Equals("") && !isExtended)
                            {
                                output = format.scale(numResponse.ToString(), sMinLabel[i].Text, sMaxLabel[i].Text,
                                    minLabel[i].Text, maxLabel[i].Text);
                            }

                        }// End of response.Contains("N01")

                    } // End of if Read selected

                    // Otherwise, we don't need to filter the first and last few
                    //  responses, so go straight for the scaling.

                    parsedHex = response.Trim();
                    if (parsedHex.Length > 4)
                    {
                        // Shows the four characters after the first one. For example, " 1A2B\r"
                        // shows "1A2B".
                        outBoxRaw[i].Text = parsedHex.Substring(1, 4);
                    }
                    else
                    {
                        outBoxRaw[i].Text = parsedHex;
                    }

                    // A scaled minimum or maximum written as "value=text" is an enumerated label.
                    // When the scaled output matches its value part, the text after '=' is shown;
                    // for "0=Off" that is "Off".
                    if (sMinLabel[i].Text.Contains("=") && SerialMode != 2 &&
                        !outBoxRaw[i].Text.Contains("N01"))
                    {

                        if (sMinLabel[i].Text.Contains(output))
                        {
                            outBoxScaled[i].Text = sMinLabel[i].Text.Substring(sMinLabel[i].Text.IndexOf('=') + 1);
                        }
                        else if (sMaxLabel[i].Text.Contains(output))
                        {
                            outBoxScaled[i].Text = sMaxLabel[i].Text.Substring(sMaxLabel[i].Text.IndexOf('=') + 1);
                        }
                    }
                    else
                    {
                        outBoxScaled[i].Text = output;
                    }

                    // A bare "A" reply replaces whatever raw text was shown.
                    if (response.Trim().Equals("A"))
                    {
                        outBoxRaw[i].Text = "A";
                    }

                }
                catch (Exception dummy)
                {
                    // Display the error in case its the scaling getting beat up.
                    Console.Write(dummy);

                    // Screw it, just display garbage if scaling breaks.
                    if (i >= 0 && i < selected.Length)
                    {
                        outBoxRaw[i].Text = "...";
                    }

                    txtminiLog.AppendText(Environment.NewLine);
                    txtminiLog.AppendText("ERROR in output");

                    // Only incremented here. Nothing in this file reads it.
                    rspCount++;
                    readContinuous.Checked = false;
                }
            }
            if (i >= 0 && i < selected.Length)
            {
                // Unchecking the handled row moves the next reply onto the next checked row.
                selected[i].Checked = false;
            }

            return;

        }// End of method processResponse()


        //-------------------------------------------------------------
        //  Name:   processEPResponse()
        //
        //  Desc:   Method that handles extended parameter responses
        //-------------------------------------------------------------
        private void processEPResponse(string input)
        {
            int i;
            string output = "";

            // Same row mapping as processResponse: the lowest checked row receives this reply.
            for (i = 0; i < 16; i++)
            {
                if (selected[i].Checked)
                {
                    break;
                }
            } // End of selected parameter


            try
            {
                if (SerialMode == 6)
                {
                    checkHold[i] = 1;
                }

                outBoxRaw[i].Text = " ";
                outBoxScaled[i].Text = " ";

            }
            catch (Exception)
            {

            }

            if (i >= selected.Length)
            {
                return;
            }

            // Replies containing "N0" or a bare "A" are shown as they arrived, without parsing.
            if (input.Contains("N0") || input.Trim().Equals("A"))
            {
                // Command N0 or A responses - display directly
                outBoxRaw[i].Text = input;
            } // End of check N0 or A response
            else if (input.Length >= 3)
            {
                // Parameter Response - error check length
                output = input.Substring(1);
                // Drops the first character and the last three. For example, "#12345678ABC"
                // becomes "12345678".
                output = output.Substring(0, output.Length - 3);

                try
                {
                    // Names containing "1" are shown as a raw 32-bit integer. All other extended
                    // values are decoded as an IEEE single-precision float.
                    if (ParamBox.Text.Contains("1"))
                    {
                        // Single 32bit integer
                        outBoxRaw[i].Text = output;
                    }
                    else
                    {
                        // IEEE 32bit floating point
                        outBoxRaw[i].Text = format.ConvertHexToSingle(output);
                    }
                }
                catch (Exception)
                {
                    // Display garbage on error
                    if (i < outBoxRaw.Length)
                    {
                        outBoxRaw[i].Text = "...";
                    }
                }
            }

            // Also runs after a display error, so a bad reply still advances the row mapping.
            if (i >= 0 && i < selected.Length)
            {
                selected[i].Checked = false;
            }

            return;

        } // End of method processEPResponse()

        //-------------------------------------------------------------
        //  Name:   checkReadState()
        //
        //  Desc:   Method that handles the continuous read checkbox state.
        //-------------------------------------------------------------
        private void checkReadState()
        {
            if (readContinuous.Checked)
            {
                // N1 responses are valid as well.
                // If reading from EP then also valid

                if (SerialMode <= 1 || SerialMode == 6)
                {
                    for (int i = 0; i < checkHold.Length; i++)
                    {
                        if (checkHold[i] == 1)
                        {
                            // Checking the row again re-queues it. checkHold is reset so a row
                            // that fails is not repeated forever.
                            selected[i].Checked = true;
                            checkHold[i] = 0;
                        }

                    } // End of for checkHold

                    // Recursive call.
                    Read.PerformClick();

                }// end if read mode

            } // End of if read Continuous

            return;

        } // End of method checkReadState()

        //-------------------------------------------------------------
        //  Name:   inBox_TextChanged()
        //
        //  Desc:   With the new format implemented, this method allows
        //          for values to change and Scale automatically unless
        //          scaling is overridden.
        //-------------------------------------------------------------
        private void inBox_TextChanged(object sender, EventArgs e)
        {
            // If its an impossible number then set it to a bad number
            int position = 20;

            // Scale if we do not have blank, single minus sign or
            //      single decimal. This prevents an error when the
            //      scaling methods try to parse.

            try
            {
                TextBox t = ((TextBox)sender);
                // Each input box's Name holds its row index, set in drawComponents.
                position = int.Parse(t.Name);

                if (((Parameter)ParamBox.SelectedItem).isEP())
                {
                    // Convert to an IEEE Single and then go to hexadecimal
                    //convert scaled text to raw - EP
                    if (inBox[position].Text.Trim().Equals("") || inBox[position].Text.Trim().Equals("-") ||
                        inBox[position].Text.Trim().Equals("."))
                    {
                        inBoxRaw[position].Text = "";
                    }
                    else // Convert what we have
                    {
                        // Converts the float typed by the user into the hex text the write message
                        // sends.
                        inBoxRaw[position].Text = format.ConvertSingleToHex(t.Text);
                    }
                }
                else
                {
                    // Standard scaling
                    //convert writing scaled numbers to raw
                    if (inBox[position].Text.Equals("") || inBox[position].Text.Equals("-") ||
                        inBox[position].Text.Equals("."))
                    {
                        inBoxRaw[position].Text = "";
                    }
                    else // Convert what we have
                    {
                        // Scales from the engineering range back to the raw range, the reverse of
                        // the read direction, where the scaled bounds come first.
                        inBoxRaw[position].Text = format.scale(inBox[position].Text, minLabel[position].Text,
                            maxLabel[position].Text, sMinLabel[position].Text, sMaxLabel[position].Text,
                            true, true);
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Error converting scaled text to raw");
                readContinuous.Checked = false;
            }

        }// End of method inBox_TextChanged()


        //-------------------------------------------------------------
        //  Name:   checkBox_CheckedChanged()
        //
        //  Desc:   Callback to handle when the user checks or unchecks things.
        //-------------------------------------------------------------
        private void checkBox_CheckedChanged(object sender, EventArgs e)//change the color of sel' label
        {
            CheckBox c = ((CheckBox)sender);
            // The checkbox Name holds its row index, set in drawComponents.
            int position = int.Parse(c.Name);

            if (c.Checked)
            {
                // Orange marks the rows that will be read or written.
                posLabel[position].BackColor = Color.Orange;
            }
            else
            {
                posLabel[position].BackColor = SystemColors.Control;
            }

            return;

        }// End of method checkBox_CheckedChanged()


        //-------------------------------------------------------------
        //  Name:   paramBox_SelectedIndexChanged()
        //
        //  Desc:   Callback to handle when the selected parameter is changed.
        //          Changes things such as the position names, default
        //          descriptions, watch availablity of positions and such.
        //
        //  Modifications
        //  2018-07     Add extended parametr format detection
        //-------------------------------------------------------------
        private void paramBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Parameter param;
            ArrayList posList = new ArrayList();

            param = ((Parameter)ParamBox.SelectedItem);

            //get the max and min length
            reDrawComponents();

            // get the position list.
            if (param.isEP()) //within EP codes
            {
                // The description is moved right to make room for the instance box.
                paramDesc.Left = 118;

                // Show the instance box if this is an extended parameter.
                InstanceBox.Visible = true;
                if (!isExtended)
                    isExtended = true;

            }
            else
            {
                // Reset the center offset value
                paramDesc.Left = 50;

                // Hide the drop down box
                InstanceBox.Visible = false;

                // Show the extended values if we were in an extended
                // parameter format
                if (isExtended)
                    isExtended = false;
            }

            try
            {
                posList = param.getListPositions();
                paramDesc.Text = param.getDescription();
                paramDesc.AutoSize = true;
            }
            catch (Exception)
            {
                MessageBox.Show("Position list not loaded correctly");
            }

            // Write if override or the parameter isnt read only.
            if (chkOverride.Checked)
            {
                Write.Enabled = true;
                Read.Enabled = true;
            }
            else if (param.isReadOnly() || (param.getParmName() == param.getParmName().ToLower()))
            {
                Write.Enabled = false;
                Read.Enabled = true;
            }
            else
            {
                Write.Enabled = true;
                Read.Enabled = true;
            }

            // Default value before assignment for erasure.
            for (int i = 0; i < 16; i++)
            {
                varLabel[i].Text = "";
                defLabel[i].Text = "";
                minLabel[i].Text = "";
                maxLabel[i].Text = "";
                outBoxRaw[i].Text = "";
                selected[i].Checked = false;

                // Include these values in the extended display, too.

                if (!isExtended)
                {
                    sMinLabel[i].Text = "";
                    sMaxLabel[i].Text = "";
                    outBoxScaled[i].Text = "";
                    unitLabel[i].Text = "";

                    // Re-add each of these so we get the old screen width.
                    Controls.Add(outBoxScaled[i]);
                    Controls.Add(sMinLabel[i]);
                    Controls.Add(sMaxLabel[i]);
                    Controls.Add(unitLabel[i]);
                }

                // Always reset these two values though.
                Controls.Add(selected[i]);
                Controls.Add(inBox[i]);
                Controls.Add(inBoxRaw[i]);
                Controls.Add(outBoxRaw[i]);

                // Add these back to the list so they get reset on RM
                Controls.Add(minLabel[i]);
                Controls.Add(maxLabel[i]);
                Controls.Add(defLabel[i]);
                Controls.Add(varLabel[i]);
                Controls.Add(posLabel[i]);


            } // End of for(i) reset vals.


            //put it in
            try
            {
                // Each position is placed by its own number, not by list order. A number of 16 or
                // more throws, and the positions after it are skipped.
                for (int i = 0; i < posList.Count; i++)
                {
                    Position p = ((Position)posList[i]);

                    int n = p.getNumber();
                    varLabel[n].Text = p.getVariable();
                    defLabel[n].Text = p.getDefault();
                    minLabel[n].Text = p.getMin();
                    maxLabel[n].Text = p.getMax();

                    if (!isExtended)
                    {
                        sMinLabel[n].Text = p.getMinScaled();
                        sMaxLabel[n].Text = p.getMaxScaled();
                        unitLabel[n].Text = p.getUnit();
                    }
                } // End of for loop


            }
            catch (IndexOutOfRangeException ex)
            {
                Console.WriteLine(ex.Message);
            }

            return;

        }// End of method paramBox_SelectedIndexChanged()

        /// <summary>
        /// Run before each read pass so only rows read in that pass repeat.
        /// </summary>
        private void clearCheckHold()// for auto repeat
        {
            for (int i = 0; i < checkHold.Length; i++)
                checkHold[i] = 0;
        }// End of method clearCheckHold()

        private void drawComponents(int top, int left, int OffSet)
        {
            // http://msdn.microsoft.com/en-us/library/system.windows.forms.control.controls.aspx
            Controls.Clear();

            //inital value
            int    i    = top;
            int    j    = left;
            Font   bold = new Font("Microsoft Sans Serif", (float)10, FontStyle.Bold);

            //param box
            Controls.Add( ParamBox );
            ParamBox.Location = new Point(2, 0);
            ParamBox.Size     = new Size(50, 25);
            ParamBox.Font     = bold;

            //instance ID box
            Controls.Add( InstanceBox );
            InstanceBox.Location = new Point(55, 0);
            InstanceBox.Size     = new Size(50, 25);
            InstanceBox.Text     = "0";
            InstanceBox.Font     = bold;

            //param desc
            Controls.Add(paramDesc);
            paramDesc.Location = new Point(120, 2);
            paramDesc.Font     = bold;
            paramDesc.Text     = ":";

            //override
            this.Controls.Add(this.chkOverride);
            this.chkOverride.Text = "Override System Mode";
            this.chkOverride.AutoSize = true;
            this.chkOverride.Top  = 2;
            // Top controls are laid out from multiples of the left margin. With left = 5, override
            // and Read Selected sit at x = 610.
            this.chkOverride.Left = j * 140 - 90;

            //read continuous
            this.Controls.Add(this.readContinuous);
            this.readContinuous.Text = "Read Continuous";
            this.readContinuous.AutoSize = true;
            this.readContinuous.Top  = i * 17; ;
            this.readContinuous.Left = j * 140 - 90;

            //raw data text "Raw Data:"
            this.Controls.Add(this.lblRawData);
            this.lblRawData.Text = "Raw Data:";
            this.lblRawData.AutoSize = true;
            this.lblRawData.Font = bold;
            this.lblRawData.Top = i * 18;
            this.lblRawData.Left = j * 11;
            //rich data
            this.Controls.Add(this.txtminiLog);
            this.txtminiLog.Multiline = true;
            this.txtminiLog.ScrollBars = ScrollBars.Vertical;
            this.txtminiLog.Size = new Size(385, 50);
            this.txtminiLog.Top  = i * 18;
            this.txtminiLog.Left = j * 28;

            //read all
            this.Controls.Add(this.btnReadAll);
            this.btnReadAll.Text = "Read All";
            this.btnReadAll.Size = new Size(65, 45);
            this.btnReadAll.Top = i * 18;
            this.btnReadAll.Left = j * 140 - 160;
            //read selected
            this.Controls.Add(this.Read);
            this.Read.Text = "Read Selected";
            this.Read.Size = new Size(65, 45);
            this.Read.Top  = i * 18;
            this.Read.Left = j * 140 - 90;
            //write selected
            this.Controls.Add(this.Write);
            this.Write.Text = "Write Selected";
            this.Write.Size = new Size(65, 45);
            this.Write.Top  = i * 18;
            this.Write.Left = j * 140 - 20;


            //position header
            this.posHeader = new System.Windows.Forms.Label();
            this.posHeader.Left = j;
            this.posHeader.Top  = i;
            this.posHeader.AutoSize = true;
            this.posHeader.Text = "Position";
            this.posHeader.Font = new Font(Font, FontStyle.Bold);
            this.Controls.Add(this.posHeader);
            //variable
            this.varHeader = new Label();
            this.varHeader.Left = j * 15;
            this.varHeader.Top  = i;
            this.varHeader.Text = "Description";
            this.varHeader.AutoSize = true;
            this.varHeader.Font = new Font(Font, FontStyle.Bold);
            this.Controls.Add(this.varHeader);
            //default
            this.defHeader = new System.Windows.Forms.Label();
            this.defHeader.Left = j * 40;
            this.defHeader.Top  = i;
            this.defHeader.Text = "Default";
            this.defHeader.AutoSize = true;
            this.defHeader.Font = new Font(Font, FontStyle.Bold);
            this.Controls.Add(this.defHeader);
            
            // The extended layout has no scaled span or scaled output columns, so min, max and
            // input are spread across the freed width.
            if (isExtended)
            {
                //minHeader - Extended Layout
                this.minHeader.Left = j * 51;
                this.minHeader.Top = i;
                this.minHeader.Text = "Min";
                this.minHeader.AutoSize = true;
                this.minHeader.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.minHeader);
                //maxHeader - Extended Layout
                this.maxHeader.Left = j * 71;
                this.maxHeader.Top = i;
                this.maxHeader.AutoSize = true;
                this.maxHeader.Text = "Max";
                this.maxHeader.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.maxHeader);
                //input text - extended
                this.inHeader.Left = j * 85;
                this.inHeader.Top = i;
                this.inHeader.AutoSize = true;
                this.inHeader.Text = "Raw";
                this.inHeader.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.inHeader);
                //input text - scaled
                this.inHeaderS.Left     = j * 99;
                this.inHeaderS.Top      = i;
                this.inHeaderS.Size     = new Size(46, 15);
                this.inHeaderS.Text     = "Scaled";
                this.inHeaderS.Font     = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.inHeaderS);
                //output
                this.outRawHead.Left = j * 112;
                this.outRawHead.Top = i;
                this.outRawHead.Text = "Output";
                this.outRawHead.AutoSize = true;
                this.outRawHead.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.outRawHead);
                //unit
                this.posUnit.Left = j * 130;
                this.posUnit.Top = i;
                this.posUnit.Text = "Unit";
                this.posUnit.AutoSize = true;
                this.posUnit.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.posUnit);
             }
            else
            {
                //min
                this.minHeader.Left = j * 50;
                this.minHeader.Top = i;
                this.minHeader.Text = "Min";
                this.minHeader.AutoSize = true;
                this.minHeader.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.minHeader);
                //max
                this.maxHeader.Left = j * 60;
                this.maxHeader.Top = i;
                this.maxHeader.AutoSize = true;
                this.maxHeader.Text = "Max";
                this.maxHeader.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.maxHeader);
                //min span
                this.minSpanHeader.Left = j * 70;
                this.minSpanHeader.Top = i;
                this.minSpanHeader.Size = new Size(40, 15);
                this.minSpanHeader.Text = "SMin";
                this.minSpanHeader.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.minSpanHeader);
                //max span
                this.maxSpanHeader.Left = j * 80;
                this.maxSpanHeader.Top = i;
                this.maxSpanHeader.Text = "SMax";
                this.maxSpanHeader.AutoSize = true;
                this.maxSpanHeader.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.maxSpanHeader);
                //input text
                this.inHeader.Left = j * 90;
                this.inHeader.Top = i;
                this.inHeader.AutoSize = true;
                this.inHeader.Text = "Raw";
                this.inHeader.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.inHeader);
                //input text scaled
                this.inHeaderS.Left = j * 100;
                this.inHeaderS.Top = i;
                this.inHeaderS.Size = new Size(46, 15);
                this.inHeaderS.Text = "Scaled";
                this.inHeaderS.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.inHeaderS);
                //output raw
                this.outRawHead.Left = j * 110;
                this.outRawHead.Top = i; ;
                this.outRawHead.Text = "Raw";
                this.outRawHead.AutoSize = true;
                this.outRawHead.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.outRawHead);
                //output scaled
                this.outScaledHead.Left = j * 120;
                this.outScaledHead.Top = i;
                this.outScaledHead.Text = "Scaled";
                this.outScaledHead.AutoSize = true;
                this.outScaledHead.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.outScaledHead);
                //unit
                this.posUnit.Left = j * 130;
                this.posUnit.Top = i;
                this.posUnit.Text = "Unit";
                this.posUnit.AutoSize = true;
                this.posUnit.Font = new Font(Font, FontStyle.Bold);
                this.Controls.Add(this.posUnit);
            }

            //selectHeader
            this.selectHeader.Left = j * 140;
            this.selectHeader.Top = i; ;
            this.selectHeader.Text = "Select";
            this.selectHeader.AutoSize = true;
            this.selectHeader.Font = new Font(Font, FontStyle.Bold);
            this.Controls.Add(this.selectHeader);
            // Rows start at twice the header offset and step by offset. With top = 26 and offset =
            // 25, row 0 is at y = 52 and row 15 at y = 427.
            i *= 2;

            int offset = OffSet;

            // The arrays always hold 16 rows. Every call replaces the row controls, so old
            // handlers and text go with the old controls.
            for (int h = 0; h < posLabel.Length; h++)
            {
                //position list

                posLabel[h] = new Label();
                posLabel[h].Left = j;
                posLabel[h].Top = i + h * offset;
                posLabel[h].AutoSize = true;
                posLabel[h].Text = h.ToString();

                varLabel[h] = new Label();
                varLabel[h].Left     = j * 10;
                varLabel[h].Top      = i + h * offset;
                varLabel[h].Size     = new Size(150, 25);
                varLabel[h].Text     = "";


                defLabel[h]          = new System.Windows.Forms.Label();
                defLabel[h].Left     = j * 40;
                defLabel[h].Top      = i + h * offset;
                defLabel[h].Size     = new Size(50, 25);
                defLabel[h].Text     = "";

                if(isExtended) // j is the offset
                {
                    // Extended is showing a couple less columns, so shift everything.
                    minLabel[h]          = new System.Windows.Forms.Label();
                    minLabel[h].Left     = j * 51;
                    minLabel[h].Top      = i + h * offset;
                    minLabel[h].Size     = new Size(40, 25);
                    minLabel[h].Text     = "";

                    maxLabel[h] = new System.Windows.Forms.Label();
                    maxLabel[h].Left = j * 71;
                    maxLabel[h].Top = i + h * offset;
                    maxLabel[h].Size = new Size(40, 25);
                    maxLabel[h].Text = "";

                    inBoxRaw[h] = new System.Windows.Forms.TextBox();
                    inBoxRaw[h].Left  = j * 85;
                    inBoxRaw[h].Top   = i + h * offset;
                    inBoxRaw[h].Size  = new Size(60, 25);
                    inBoxRaw[h].Text  = "";

                    //Pattern-match desired format
                    inBox[h] = new System.Windows.Forms.TextBox();
                    // The row index is read back by inBox_TextChanged through int.Parse.
                    inBox[h].Name     = h.ToString();
                    inBox[h].Left     = j * 100;
                    inBox[h].Top      = i + h * offset;
                    inBox[h].Size     = new Size(45, 25);
                    // Limits typed entries to five characters, for example "-12.5".
                    inBox[h].MaxLength = 5;
                    inBox[h].Text     = "";
                    inBox[h].TextChanged += new System.EventHandler(this.inBox_TextChanged);

                    outBoxRaw[h] = new Label();
                    outBoxRaw[h].Left = j*112;
                    outBoxRaw[h].Top  = i + h*offset;
                    outBoxRaw[h].Size = new Size(50, 25);
                    outBoxRaw[h].Text = "";
                }
                else // Full 16-bit memory address format
                {

                    minLabel[h] = new System.Windows.Forms.Label();
                    minLabel[h].Left = j * 50;
                    minLabel[h].Top = i + h * offset;
                    minLabel[h].Size = new Size(40, 25);
                    minLabel[h].Text = "";

                    maxLabel[h] = new System.Windows.Forms.Label();
                    maxLabel[h].Left = j * 60;
                    maxLabel[h].Top = i + h * offset;
                    maxLabel[h].Size = new Size(40, 25);
                    maxLabel[h].Text = "";

                    sMinLabel[h] = new System.Windows.Forms.Label();
                    sMinLabel[h].Left = j * 70;
                    sMinLabel[h].Top = i + h * offset;
                    sMinLabel[h].Size = new Size(40, 25);
                    sMinLabel[h].Text = "";
                    sMinLabel[h].AutoSize = true;

                    sMaxLabel[h] = new System.Windows.Forms.Label();
                    sMaxLabel[h].Left = j * 80;
                    sMaxLabel[h].Top = i + h * offset;
                    sMaxLabel[h].Size = new Size(40, 25);
                    sMaxLabel[h].Text = "";
                    sMaxLabel[h].AutoSize = true;

                    inBoxRaw[h] = new System.Windows.Forms.TextBox();
                    inBoxRaw[h].Left = j * 90;
                    inBoxRaw[h].Top = i + h * offset;
                    inBoxRaw[h].Size = new Size(45, 25);
                    inBoxRaw[h].MaxLength = 5;
                    inBoxRaw[h].Text = "";

                    //Pattern-match desired format
                    inBox[h] = new System.Windows.Forms.TextBox();
                    inBox[h].Name        = h.ToString();
                    inBox[h].Left        = j * 100;
                    inBox[h].Top         = i + h * offset;
                    inBox[h].Size        = new Size(45, 25);
                    inBox[h].MaxLength   = 5;
                    inBox[h].Text        = "";
                    inBox[h].TextChanged += new System.EventHandler(this.inBox_TextChanged);

                    outBoxRaw[h] = new System.Windows.Forms.Label();
                    outBoxRaw[h].Left = j * 110;
                    outBoxRaw[h].Top = i + h * offset;
                    outBoxRaw[h].Size = new Size(45, 25);
                    outBoxRaw[h].Text = "";

                    outBoxScaled[h] = new Label();
                    outBoxScaled[h].Left = j * 120;
                    outBoxScaled[h].Top = i + h * offset;
                    outBoxScaled[h].Size = new Size(35, 25);
                    outBoxScaled[h].Text = "";
                    outBoxScaled[h].AutoSize = true;

                    unitLabel[h] = new Label();
                    unitLabel[h].Left = j * 132;
                    unitLabel[h].Top = i + h * offset; // Appear offset from scaled
                    unitLabel[h].Size = new Size(50, 15);
                    // Starts as the row number. paramBox_SelectedIndexChanged clears it or fills
                    // in the unit.
                    unitLabel[h].Text = h.ToString();
                }

                selected[h] = new System.Windows.Forms.CheckBox();
                // The row index is read back by checkBox_CheckedChanged through int.Parse.
                selected[h].Name        = h.ToString();
                selected[h].Left        = j * 145;
                selected[h].Top         = i + h * offset;
                selected[h].Size        = new Size(20, 25);
                selected[h].CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            }

            return;

        }// End of method drawComponents()


        //-------------------------------------------------------------
        //  Name:   initComponents()
        //
        //  Desc:   Method to initialize all of the delegate components.
        //-------------------------------------------------------------
        public void initComponents()
        {
            format     = new ValueFmtr();
            this.timer1 = new System.Windows.Forms.Timer();
            // The queue is paced at one message per 50 ms tick, plus the blocking read time.
            this.timer1.Interval = 50;
            this.serialPort1 = new SerialPort();
            // Upper bound, in ms, for each character of a reply before the read gives up.
            this.serialPort1.ReadTimeout = 200;
            msgList = new ArrayList();
            msgCount = 0;
            SerialMode = 0;
            controllerAddress = "00";
            // One flag for each of the 16 rows.
            checkHold = new int[16];

            InstanceBox = new ComboBox();

            // Instance numbers 0 to 15 for extended parameters. drawComponents starts the box at
            // "0".
            for (int i = 0; i < 16; i++)
            {
                InstanceBox.Items.Add(i);
            }

            ParamBox = new ComboBox();
            paramDesc = new Label();
            chkOverride = new CheckBox();
            readContinuous = new CheckBox();
            lblRawData = new Label();
            txtminiLog = new TextBox();
            btnReadAll = new Button();
            Read = new Button();
            Write = new Button();
            selectHeader = new Label();
            posUnit = new Label();
            outScaledHead = new Label();
            outRawHead = new Label();
            inHeaderS = new Label();
            inHeader = new Label();
            maxSpanHeader = new Label();
            minSpanHeader = new Label();
            maxHeader = new Label();
            minHeader = new Label();
            outRawHead = new Label();
            inHeader = new Label();
            maxHeader = new Label();
            minHeader = new Label();
            defHeader = new Label();
            varHeader = new Label();
            posHeader = new Label();

            // All row arrays are fixed at 16 entries, matching the 16-row loops used throughout
            // the tab.
            posLabel = new Label[16];
            varLabel = new Label[16];
            defLabel = new Label[16];
            minLabel = new Label[16];
            maxLabel = new Label[16];

            inBox = new TextBox[16];
            inBoxRaw = new TextBox[16];
            selected = new CheckBox[16];

            sMinLabel = new Label[16];
            sMaxLabel = new Label[16];

            unitLabel = new Label[16];
            outBoxRaw = new Label[16];
            outBoxScaled = new Label[16];

            return;

        }// End of method initComponents()
    }
}
