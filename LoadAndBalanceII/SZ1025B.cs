/*
 * Describes a controller of type SZ1025B. It builds its programming and monitor screens, reads its
 * configured and live values from the inherited dataTable, and composes write and override
 * messages that begin with ">" and FakeAddress() and end with "??\r". The hashed keys made once in
 * initKeys index dataTable for every data property. A context-menu item opens a KFactorCalc
 * window, and Air Supply updates stream the current CFM into it while it is open. When the window
 * reports a positive K factor, that value and the four airflow limits go out through
 * SendWriteRequest.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LoadAndBalanceII
{
    class SZ1025B: Controller
    {
        /// <summary>
        /// AO1 limits held only in these fields, not in dataTable. All four start at -1 in the
        /// constructor and change only through their setters.
        /// </summary>
        private double minHeatAo1, maxHeatAo1, maxCoolAo1, minCoolAo1;

        /// <summary>
        /// Each dataTable key is the string hash of a parameter letter followed by a position, so
        /// "N" and 3 give the hash of "N3". Each uses the same letter and position as the entry
        /// built for it in initDisplayList or initMonitorList.
        /// </summary>
        private int cfmKey, maxHeatKey, minHeatKey, maxCoolKey, minCoolKey;
        private int hcSpKey, ao1ValKey, ao1ActionKey, kFactKey;
        private int ao1SpanKey, ao1TypeKey, pressureContKey, minCoolPosKey;
        private int maxCoolPosKey, minHeatPosKey, maxHeatPosKey;
        private int supplyTempKey, aqustatSpKey;
        /// <summary>
        /// Created by cfmCalc_Click only when none exists or the last one was disposed. It is null
        /// until the menu item is first clicked.
        /// </summary>
        private Form kFactorForm;
        private KFactorCalc myCalc;

        /// <summary>
        /// Kept from initDisplayList so myCalc_ChangeKfactor can set the K factor and build write
        /// messages for these five entries.
        /// </summary>
        private PDC kfactorPDC, minCoolCfmPdc, maxCoolCfmPdc, minHeatCfmPdc, maxHeatCfmPdc;
        private Setpoint currSp;
        /// <summary>
        /// True only between showing the K-factor window and closing or hiding it. It guards
        /// airSupply_DataChanged, which must not touch myCalc before cfmCalc_Click creates it.
        /// </summary>
        private bool kfactShown;

        public SZ1025B()
        {
            Address = "00";
            Type = ControllerType.SZ1025B;
            kFactorForm = null;
            kfactShown = false;

            minHeatAo1 = maxHeatAo1 = maxCoolAo1 = minCoolAo1 = -1;
            
            // The keys must be set before any data property below is read.
            initKeys();

			// Adds the entry that opens the K-factor calculator through cfmCalc_Click.
			MenuItem cfmCalc = new MenuItem("Auto Adjust K-Factor");
			cfmCalc.Click += new EventHandler(cfmCalc_Click);
            this.ContextMenu.MenuItems.Add(cfmCalc);
        }

        private void initKeys()
        {
            cfmKey = ("K" + 9.ToString()).GetHashCode();

            maxHeatKey = ("N" + 3.ToString()).GetHashCode();
            minHeatKey = ("N" + 4.ToString()).GetHashCode();
            maxCoolKey = ("N" + 5.ToString()).GetHashCode();
            minCoolKey = ("N" + 6.ToString()).GetHashCode();
            ao1ValKey = ("L" + 6.ToString()).GetHashCode();
            ao1ActionKey = ("Q" + 2.ToString()).GetHashCode();
            kFactKey = ("U" + 4.ToString()).GetHashCode();
            minCoolPosKey = ("N" + 10.ToString()).GetHashCode();
            maxCoolPosKey = ("N" + 9.ToString()).GetHashCode();
            minHeatPosKey = ("N" + 8.ToString()).GetHashCode();
            maxHeatPosKey = ("N" + 7.ToString()).GetHashCode();
            
            ao1SpanKey = ("Y" + 2.ToString()).GetHashCode();
            ao1TypeKey = ("Q" + 0.ToString()).GetHashCode();
            hcSpKey = ("T" + 0.ToString()).GetHashCode();
            supplyTempKey = ("K" + 11.ToString()).GetHashCode();
            pressureContKey = ("N" + 2.ToString()).GetHashCode();
            aqustatSpKey = ("T" + 0.ToString()).GetHashCode();
        }


		/// <summary>
		/// Shows the K-factor window at the mouse pointer. A form shown with Show is disposed when
		/// closed, so a closed window is rebuilt with a new calculator, while a merely hidden one
		/// is reused.
		/// </summary>
		private void cfmCalc_Click(object sender, EventArgs e)
		{
			if ((kFactorForm == null) || (kFactorForm.IsDisposed))
			{
				// We need to Build the Form and Add the controller
				myCalc = new KFactorCalc();
				// Each new calculator gets its own handler, so a rebuilt window still reports back
				// here.
				myCalc.ChangeKfactor += new KFactorChange(myCalc_ChangeKfactor);

				kFactorForm = new Form();
				kFactorForm.Text = ControllerName;
				kFactorForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
				kFactorForm.FormClosed += new FormClosedEventHandler(kFactorForm_FormClosed);
				kFactorForm.Size = myCalc.Size;
				kFactorForm.AutoSize = true;
				// A Manual start position lets the Location set below take effect.
				kFactorForm.StartPosition = FormStartPosition.Manual;

				kFactorForm.Controls.Add(myCalc);
			}

			
			// Refreshed on every show, since a reused window may still hold an old reading.
			myCalc.setCurrentCFM(CFM);

			// Set the Location for the Popup
			Point MousePos = new Point(Control.MousePosition.X, Control.MousePosition.Y);
			kFactorForm.Location = MousePos;
			// Set before Show so that Air Supply updates begin feeding the calculator.
			kfactShown = true;
			kFactorForm.Show();
		}

		/// <summary>
		/// Only clears the flag; the disposed form and calculator are replaced on the next click.
		/// </summary>
		private void kFactorForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			kfactShown = false;
		}

		/// <summary>
		/// Refreshes the calculator's CFM and passes it the current U4 K factor to get a new one. A
		/// result of 0 or below is ignored. For a result such as 2.5, the window is hidden, 2.5 is
		/// stored in kfactorPDC, and five messages are sent. Each message is "&gt;" plus
		/// FakeAddress() plus an entry's write message plus "??" and a carriage return.
		/// </summary>
		private void myCalc_ChangeKfactor(object sender, EventArgs e)
		{
			myCalc.setCurrentCFM(CFM);
			double kFactX = myCalc.getKFactor(KFactor);
			if (kFactX > 0)
			{
				// Hide leaves the form undisposed, so the next click reuses this window and
				// calculator.
				kFactorForm.Hide();
				kfactShown = false;
				kfactorPDC.setData(kFactX);
                // The K factor and the four airflow limit entries go out together in one request,
                // in this order.
                string[] comms = new string[] {
                    ">" + FakeAddress() + kfactorPDC.getOBDAVIOWriteMsg() + "??\r",
                    ">" + FakeAddress() + minCoolCfmPdc.getOBDAVIOWriteMsg() + "??\r",
                    ">" + FakeAddress() + maxCoolCfmPdc.getOBDAVIOWriteMsg() + "??\r",
                    ">" + FakeAddress() + minHeatCfmPdc.getOBDAVIOWriteMsg() + "??\r",
                    ">" + FakeAddress() + maxHeatCfmPdc.getOBDAVIOWriteMsg() + "??\r"
                };

                SendWriteRequest(comms);	
			}		
		}

        /// <summary>
        /// Builds the programming section, adding entries in display order. Each RangePDC, HidePDC,
        /// HideRangePDC or CFMRangePDC is added directly after a field entry.
        /// </summary>
        protected override void initDisplayList()
        {
            // Layout is suspended on the controller and on the section until every entry is added,
            // so the controls are laid out once.
            this.SuspendLayout();
            base.initDisplayList();
            ProgramDisplaySection pds = new ProgramDisplaySection("PROG",
                "FULL", "1025B Programming", 2);
            pds.SuspendLayout();
            addProgramDisplaySection(pds);
            addProgramDisplay(new PointNamePDC(2, true, "System and Setpoints"));
            addProgramDisplay(new PointNamePDC(2, true, "Zone Setpoint"));
            // Selections alternate a value and its display text: value 0 shows Local and value 1
            // shows Remote.
            addProgramDisplay(new SelectPDC(1, "S", 10, "Setpoint Source",
                "0|Local|1|Remote", false));
            addProgramDisplay(new TempPDC(1, "G", 10, "Remote Zone", false));
            addProgramDisplay(new RangePDC(0, 1023, 400, 900, 1));
            addProgramDisplay(new HidePDC("S", 10, 0, 0, false));
            addProgramDisplay(new TempPDC(2, "R", 10, "Setpoint Calibration",
                false));
            addProgramDisplay(new RangePDC(-511, 511, -250, 250, 1));
            addProgramDisplay(new TextPDC(2, true, "Setpoint Limits"));
            addProgramDisplay(new TempPDC(1, "T", 15, "High", false));
            addProgramDisplay(new RangePDC(0, 1023, 400, 900, 1));
            addProgramDisplay(new TempPDC(1, "T", 14, "Low", false));
            addProgramDisplay(new RangePDC(0, 1023, 400, 900, 1));
            addProgramDisplay(new TextPDC(2, true, "Deadbands"));
            addProgramDisplay(new TempPDC(1, "T", 9, "Occupied", false));
            addProgramDisplay(new RangePDC(0, 1023, 0, 500, 1));
            addProgramDisplay(new TempPDC(1, "T", 10, "Unoccupied", false));
            addProgramDisplay(new RangePDC(0, 1023, 0, 500, 1));

            addProgramDisplay(new PointNamePDC(2, true, "AO1"));
            addProgramDisplay(new SelectPDC(1, "Q", 0, "Control Type",
                "0|Heat|1|Cool|2|Heat + Cool", true));
            addProgramDisplay(new TempPDC(1, "T", 0, "Heat/Cool Setpoint",
                false));
            addProgramDisplay(new RangePDC(0, 1023, 500, 1500, 1));
            addProgramDisplay(new HidePDC("Q", 0, 0, 1, false));
            addProgramDisplay(new SelectPDC(1, "Q", 2, "Control Action",
                "0|Direct|1|Reverse", false));
            addProgramDisplay(new SelectPDC(1, "Y", 2, "Output Range",
                "0|0 to 20 mA|1|4 to 20 mA"));

            addProgramDisplay(new SelectPDC(2, "N", 0, "Output Type",
                "0|Modulating|1|Floating", false));
            addProgramDisplay(new EditPDC(2, "T", 13, "Damper Motor Time",
                "minutes"));
            addProgramDisplay(new RangePDC(0, 255, 100, 1000, 2));
            addProgramDisplay(new HidePDC("N", 0, 0, 0, false));
            addProgramDisplay(new EditPDC(1, "T", 11, "Proportional Band",
                "%"));
            addProgramDisplay(new RangePDC(0, 1023, 0, 1000, 1));

            addProgramDisplay(new EditPDC(1, "N", 11, "CFM Proportional Band",
                "%"));
            addProgramDisplay(new RangePDC(0, 1023, 0, 1000, 1));

            addProgramDisplay(new PointNamePDC(2, true, "Duct Functions"));
            addProgramDisplay(new SelectPDC(2, "N", 2, "Pressure Control Type",
                "0|Independent|1|Dependent", true));
            // The shape values are 0 and 255, which SelectPDC writes as hex 00 and FF.
            addProgramDisplay(new SelectPDC(2, "U", 0, "Duct Shape",
                "0|Round|255|Rectangular", true));
            // Duct entries U0 to U5 (shape, diameter, length, width, K factor and K factor type)
            // are the parameters passed to each CFMRangePDC below and to the Air Supply CFMPoint.
            addProgramDisplay(new EditPDC(2, "U", 1, "Duct Diameter",
                "inches", true));
            addProgramDisplay(new RangePDC(0, 25, 0, 25, 0));
            addProgramDisplay(new HidePDC("U", 0, 0, 0, true));
            addProgramDisplay(new EditPDC(1, "U", 3, "Duct Width", "inches",
                true));
            addProgramDisplay(new RangePDC(0, 50, 0, 50, 0));
            addProgramDisplay(new HidePDC("U", 0, 0, 0, false));
            addProgramDisplay(new EditPDC(1, "U", 2, "Duct Length", "inches",
                true));
            addProgramDisplay(new RangePDC(0, 50, 0, 50, 0));
            addProgramDisplay(new HidePDC("U", 0, 0, 0, false));
            addProgramDisplay(new SelectPDC(1, "U", 5, "K Factor Type",
                "0|Normal|1|Inverted", true));
            // Kept in a field so myCalc_ChangeKfactor can set a new K factor and write it.
            kfactorPDC = new EditPDC(1, "U", 4, "K Factor", "", true);
            addProgramDisplay(kfactorPDC);
            addProgramDisplay(new RangePDC(0, 255, 100, 400, 2));
            addProgramDisplay(new HideRangePDC("U", 5, 0, 0, false));
            addProgramDisplay(new RangePDC(0, 255, 100, 1600, 2));

            // The four airflow entries are kept in fields so they can be rewritten after a
            // K-factor change.
            maxHeatCfmPdc = new EditPDC(1, "N", 3, "Max Heat Airflow", "CFM");
            addProgramDisplay(maxHeatCfmPdc);
            addProgramDisplay(new HidePDC("N", 2, 1, 1, false));
            addProgramDisplay(new CFMRangePDC(0, 1023, "U", 0, 0, 0, "U", 1,
                "U", 2, "U", 3, "U", 4, "U", 5));

            minHeatCfmPdc = new EditPDC(1, "N", 4, "Min Heat Airflow", "CFM");
            addProgramDisplay(minHeatCfmPdc);
            addProgramDisplay(new HidePDC("N", 2, 1, 1, false));
            addProgramDisplay(new CFMRangePDC(0, 1023, "U", 0, 0, 0, "U", 1,
                "U", 2, "U", 3, "U", 4, "U", 5));

            maxCoolCfmPdc = new EditPDC(1, "N", 5, "Max Cool Airflow", "CFM");
            addProgramDisplay(maxCoolCfmPdc);
            addProgramDisplay(new HidePDC("N", 2, 1, 1, false));
            addProgramDisplay(new CFMRangePDC(0, 1023, "U", 0, 0, 0, "U", 1,
                "U", 2, "U", 3, "U", 4, "U", 5));

            minCoolCfmPdc = new EditPDC(1, "N", 6, "Min Cool Airflow", "CFM");
            addProgramDisplay(minCoolCfmPdc);
            addProgramDisplay(new HidePDC("N", 2, 1, 1, false));
            addProgramDisplay(new CFMRangePDC(0, 1023, "U", 0, 0, 0, "U", 1,
                "U", 2, "U", 3, "U", 4, "U", 5));

            addProgramDisplay(new EditPDC(1, "N", 7, "Max Heat Damper Pos",
                "%"));
            addProgramDisplay(new HidePDC("N", 2, 0, 0, false));
            addProgramDisplay(new RangePDC(0, 1023, 0, 1000, 1));
            addProgramDisplay(new EditPDC(1, "N", 8, "Min Heat Damper Pos",
                "%"));
            addProgramDisplay(new HidePDC("N", 2, 0, 0, false));
            addProgramDisplay(new RangePDC(0, 1023, 0, 1000, 1));
            addProgramDisplay(new EditPDC(1, "N", 9, "Max Cool Damper Pos",
                "%"));
            addProgramDisplay(new HidePDC("N", 2, 0, 0, false));
            addProgramDisplay(new RangePDC(0, 1023, 0, 1000, 1));
            addProgramDisplay(new EditPDC(1, "N", 10, "Min Cool Damper Pos",
                "%"));
            addProgramDisplay(new HidePDC("N", 2, 0, 0, false));
            addProgramDisplay(new RangePDC(0, 1023, 0, 1000, 1));
            pds.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// Builds the monitor points. currSp is created here, so the override, setpoint text and
        /// CFM setpoint properties need this method to have run first.
        /// </summary>
        protected override void initMonitorList()
        {
            this.SuspendLayout();
            base.initMonitorList();

            // Reads the same K9 point that cfmKey indexes, given the same duct parameters U0 to U5
            // as the airflow ranges.
            CFMPoint csfm = new CFMPoint("K", 9, "Air Supply", "CFM",
                "U", 0, "U", 1, "U", 2, "U", 3, "U", 4, "U", 5);
            // Its data changes feed the K-factor window while that window is open.
            csfm.DataChanged += new DataChangeEvent(airSupply_DataChanged);
            addMonitorPoint(csfm);

            // AO1 is shown from L6 in mA, with a percent view added alongside a HidePDC on N2. The
            // percent point is given the Y2 span, Q2 action and Q0 control type parameters.
            MultiPoint ao1 = new MultiPoint(new AnalogPoint("L", 6,
                "AO1", "mA", 0, 1023, 0, 200, 1));
            ao1.addPoint(new HidePDC("N", 2, 0, 0, false), new AnalogPercentPoint("L", 6,
                "AO1", "%", "Y", 2, "Q", 2, "Q", 0, 0, 1023));
            ao1.ForceSpan(this, true);
            addMonitorPoint(ao1);

            addMonitorPoint(new AnalogTempPoint("K", 10, "Zone Setpoint", 
							0, 1023, 400, 900, 1));
            addMonitorPoint(new AnalogTempPoint("K", 11, "Supply Air Temp", 
			    0, 1023, 500, 1500, 1));

            // The first setpoint takes N6 and N5 (min and max cool airflow), and the second takes
            // N4 and N3 (min and max heat airflow). Both also take zone setpoint K10, deadband T9,
            // proportional band T11, action Q2 and control type Q0.
            CFMSetpoint temp = new CFMSetpoint("L", 0, 0, 1023, 400, 900, 1,
                "K", 10, "T", 9, "T", 11, "N", 6, "N", 5, "Q", 2, "Q", 0);
            CFMSetpoint temp2 = new CFMSetpoint("L", 0, 0, 1023, 400, 900, 1,
                "K", 10, "T", 9, "T", 11, "N", 4, "N", 3, "Q", 2, "Q", 0);
            MultiPoint myMulti = new MultiPoint(temp);
            // The heat-airflow setpoint is added with a HidePDC on control type Q0.
            myMulti.addPoint(new HidePDC("Q", 0, 1, 1, false), temp2);
            // currSp wraps both setpoints, and IsOverridden, SetpointText and CFMSetpoint all go
            // through it.
            currSp = new Setpoint(myMulti);
            addMonitorPoint(currSp);
            this.ResumeLayout();
        }

		// Get the current CFM
		private void airSupply_DataChanged(object sender, EventArgs e)
		{
			// kfactShown becomes true only after cfmCalc_Click has created myCalc, so this check
			// also keeps a null myCalc from being used.
			if (kfactShown == true)
			{ 
				MonitorPoint MyPoint = (MonitorPoint)sender;
				myCalc.setCurrentCFM(MyPoint.Data);
			}
		}



		#region Members
        /// <summary>
        /// Reads and writes the override state held by currSp.
        /// </summary>
        public override bool IsOverridden
        {
            get
            {
                return currSp.IsOverridden;
            }
            set
            {
                currSp.IsOverridden = value;
            }
        }

        public AnalogControlType AO1ControlType
        {
            get
            {
                // Reads Q0 as a double, truncates it to int, then casts it to the enum.
                return (AnalogControlType)(int)((DataPoint)dataTable[ao1TypeKey]).Data;
            }
        }

        /// <summary>
        /// For Heat + Cool, returns Cooling when the supply air is below the aquastat setpoint and
        /// Heating otherwise. For example, supply 55 against setpoint 70 gives Cooling, and equal
        /// values give Heating. Other control types are returned unchanged.
        /// </summary>
        public AnalogControlType AO1AquastControlType
        {
            get
            {
                if (AO1ControlType == AnalogControlType.HeatCool)
                {
                    if (SupplyTemp < AquastatSetpoint)
                    {
                        return AnalogControlType.Cooling;
                    }
                    else
                    {
                        return AnalogControlType.Heating;
                    }
                }

                return AO1ControlType;
            }
        }

        /// <summary>
        /// For Heat + Cool, keeps the configured Q2 action while the supply air is below the
        /// aquastat setpoint and swaps it otherwise. For example, configured Direct with supply air
        /// above the setpoint returns Reverse. Other control types return the Q2 action unchanged.
        /// </summary>
        public AnalogOutputAction AO1AquastatAction
        {
            get
            {
                if (AO1ControlType == AnalogControlType.HeatCool)
                {
                    if (SupplyTemp < AquastatSetpoint)
                    {
                        return AO1Action;
                    }
                    else
                    {
                        if (AO1Action == AnalogOutputAction.Reverse)
                        {
                            return AnalogOutputAction.Direct;
                        }
                        else
                        {
                            return AnalogOutputAction.Reverse;
                        }
                    }
                }

                return AO1Action;
            }
        }

        public PressureControlType AO1PressureControlType
        {
            get
            {
                return (PressureControlType)(int)((DataPoint)dataTable[pressureContKey]).Data;
            }
        }

        // Outputs Percent override of AO1
        public double AO1Value
        {
            get
            {
                return ((DataPoint)dataTable[ao1ValKey]).Data;
            }
            set
            {
                ((DataPoint)dataTable[ao1ValKey]).Data = value;
            }
        }

        public AnalogOutputAction AO1Action
        {
            get
            {
                return (AnalogOutputAction)(int)((DataPoint)dataTable[ao1ActionKey]).Data;
            }
        }

        public AnalogOutputSpan AO1Span
        {
            get
            {
                return (AnalogOutputSpan)(int)((DataPoint)dataTable[ao1SpanKey]).Data;
            }
        }

        /// <summary>
        /// Width of the output range in mA: 20 for 0 to 20 mA, and otherwise 16, the width of 4 to
        /// 20 mA.
        /// </summary>
        public double getAO1Span()
        {
            if (AO1Span == AnalogOutputSpan._0_20)
            {
                return 20;
            }
            else
            {
                return 16;
            }
        }

        public double AquastatSetpoint
        {
            get
            {
                return ((DataPoint)dataTable[aqustatSpKey]).Data;
            }
        }

        public double KFactor
        {
            get
            {
                return ((DataPoint)dataTable[kFactKey]).Data;
            }
        }

        public double CFM
        {
            get
            {
                return ((DataPoint)dataTable[cfmKey]).Data;
            }
        }

        public double MaxHeatCFM
        {
            get
            {
                return ((DataPoint)dataTable[maxHeatKey]).Data;
            }
        }

        public double MinHeatCFM
        {
            get
            {
                return ((DataPoint)dataTable[minHeatKey]).Data;
            }
        }

        public double MaxCoolCFM
        {
            get
            {
                return ((DataPoint)dataTable[maxCoolKey]).Data;
            }
        }

        public double MinCoolCFM
        {
            get
            {
                return ((DataPoint)dataTable[minCoolKey]).Data;
            }
        }

        /// <summary>
        /// Goes through currSp, so it needs initMonitorList to have run.
        /// </summary>
        public string SetpointText
        {
            get
            {
                return currSp.DisplayText;
            }
            set
            {
                currSp.DisplayText = value;
            }
        }

        /// <summary>
        /// Reads and writes the data of the combined cool/heat airflow setpoint held in currSp.
        /// </summary>
        public double CFMSetpoint
        {
            get
            {
                return currSp.Data;
            }
            set
            {
                currSp.Data = value;
            }
        }

        public double MaxCoolAO1
        {
            get
            {
                return maxCoolAo1;
            }
            set
            {
                maxCoolAo1 = value;
            }
        }

        public double MinCoolAO1
        {
            get
            {
                return minCoolAo1;
            }
            set
            {
                minCoolAo1 = value;
            }
        }

        public double SupplyTemp
        {
            get
            {
                return ((DataPoint)dataTable[supplyTempKey]).Data;
            }
        }

        public double HeatCoolSetpoint
        {
            get
            {
                return ((DataPoint)dataTable[hcSpKey]).Data;
            }
        }

        /// <summary>
        /// Chooses the cool or heat maximum by control type. For Heat + Cool, supply air above the
        /// T0 heat/cool setpoint picks heat, and anything else, including equal values, picks cool.
        /// </summary>
        public double AO1MaxPosition
        {
            get
            {
                if (AO1ControlType == AnalogControlType.Cooling)
                {
                    return MaxCoolPosition;
                }
                else if (AO1ControlType == AnalogControlType.Heating)
                {
                    return MaxHeatPosition;
                }
                else
                {
                    if (SupplyTemp > HeatCoolSetpoint)
                    {
                        return MaxHeatPosition;
                    }
                    else
                    {
                        return MaxCoolPosition;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same choice as AO1MaxPosition, applied to the minimum positions.
        /// </summary>
        public double AO1MinPosition
        {
            get
            {
                if (AO1ControlType == AnalogControlType.Cooling)
                {
                    return MinCoolPosition;
                }
                else if (AO1ControlType == AnalogControlType.Heating)
                {
                    return MinHeatPosition;
                }
                else
                {
                    if (SupplyTemp > HeatCoolSetpoint)
                    {
                        return MinHeatPosition;
                    }
                    else
                    {
                        return MinCoolPosition;
                    }
                }
            }
        }

        public double MinCoolPosition
        {
            get
            {
                return ((DataPoint)dataTable[minCoolPosKey]).Data;
            }
        }

        public double MaxCoolPosition
        {
            get
            {
                return ((DataPoint)dataTable[maxCoolPosKey]).Data;
            }
        }

        public double MaxHeatPosition
        {
            get
            {
                return ((DataPoint)dataTable[maxHeatPosKey]).Data;
            }
        }

        public double MinHeatPosition
        {
            get
            {
                return ((DataPoint)dataTable[minHeatPosKey]).Data;
            }
        }

        public double MaxHeatAO1
        {
            get
            {
                return maxHeatAo1;
            }
            set
            {
                maxHeatAo1 = value;
            }
        }

        public double MinHeatAO1
        {
            get
            {
                return minHeatAo1;
            }
            set
            {
                minHeatAo1 = value;
            }
        }
		#endregion

        /// <summary>
        /// Builds an AO1 override in mA. The value is clamped to 0 to 20, then raised to 4 when the
        /// span is not 0 to 20. For example, 2 on a 4 to 20 span becomes 4, and 25 becomes 20.
        /// </summary>
        public string getAO1OverrideMessage(double analogValue)
        {
            if (analogValue > 20)
            {
                analogValue = 20;
            }

            if (analogValue < 0)
            {
                analogValue = 0;
            }

            double minSpan = 0;
            if (AO1Span != AnalogOutputSpan._0_20)
            {
                minSpan = 4;
            }

            if (analogValue < minSpan)
            {
                analogValue = minSpan;
            }

            // Format.obdavioScale receives the clamped value, the span bounds minSpan to 20, and
            // the range 0 to 1023. The result follows parameter G0004.
            return ">" + FakeAddress() + "G0004" +
                Format.obdavioScale(analogValue.ToString(), minSpan, 20, 0, 1023, 0, false) +
                "??" + "\r";
        }

        /// <summary>
        /// Uses J0002 for the maximum and J0001 for the minimum, followed by 8001 when
        /// OverrideValue is true and 8000 when it is false. A maximum set to true gives "&gt;" +
        /// FakeAddress() + "J00028001??\r".
        /// </summary>
        public string getMinMaxCFMOverrideMessage(bool IsMaxCFM, bool OverrideValue)
        {

            return ">" + FakeAddress() + (IsMaxCFM ? "J0002" : "J0001") + (OverrideValue ? "8001" : "8000") + "??" + "\r";


        }
        public override string ToString()
        {
            return "SZ1025B";
        }
    }
}
