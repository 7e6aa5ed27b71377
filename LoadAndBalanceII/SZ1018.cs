using System;

namespace LoadAndBalanceII
{
    /// <summary>
    /// SZ1018 controller: its monitor points, programming displays, and the AO1 values read from
    /// dataTable used to build the output override.
    /// </summary>
    class SZ1018 : Controller
    {
        private int ao1ActionKey;
        private int ao1SpanKey;
        private int ao1TypeKey;
        private int ao1MaxKey;
        private int ao1MinKey;
        private int dschgTempKey;
        private int dschgSpKey;
        private int aquastatTypeKey;
        private int di2ValueKey;

        public SZ1018()
        {
            Type = ControllerType.SZ1018;
            initKeys();
        }

        /// <summary>
        /// The keys must be built the same way dataTable is keyed, as register letter plus number
        /// hashed with string.GetHashCode. For example, "Q0" is the AO1 type register. If the
        /// formats differ, the lookups find nothing.
        /// </summary>
        private void initKeys()
        {
            ao1TypeKey = ("Q" + 0.ToString()).GetHashCode();
            ao1ActionKey = ("Q" + 2.ToString()).GetHashCode();
            ao1SpanKey = ("Y"+2.ToString()).GetHashCode();
            // T10 and T14 are the same registers as the Max Position and Min Position displays
            // further down.
            ao1MaxKey = ("T" + 10.ToString()).GetHashCode();
            ao1MinKey = ("T" + 14.ToString()).GetHashCode();
            dschgTempKey = ("L" + 3.ToString()).GetHashCode();
            // T13 is the Aquastat Setpoint display, and L3 is the Discharge Air Temp monitor
            // point.
            dschgSpKey = ("T" + 13.ToString()).GetHashCode();
            aquastatTypeKey = ("Y" + 14.ToString()).GetHashCode();
            // L15 is the DI2 digital point added in initMonitorList.
            di2ValueKey = ("L" + 15.ToString()).GetHashCode();
        }

        /// <summary>
        /// Initializes the monitor list
        /// </summary>
        protected override void initMonitorList()
        {
            // Layout stays suspended while points are added so the form is not relaid for each
            // one. It must be resumed at the end.
            this.SuspendLayout();
            base.initMonitorList();
            // room temp
            addMonitorPoint(new AnalogTempPoint("L", 0, "Room Temp", 400, 900, 1));
            // AO1 Position
            addMonitorPoint(new AnalogPercentPoint("L", 6, "AO1", "%", "Y", 2, "Q", 2, "Q", 0, 0, 255));
            // DAT
            addMonitorPoint(new AnalogTempPoint("L", 3, "Discharge Air Temp", 0, 1500, 1));
            // DI2
            addMonitorPoint(new DigitalPoint("L", 15, "DI2", "Open", "Closed"));

            this.ResumeLayout();
        }

        /// <summary>
        /// Initializes the display list
        /// </summary>
        protected override void initDisplayList()
        {
            this.SuspendLayout();
            // add the standard stuff (backlight, locked settings)
            base.initDisplayList();
            // create the display section
            ProgramDisplaySection pds = new ProgramDisplaySection("PROG", "FULL", "SZ1018 Programming", 3);
            pds.SuspendLayout();
            this.addProgramDisplaySection(pds);

            // begin setting up the specific displays

            // heading
            addProgramDisplay(new TextPDC(3, true, "System and Setpoints"));
            // setpoints header
            addProgramDisplay(new TextPDC(1, true, "Setpoint"));
            // setpoints subheader 1
            addProgramDisplay(new PointNamePDC(1, false, "Heating Setpoint"));
            addProgramDisplay(new PointNamePDC(1, false, "Cooling Setpoint"));
            addProgramDisplay(new TextPDC(1, false, "Unoccupied"));
            // SP unoccupied heat // TempPDC params (halfrowlength, regchar, register, readable name, negative)
            addProgramDisplay(new TempPDC(1, "R", 10, "", false));
            // Each RangePDC follows the edit display before it. It gives the raw register bounds
            // (0 to 255) and the shown bounds (400 to 900, 1 decimal).
            addProgramDisplay(new RangePDC(0, 255, 400, 900, 1));
            // SP unoccupied cool
            addProgramDisplay(new TempPDC(1, "R", 11, "", false));
            addProgramDisplay(new RangePDC(0, 255, 400, 900, 1));
            // SP Occ A
            addProgramDisplay(new TextPDC(1, false, "Occ Schedule A"));
            // SP A heat
            addProgramDisplay(new TempPDC(1, "R", 9, "", false));
            addProgramDisplay(new RangePDC(0, 255, 400, 900, 1));
            // SP A cool
            addProgramDisplay(new TempPDC(1, "R", 8, "", false));
            addProgramDisplay(new RangePDC(0, 255, 400, 900, 1));
            // SP Occ B
            addProgramDisplay(new TextPDC(1, false, "Occ Schedule B"));
            // SP B heat
            addProgramDisplay(new TempPDC(1, "U", 10, "", false));
            addProgramDisplay(new RangePDC(0, 255, 400, 900, 1));
            // SP B cool
            addProgramDisplay(new TempPDC(1, "U", 11, "", false));
            addProgramDisplay(new RangePDC(0, 255, 400, 900, 1));
            // SP Occ C
            addProgramDisplay(new TextPDC(1, false, "Occ Schedule C"));
            // SP C heat
            addProgramDisplay(new TempPDC(1, "U", 12, "", false));
            addProgramDisplay(new RangePDC(0, 255, 400, 900, 1));
            // SP C cool
            addProgramDisplay(new TempPDC(1, "U", 13, "", false));
            addProgramDisplay(new RangePDC(0, 255, 400, 900, 1));
            // SP Occ D
            addProgramDisplay(new TextPDC(1, false, "Occ Schedule D"));
            // SP D heat
            addProgramDisplay(new TempPDC(1, "U", 14, "", false));
            addProgramDisplay(new RangePDC(0, 255, 400, 900, 1));
            // SP D cool
            addProgramDisplay(new TempPDC(1, "U", 15, "", false));
            addProgramDisplay(new RangePDC(0, 255, 400, 900, 1));
            // System Mode
                                // (halfrowlength, regchar, register, readable name, select options, negative)
            addProgramDisplay(new SelectPDC(3, "O", 0, "System Mode", "0|Off|1|Automatic|2|Heat Only|3|Cool Only", false));

            // analog inputs header
            addProgramDisplay(new TextPDC(3, true, "Analog Inputs"));
            // analog inputs subheader
            addProgramDisplay(new PointNamePDC(1, true, "Discharge Air Temp"));
            addProgramDisplay(new PointNamePDC(2, true, "Outdoor Air Temp"));
            // calibration // DAT
                                // (halfrowlength, regchar, register, readable name, negative)
            addProgramDisplay(new TempPDC(1, "C", 11, "Calibration Offset", true));
            // Signed offsets use the raw range -128 to 127 and show at most plus or minus 75.0.
            addProgramDisplay(new RangePDC(-128, 127, -750, 750, 1));
            // OAT
            addProgramDisplay(new TempPDC(2, "C", 7, "Calibration Offset", true));
            addProgramDisplay(new RangePDC(-128, 127, -1000, 1000, 1));
            // discharge air and outdoor air lockout checkboxes
                                // (halfrowlength, regchar, register, readable name, negative)
            addProgramDisplay(new CheckPDC(1, "O", 2, "Enable Discharge Air Function", false));
            addProgramDisplay(new CheckPDC(2, "O", 3, "Enable Outdoor Air Lockout Function", false));
            // displaying values for heating
            addProgramDisplay(new TempPDC(1, "C", 9, "High Limit", false));
            addProgramDisplay(new RangePDC(0, 255, 0, 1500, 1));
            // Each HidePDC follows the display it controls. Here the high limit depends on
            // register O2, the same flag as the Enable Discharge Air checkbox.
            addProgramDisplay(new HidePDC("O", 2, 0, 0, false));
            // displaying values for cooling
            addProgramDisplay(new TempPDC(2, "C", 15, "Cool Lockout", false));
            addProgramDisplay(new RangePDC(0, 255, -400, 1600, 1));
            addProgramDisplay(new HidePDC("O", 3, 0, 0, false));
            // displaying values for heating
            addProgramDisplay(new TempPDC(1, "C", 8, "Low Limit", false));
            addProgramDisplay(new RangePDC(0, 255, 0, 1500, 1));
            addProgramDisplay(new HidePDC("O", 2, 0, 0, false));
            // displaying values for cooling
            addProgramDisplay(new TempPDC(2, "C", 14, "Heat Lockout", false));
            addProgramDisplay(new RangePDC(0, 255, -400, 1600, 1));
            addProgramDisplay(new HidePDC("O", 3, 0, 0, false));
            // room temp header
            addProgramDisplay(new PointNamePDC(3, true, "Room Temperature"));
            // calibration
            addProgramDisplay(new TempPDC(3, "C", 10, "Calibration Offset", true));
            addProgramDisplay(new RangePDC(-128, 127, -250, 250, 1));

            // analog outputs header
            addProgramDisplay(new TextPDC(3, true, "Analog Outputs"));
            // AO1 subheader
            addProgramDisplay(new PointNamePDC(3, true, "AO1"));
            // AO1 attributes
            addProgramDisplay(new SelectPDC(1, "Q", 0, "Control Type", "0|Heating Device|1|Cooling Device|2|Heat + Cool", true));
            addProgramDisplay(new SelectPDC(1, "Q", 2, "Control Action", "0|Direct|1|Reverse", false));
            addProgramDisplay(new SelectPDC(1, "Y", 2, "Output Range", "0|0-20mA|1|4-20mA", false));
            addProgramDisplay(new SelectPDC(1, "Y",14, "Aquastat", "0|Digital|1|Analog",true));
            // Two HidePDCs in a row apply both the Q0 and the Y14 conditions to the aquastat
            // setpoint.
            addProgramDisplay(new HidePDC("Q", 0, 0, 1, false));
            addProgramDisplay(new TempPDC(2, "T", 13, "Aquastat Setpoint", true));
            addProgramDisplay(new RangePDC(0, 255, 0, 1500, 1));
            addProgramDisplay(new HidePDC("Q", 0, 0, 1, false));
            addProgramDisplay(new HidePDC("Y", 14, 0, 0, false));

            addProgramDisplay(new SelectPDC(1, "Y", 3, "Unoccupied Action", "0|0 or 4mA|1|20mA|2|Modulating", false));
            addProgramDisplay(new TempPDC(1, "Y", 5, "Setpoint Offset", true));
            addProgramDisplay(new RangePDC(0, 255, 0, 500, 1));
            addProgramDisplay(new TempPDC(1, "T", 11, "Proportional Band", true));
            addProgramDisplay(new RangePDC(0, 255, 0, 500, 1));
            addProgramDisplay(new SelectPDC(1, "Y", 4, "Control Based On", "0|Space Temperature|1|Discharge Air Reset", true));
            addProgramDisplay(new TempPDC(1, "Y", 6, "Discharge Air Setpoint", false));
            addProgramDisplay(new RangePDC(0, 255, 0, 1500, 1));
            addProgramDisplay(new HidePDC("Y", 4, 0, 0, false));
            addProgramDisplay(new EditPDC(1, "Y", 7, "Reset Ratio", ""));
            // The reset ratio is shown with 2 decimals, so 0 to 1500 reads as 0.00 to 15.00.
            addProgramDisplay(new RangePDC(0, 255, 0, 1500, 2));
            addProgramDisplay(new HidePDC("Y", 4, 0, 0, false));
            addProgramDisplay(new CheckPDC(3, "Y", 12, "Enable Minimum Position", false, true));
            addProgramDisplay(new EditPDC(1, "T", 10, "Max Position", "%"));
            addProgramDisplay(new RangePDC(0, 255, 0, 1000, 1));
            addProgramDisplay(new EditPDC(2, "T", 14, "Min Position", "%"));
            addProgramDisplay(new RangePDC(0, 255, 0, 1000, 1));
            addProgramDisplay(new HidePDC("Y", 12, 0, 0, false));
            pds.ResumeLayout();
            this.ResumeLayout();
        }
        
        /// <summary>
        /// Gets the AO1 span
        /// </summary>
        /// <returns>double representing the AO1 span</returns>
        public double getAO1Span()
        {
            // The 0-20 mA range spans 20 mA. Any other value, such as 4-20 mA, is treated as a 16
            // mA span.
            if ((int)AO1Span == 0) return 20.0;
            return 16.0; 
        }

        /// <summary>
        /// The AO1 span setting
        /// </summary>
        public AnalogOutputSpan AO1Span
        {
            get
            {
                // The register value is cast straight to the enum, and the lookup throws if the Y2
                // key is absent from dataTable.
                return (AnalogOutputSpan)(((DataPoint)dataTable[ao1SpanKey]).Data);
            }
        }

        /// <summary>
        /// The AO1 action setting
        /// </summary>
        public AnalogOutputAction AO1Action
        {
            get
            { 
                return (AnalogOutputAction)(((DataPoint)dataTable[ao1ActionKey]).Data); 
            }
        }

        /// <summary>
        /// The AO1 action setting taking into account the aquastat settings
        /// </summary>
        public AnalogOutputAction AO1AquastatAction
        {
            get
            {
                // In Heat + Cool mode the effective action depends on the aquastat. When DI2 is
                // closed, or DAT is at or above the discharge setpoint, the action flips from
                // Direct to Reverse or the other way.
                if (AO1ControlType == AnalogControlType.HeatCool)
                {
                    if (AquastatType == 0) // digital
                    {
                        if (DI2Value == 0) return AO1Action;
                        if (AO1Action == AnalogOutputAction.Reverse) return AnalogOutputAction.Direct;
                        return AnalogOutputAction.Reverse;
                    }
                    else // analog
                    {
                        // The flip happens when DAT is equal to the setpoint as well, not only
                        // when it is above.
                        if (DischargeAirTemp < DischargeSetpoint) return AO1Action;
                        if (AO1Action == AnalogOutputAction.Reverse) return AnalogOutputAction.Direct;
                        return AnalogOutputAction.Reverse;
                    }
                }
                return AO1Action;
            }
        }

        /// <summary>
        /// The AO1 control type setting
        /// </summary>
        public AnalogControlType AO1ControlType
        {
            get 
            { 
                return (AnalogControlType)(((DataPoint)dataTable[ao1TypeKey]).Data); 
            }
        }

        /// <summary>
        /// The AO1 control type setting taking into account the aquastat settings
        /// </summary>
        public AnalogControlType AO1AquastControlType
        {
            get
            {
                // In Heat + Cool mode, DI2 open or a cold discharge selects cooling, and anything
                // else selects heating. This matches the conditions that flip the action above.
                if (AO1ControlType == AnalogControlType.HeatCool)
                {
                    if (AquastatType == 0) // digital
                    {
                        if (DI2Value == 0) return AnalogControlType.Cooling;
                        return AnalogControlType.Heating;
                    }
                    else // analog
                    {
                        if (DischargeAirTemp < DischargeSetpoint) return AnalogControlType.Cooling;
                        return AnalogControlType.Heating;
                    }
                }
                return AO1ControlType;
            }
        }

        /// <summary>
        /// Temporarily just shows digital(0)/analog(1)
        /// </summary>
        public int AquastatType    //Y14
        {
            get
            {
                return (int)(((DataPoint)dataTable[aquastatTypeKey]).Data);
            }
        }

        /// <summary>
        /// The current discharge air setpoint.
        /// Unit Availability depends on the value of Y14 - Analog Aquastat
        /// </summary>
        public double DischargeSetpoint
        {
            get
            {
                return (((DataPoint)dataTable[dschgSpKey]).Data);
            }
        }

        /// <summary>
        /// The current discharge air temperature.
        /// Unit Availability depends on the value of Y14 - Analog Aquastat
        /// </summary>
        public double DischargeAirTemp
        {
            get
            {
                return (((DataPoint)dataTable[dschgTempKey]).Data);
            }
        }

        /// <summary>
        /// The value of digital input 2.
        /// Unit Availability depends on the value of Y14 - Analog Aquastat
        /// </summary>
        public int DI2Value
        {
            get
            {
                return (int)(((DataPoint)dataTable[di2ValueKey]).Data);
            }
        }

        /// <summary>
        /// The AO1 maximum position
        /// </summary>
        public double AO1MaxPosition
        {
            get { return (((DataPoint)dataTable[ao1MaxKey]).Data); }
        }

        /// <summary>
        /// The AO1 minimum postion
        /// </summary>
        public double AO1MinPosition
        {
            get { return (((DataPoint)dataTable[ao1MinKey]).Data); }
        }

        /// <summary>
        /// Gets the AO1 override message
        /// </summary>
        /// <param name="analogValue">The value to override it to</param>
        /// <returns>String containing the AO1 override message</returns>
        public string getAO1OverrideMessage(double analogValue) // analog val is current in mA
        {
            // The value is clamped to 0 to 20 mA before scaling, so out-of-range input sends the
            // nearest end of the range instead of failing.
            if (analogValue > 20.0) analogValue = 20.0;
            if (analogValue < 0.0) analogValue = 0.0;
            // Scales 0 to 20 mA onto 0 to 255 with no decimals. For example, 10 mA gives about 127
            // or 128, depending on how obdavioScale rounds.
            return ">" + Address + "G0100" + Format.obdavioScale(analogValue.ToString(), 0, 20, 0, 255, 0, false) + "??\r";
        } 

        /// <summary>
        /// The id of the controller ie "SZ1018"
        /// </summary>
        public override string ToString()
        {
            return "SZ1018";
        }

    } // end class


} // end namespace
