using System;

namespace LoadAndBalanceII
{
    /// <summary>
    /// SZ1143B controller: a variable-range AI1, a setpoint that can be overridden, and mA to
    /// percent conversion for AO1.
    /// </summary>
    class SZ1143B : Controller
    {
        private int ai1Key, ao1Key, ao1ActionKey,
                    ao1SpanKey, ao1TypeKey, ao1ValKey,
                    ai1LowSpanKey, ai1HighSpanKey,
                    ai1NumDecKey;
        private Setpoint currSp; // the setpoint that limits and overrides the inputs

        public SZ1143B()
        {
            Type = ControllerType.SZ1143B;
            initKeys();
        }

        /// <summary>
        /// Loads to get the parameters for the input and output registers
        /// </summary>
        private void initKeys()
        {
            ai1Key = ("L" + 0.ToString()).GetHashCode();
            // L6 is used for both ao1Key and ao1ValKey, so the two keys are equal.
            ao1Key = ("L" + 6.ToString()).GetHashCode();

            ao1TypeKey = ("Q" + 0.ToString()).GetHashCode();
            ao1ActionKey = ("Q" + 2.ToString()).GetHashCode();
            ao1SpanKey = ("Y" + 2.ToString()).GetHashCode();
            ao1ValKey = ("L" + 6.ToString()).GetHashCode();

            ai1LowSpanKey = ("C" + 0.ToString()).GetHashCode();
            ai1HighSpanKey = ("C" + 1.ToString()).GetHashCode();

            ai1NumDecKey = ("U" + 5.ToString()).GetHashCode();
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
            ProgramDisplaySection pds = new ProgramDisplaySection("PROG", "FULL", "SZ1143B Programming", 3);
            pds.SuspendLayout();
            this.addProgramDisplaySection(pds);

            // begin setting up the specific displays

            // analog inputs header
            addProgramDisplay(new TextPDC(3, true, "Analog Inputs"));
            // AI1 calibration subheader
            addProgramDisplay(new TextPDC(1, false, "AI1 Low Span"));
            addProgramDisplay(new TextPDC(1, false, "AI1 High Span"));
            addProgramDisplay(new TextPDC(1, false, "AI1 Calibration"));
            // all params, AI1 editpdc (halfrow, regchar, reg, label, unitstext)
            addProgramDisplay(new EditPDC(1, "C", 0, "", "", true));
            addProgramDisplay(new RangePDC(-200, 800, -200, 800, 0)); // pinMin & max, dispMin & Max
            addProgramDisplay(new EditPDC(1, "C", 1, "", "", true));
            addProgramDisplay(new RangePDC(-200, 800, -200, 800, 0));
            addProgramDisplay(new EditPDC(1, "C", 10,"", "",true));
            addProgramDisplay(new RangePDC(-127, 127, -127, 127, 0));
            addProgramDisplay(new SelectPDC(3, "U", 5, "AI1 Decimals", "0|No Decimals|1|One Decimal|2|Two Decimals|3|Three Decimals", true));

            // setpoint heading
            addProgramDisplay(new TextPDC(3, true, "System and Setpoints"));
            // current setpoint subheader
            addProgramDisplay(new PointNamePDC(3, true, "Current Setpoint"));

            // all params for VarRangePDC
            addProgramDisplay(new EditPDC(1, "R", 8, "Local", ""));
            // The editable range follows the AI1 span registers C0 and C1 and the decimals
            // register U5, so it changes when the input calibration changes.
            addProgramDisplay(new VarRangePDC(0, 255, "C", 0, "C", 1, "U", 5, false));
            addProgramDisplay(new EditPDC(1, "G", 10,"Remote", ""));
            addProgramDisplay(new VarRangePDC(0, 255, "C", 0, "C", 1, "U", 5, false));

            // all params SelectPDC
            addProgramDisplay(new SelectPDC(1,"S", 10, "Setpoint Source", "0|Local|1|Remote", false));


            // setup pt subheader
            addProgramDisplay(new TextPDC(3, true, "Setpoint Limits"));
            // high limit
            addProgramDisplay(new EditPDC(1,"T", 15, "High",""));
            addProgramDisplay(new RangePDC(-200, 800, -200, 800, 0));
            // low limit
            addProgramDisplay(new EditPDC(2,"T", 14, "Low",""));
            addProgramDisplay(new RangePDC(-200, 800, -200, 800, 0));
            // occ deadband
            addProgramDisplay(new EditPDC(1, "T", 9, "Occupied Deadband", "%"));
            addProgramDisplay(new RangePDC(0, 255, 0, 1000, 1));
            // B deadband (unoccupied
            addProgramDisplay(new TextPDC(2, false, "Unoccupied Deadband"));
            addProgramDisplay(new EditPDC(1, "T", 10, "", "%"));
            addProgramDisplay(new RangePDC(0, 255, 0, 1000, 1));

            // AO control subheader
            addProgramDisplay(new TextPDC(3, true, "Analog Outputs"));
            // AO1 ctrl type
            addProgramDisplay(new SelectPDC(1, "Q", 0, "Control Type", "0|Cooling Device|1|Heating Device", false));
            // AO1 control action
            addProgramDisplay(new SelectPDC(1, "Q", 2, "Control Action", "0|Direct|1|Reverse", false));
            // AO1 output span
            addProgramDisplay(new SelectPDC(1, "Y", 2, "Output Range", "0|0-20 mA|1|4-20 mA", false)); 
            // AO1 calculation type
            addProgramDisplay(new SelectPDC(1, "N", 0, "Output Type", "0|Midpoint|1|Endpoint", false));
            // AO1 unoccupied action
            addProgramDisplay(new SelectPDC(1, "Y", 3, "Unoccupied Action", "0|0 or 4mA|1|20 mA|2|Modulating", false));
            //AO1 setpoint offset
            addProgramDisplay(new EditPDC(1,"Y", 5, "Setpoint Offset", ""));
            addProgramDisplay(new VarRangePDC(0, 255, "C", 0, "C", 1, "U", 5, true));
            //AO1 proportional band
            addProgramDisplay(new EditPDC(1, "T", 11, "Proportional Band", "%"));
            addProgramDisplay(new RangePDC(0, 255, 0, 1000, 1));
            //AO1 integral factor
            addProgramDisplay(new EditPDC(1, "P", 10, "Integral Factor", ""));
            addProgramDisplay(new RangePDC(0, 255, 0, 255, 0));
            //AO1 derivative factor
            addProgramDisplay(new EditPDC(1, "P", 12, "Derivative Factor", ""));
            addProgramDisplay(new RangePDC(0, 255, 0, 255, 0));
            //AO1 PID error deadband
            addProgramDisplay(new EditPDC(1, "P", 15, "PID Error Deadband", ""));
            addProgramDisplay(new RangePDC(0, 255, 0, 255, 0));
            //AO1 PID delay
            addProgramDisplay(new EditPDC(1, "P", 14, "PID Delay", ""));
            addProgramDisplay(new RangePDC(0, 255, 0, 255, 0));
            //AO1 PID Step Constant
            addProgramDisplay(new EditPDC(1, "P", 13, "PID Step Constant", ""));
            addProgramDisplay(new RangePDC(0, 255, 0, 255, 0));

            pds.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// Initializes the monitor list
        /// </summary>
        protected override void initMonitorList()
        {
            this.SuspendLayout();
            base.initMonitorList(); // load standard stuff
            //AI1 monitor point
            addMonitorPoint(new VariableRangePoint("L", 0, "AI1", "", "C", 0, "C", 1, "U", 5));
            //AO1 monitor point
            addMonitorPoint(new AnalogPercentPoint("L", 6, "AO1", "%", "Y", 2, "Q", 2, "Q", 0, true, 0, 255));
            // absolute setpoint
            VariableRangePoint p = new VariableRangePoint("K", 10, "Setpoint", "\"wcd", "C", 0, "C", 1, "U", 5);
            // The setpoint is wrapped so that the IsOverridden and AI1Setpoint properties can
            // replace the value read from the controller.
            currSp = new Setpoint(p);
            addMonitorPoint(currSp);
            this.ResumeLayout();

        }

        /// <summary>
        /// Whether or not the setpoint override is in place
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

        /// <summary>
        /// The setpoint value
        /// </summary>
        public double AI1Setpoint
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

        /// <summary>
        /// Translates a percent to milliamps
        /// </summary>
        /// <param name="percent">The percent to translate</param>
        /// <returns>The equivalent milliamps</returns>
        private double percentToMilliAmp(double percent)
        {

            double ma;
            // The output is inverted when reverse acts on cooling or direct acts on heating. For
            // example, 25% on the 4-20 span gives 20 - 25*16/100 = 16 mA.
            if ((AO1Action == AnalogOutputAction.Reverse && AO1ControlType == AnalogControlType.Cooling)
                || (AO1Action == AnalogOutputAction.Direct && AO1ControlType == AnalogControlType.Heating))
            {
                // The inverted branch always starts from 20 mA and adds no 4 mA offset, since 20
                // minus the span already lands on 4 mA at 100%.
                ma = 20 - percent * getAO1Span() / 100;
            }
            else
            {
                // For example, 25% on 4-20 gives 25*16/100 + 4 = 8 mA, and on 0-20 it gives 5 mA.
                ma = percent * getAO1Span()/ 100;
                if (AO1Span == AnalogOutputSpan._4_20)
                    ma += 4;
            }
            return ma;
        }

        /// <summary>
        /// Translates from milliamps to percent
        /// </summary>
        /// <param name="ma">The milliamps to translate</param>
        /// <returns>The equivalent percentage</returns>
        private double milliampToPercent(double ma)
        {
            double percent = ma;
            if ((AO1Action == AnalogOutputAction.Reverse && AO1ControlType == AnalogControlType.Cooling)
                || (AO1Action == AnalogOutputAction.Direct && AO1ControlType == AnalogControlType.Heating))
            {
                // This is the inverse of the inverted branch above. For example, 16 mA on 4-20
                // gives (20-16)/16*100 = 25%.
                percent = (20 - percent) / getAO1Span() * 100;
            }
            else
            {
                // The 4 mA offset is removed before dividing by the span, so the conversion
                // reverses percentToMilliAmp.
                if(AO1Span == AnalogOutputSpan._4_20)
                    percent -= 4;
                percent = percent / getAO1Span() * 100;
            }

            return percent;
        }

        /// <summary>
        /// The AO1 value in mA
        /// </summary>
        public double AO1Value
        {
            get
            {
                // The register holds a percent, which is converted to mA using the current span,
                // action and type registers.
                double percent = ((DataPoint)dataTable[ao1ValKey]).Data;
                return percentToMilliAmp(percent);
                
            }
            set
            {
                ((DataPoint)dataTable[ao1ValKey]).Data = milliampToPercent(value);
            }
        }
       
        /// <summary>
        /// Gets the AO1 span
        /// </summary>
        /// <returns>double representing AO1 span</returns>
        public double getAO1Span()
        {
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
                return (AnalogOutputSpan)(((DataPoint)dataTable[ao1SpanKey]).Data);
            }
        }

        /// <summary>
        /// The AO1 action speting
        /// </summary>
        public AnalogOutputAction AO1Action
        {
            get
            { 
                return (AnalogOutputAction)(((DataPoint)dataTable[ao1ActionKey]).Data); 
            }
        }

        /// <summary>
        /// The AO1 control type
        /// </summary>
        public AnalogControlType AO1ControlType
        {
            get
            {
                int c = (int)(((DataPoint)dataTable[ao1TypeKey]).Data);
                // Q0 values 0 and 1 are swapped before the cast, because this model's "0|Cooling
                // Device|1|Heating Device" list orders them the other way from AnalogControlType.
                // Other values pass through unchanged.
                if (c == 0) c = 1;
                else if (c == 1) c = 0;
                return (AnalogControlType)c;
            }
        }

        /// <summary>
        /// Gets the point corresponding to the lower bound of the AI1 input
        /// </summary>
        public double AI1LowSpan
        {
            get
            {
                return ((DataPoint)dataTable[ai1LowSpanKey]).Data;
            }
        }

        /// <summary>
        /// Gets the point corresponding to the high bound of the AI1 input
        /// </summary>
        public double AI1HighSpan
        {
            get
            {
                return ((DataPoint)dataTable[ai1HighSpanKey]).Data;
            }
        }

        /// <summary>
        /// Gets the ai1 number of decimals
        /// </summary>
        public int AI1NumDecimals
        {
            get
            {
                return (int)((DataPoint)dataTable[ai1NumDecKey]).Data;
            }
        }

        ///////////////////////
        // ai1 related functions
        ///////////////////////
        /// <summary>
        /// Gets the value of the ai1 input
        /// </summary>
        public double AI1Value // unscaled, no decimal
        {
            get
            {
                return ((DataPoint)dataTable[ai1Key]).Data;
            }
        }

        /////////////////////////
        /// ao1 related functions
        /////////////////////////
        /// <summary>
        /// Gets the value for the AO1 override message
        /// </summary>
        /// <param name="analogValue">the value to override it to</param>
        /// <returns>string containing the AO1 override message</returns>
        public string getAO1OverrideMessage(double analogValue) // analog val is current level in mA
        {
            // The value is clamped to 0 to 20 mA and then scaled to 0 to 255, the same as on
            // SZ1018.
            if (analogValue > 20.0) analogValue = 20.0;
            if (analogValue < 0.0) analogValue = 0.0;
            return ">" + Address + "G0100" + Format.obdavioScale(analogValue.ToString(), 0, 20, 0, 255, 0, false) + "??\r";
        }

        // id code
        /// <summary>
        /// The ID string for this controller
        /// </summary>
        public override string ToString()
        {
            return "SZ1143B";
        }

    } // end class SZ1143B

} // end namespace
