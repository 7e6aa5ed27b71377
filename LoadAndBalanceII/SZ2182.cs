/*
 * Models one controller type for the load-and-balance tool. It builds the programming screen and
 * the monitor screen from descriptor objects, reads live values out of the shared dataTable by
 * hashed keys, and builds override command strings. The constructor sets the key fields before any
 * property reads the table, and initMonitorList must run before either setpoint path writes to
 * spLabel. Typed properties cast raw table values to enums, and the mA/percent helpers combine the
 * action, control type and span settings.
 */
using System;

namespace LoadAndBalanceII
{
    class SZ2182 : Controller
    {
        /// <summary>
        /// Keys into dataTable, each the string hash of a command prefix plus a position, set once
        /// in initKeys.
        /// </summary>
        int ai4Key;
        int ao4Key;
        int ao4TypeKey;
        int ai4TypeKey;
        int ao4ActionKey;
        int ao4SpanKey;
        int ai4LowSpanKey;
        int ai4HighSpanKey;
        int ai4NumDecKey;
        int fanStsKey;
        /// <summary>
        /// Monitor-screen label for the AI4 setpoint. It is created in initMonitorList and written
        /// by setpointPDC_DataChanged when not overridden and by AI4Setpoint when overridden.
        /// </summary>
        private System.Windows.Forms.Label spLabel;

        public SZ2182()        
        {

            Type = ControllerType.SZ2182;

            // Keys are computed in the constructor so every property getter below can index
            // dataTable straight away.
            initKeys();

        }

        private void initKeys()
        {

            // For example "{L" + 6 concatenates to "{L6". The pairs match those used by the
            // display items, such as "{L" 6 for the AI4 monitor point and "L" 12 for Fan Status.
            // String hash codes are only stable within one process run, so these keys only hold
            // for lookups in the same run.
            ai4Key = ("{L" + 6).GetHashCode();
            ao4Key = ("{L" + 9).GetHashCode();
            ao4TypeKey = ("{Y" + 2).GetHashCode();
            ai4TypeKey = ("S" + 10).GetHashCode();
            ao4ActionKey = ("{Y" + 5).GetHashCode();
            ao4SpanKey = ("{Y" + 3).GetHashCode();
            ai4LowSpanKey = ("{T" + 7).GetHashCode();
            ai4HighSpanKey = ("{T" + 8).GetHashCode();
            ai4NumDecKey = ("{Q" + 15).GetHashCode();
            fanStsKey = ("L" + 12).GetHashCode();
        }

        protected override void initDisplayList()
        {
            this.SuspendLayout();

            // The base list is initialised first so this controller's section is added after
            // whatever the base class sets up.
            base.initDisplayList();

            ProgramDisplaySection section1 = new ProgramDisplaySection(
                "PROG",
                "FULL",
                "SZ2182 Programming",
                3);


            this.addProgramDisplaySection(section1);

            //System and Setpoint programming
            //---------------------------------------
            addProgramDisplay(new TextPDC(3, true, "System and Setpoints"));

            // The three checkboxes in this screen write "{O" 5, "S" 10 and "{Q" 5. The HidePDC
            // entries further down reference those same pairs, which ties the items before them to
            // these checkbox settings.
            addProgramDisplay(new CheckPDC(3, "{O", 5,
                "Enable Hot Deck/Cold Deck Control", false, true));

            addProgramDisplay(new CheckPDC(3, "S", 10,
                "Enable AI4 Remote Occupied Setpoint", false, true));

            // Items are listed in a fixed order: an item, then its RangePDC, then one or more
            // HidePDC entries. Reordering these calls changes which item each range and hide entry
            // applies to.
            addProgramDisplay(new HidePDC("{O", 5, 1, 1, false));

            addProgramDisplay(new TempPDC(3, "{R", 8, "Remote Occupied Setpoint Deadband", true));

            addProgramDisplay(new RangePDC(0, 255, 0, 1000, 1));

            addProgramDisplay(new HidePDC("S", 10, 0, 0, false));

            addProgramDisplay(new HidePDC("{O", 5, 1, 1, false));

            addProgramDisplay(new TempPDC(1, "{R", 10, "Remote Setpoint Low Limit", false));

            addProgramDisplay(new RangePDC(0, 255, 200, 1200, 1));
            
            addProgramDisplay(new HidePDC("S", 10, 0, 0, false));

            addProgramDisplay(new HidePDC("{O", 5, 1, 1, false));

            addProgramDisplay(new TempPDC(2, "{R", 11, "Remote Setpoint High Limit", false));

            addProgramDisplay(new RangePDC(0, 255, 200, 1200, 1));
          
            addProgramDisplay(new HidePDC("S", 10, 0, 0, false));

            addProgramDisplay(new HidePDC("{O", 5, 1, 1, false));


            //Analog Input programming
            //----------------------------------
            addProgramDisplay(new TextPDC(3, true, "Analog Inputs"));

            addProgramDisplay(new PointNamePDC(3, false, "AI4"));

            addProgramDisplay(new EditPDC(1, "{T", 7, "AI4 Low Span", "", true));

            addProgramDisplay(new RangePDC(-200, 800, -200, 800, 0));

            addProgramDisplay(new EditPDC(1, "{T", 8, "AI4 High Span", "", true));

            addProgramDisplay(new RangePDC(-200, 800, -200, 800, 0));

            addProgramDisplay(new SelectPDC(1, "{Q", 15, "AI4 Display",
                "0|No Decimals|1|One Decimal|2|Two Decimals|3|Three Decimals", true));

            addProgramDisplay(new CheckPDC(3, "{Q", 5,
                "Enable AI4 as Pressure Input", false, true));

            // Kept in a local variable rather than passed inline so the DataChanged handler can be
            // attached before the item is added.
            EditPDC setpointPDC = new EditPDC(1, "{T", 9, "AI4 Pressure Setpoint", "");

            setpointPDC.DataChanged += new DataChangeEvent(setpointPDC_DataChanged);

            addProgramDisplay(setpointPDC);

            // The range for the pressure setpoint comes from "{T" 7, "{T" 8 and "{Q" 15, the same
            // pairs as AI4 Low Span, AI4 High Span and AI4 Display above. The setpoint therefore
            // follows whatever span and decimals are programmed.
            addProgramDisplay(new VarRangePDC(0, 255,
                "{T", 7, "{T", 8, "{Q", 15, false));

            addProgramDisplay(new HidePDC("{Q", 5, 0, 0, false));


            addProgramDisplay(new EditPDC(1, "{T", 10, "Occ Deadband", "%"));

            addProgramDisplay(new RangePDC(0, 255, 0, 1000, 1));

            addProgramDisplay(new HidePDC("{Q", 5, 0, 0, false));



            addProgramDisplay(new EditPDC(1, "{T", 11, "Unocc Deadband", "%"));

            addProgramDisplay(new RangePDC(0, 255, 0, 1000, 1));

            addProgramDisplay(new HidePDC("{Q", 5, 0, 0, false));



            //Analog Output programming
            //---------------------------------
            addProgramDisplay(new TextPDC(3, true, "Analog Outputs"));

            addProgramDisplay(new PointNamePDC(3, false, "AO4"));

            addProgramDisplay(new SelectPDC(1, "{Y", 5, "Control Action",
                "0|Direct|1|Reverse"));

            addProgramDisplay(new SelectPDC(1, "{Y", 3, "Output Range",
                "0|0 to 20 mA|1|4 to 20 mA"));

            addProgramDisplay(new SelectPDC(1, "{Y", 4, "Unoccupied Action",
                "0|0 or 4 mA|1|20 mA|2|Modulating"));

            addProgramDisplay(new SelectPDC(3, "{Y", 2, "Control Mode",
                "0|Cool|1|Heat"));

            addProgramDisplay(new EditPDC(1, "{Y", 8, "Proportional Band", "%"));

            addProgramDisplay(new RangePDC(0, 255, 0, 1000, 1));

            addProgramDisplay(new EditPDC(1, "{Q", 13, "Integral Factor", ""));

            addProgramDisplay(new RangePDC(0, 255, 0, 255, 0));

            addProgramDisplay(new EditPDC(1, "{Q", 14, "Derivative Factor", ""));

            addProgramDisplay(new RangePDC(0, 255, 0, 255, 0));

            addProgramDisplay(new CheckPDC(3, "{Y", 1, 
                "Enable AO4 For Dehumidification Reheat", false, true));
                      
            //PID Options
            addProgramDisplay(new TextPDC(3, false, "PID OPTIONS"));

            addProgramDisplay(new EditPDC(1, "{O", 12, "Step Constant", "", false));

            addProgramDisplay(new RangePDC(0, 255, 0, 255, 0));

            addProgramDisplay(new EditPDC(1, "{O", 13, "Delay", "", false));

            addProgramDisplay(new RangePDC(0, 255, 0, 255, 0));

            addProgramDisplay(new EditPDC(1, "{O", 14, "Error Deadband", "", false));

            addProgramDisplay(new RangePDC(0, 255, 0, 255, 0));

            //----------------------------------
            //End Programming
            //----------------------------------
            section1.ResumeLayout();
            // The section's layout is resumed before the control's own, mirroring the
            // SuspendLayout at the start.
            this.ResumeLayout();


        }

        void setpointPDC_DataChanged(object sender, EventArgs e)
        {

            // When overridden, the label is owned by AI4Setpoint instead, so programming changes
            // do not overwrite the override value.
            if (!IsOverridden)
            {
                spLabel.Text = ((PDC)sender).getData().ToString() + " \"wcd";
            }

        }

        protected override void initMonitorList()
        {
            this.SuspendLayout();

            base.initMonitorList();

            // Takes its range, action and mode from "{Y" 3, "{Y" 5 and "{Y" 2, the same pairs as
            // the Output Range, Control Action and Control Mode selections.
            addMonitorPoint(new AnalogPercentPoint("{L", 9, "AO1", "%", "{Y", 3, "{Y", 5, "{Y", 2, true, 0, 255));

            // The default point shows "{L" 6 in "wcd, scaled by the AI4 span and decimal settings.
            MultiPoint multiPoint1 = new MultiPoint(

                        new VariableRangePoint("{L", 6, "AI4", "\"wcd",
                        "{T", 7, "{T", 8, "{Q", 15));

            // When the HidePDC condition on "S" 10 holds, the alternate °F point on "{L" 6 is
            // shown instead of the pressure point.
            multiPoint1.addPoint(new HidePDC("S", 10, 0, 0, false), new AnalogPoint(
                        "{L", 6, "AI4", "°F", 200, 1200, 1));

            addMonitorPoint(multiPoint1);

            addMonitorPoint(new DigitalPoint("L", 12, "Fan Status"));

            System.Windows.Forms.Label textLabel = new System.Windows.Forms.Label();

            spLabel = new System.Windows.Forms.Label();

            textLabel.Text = "Setpoint";

            // spLabel is assigned here, so the setpoint handlers only work after this method has
            // run.
            addMonitorPoint(textLabel, spLabel);

            this.ResumeLayout();
        }

        /// <summary>
        /// Reads the "S" 10 value, the pair set by the Enable AI4 Remote Occupied Setpoint
        /// checkbox.
        /// </summary>
        public int AI4Type
        { get { return (int)((DataPoint)dataTable[ai4TypeKey]).Data; } }

        /// <summary>
        /// A raw 0 becomes Cooling and a raw 1 becomes Heating. Any other raw value is cast to the
        /// enum unchanged.
        /// </summary>
        public AnalogControlType AO4ControlType
        {
            get
            {
                int type = (int)((DataPoint)dataTable[ao4TypeKey]).Data;

                //Map obdavio values to AnalogControlType values
                if (type == 0) type = (int)AnalogControlType.Cooling;
                else if (type == 1) type = (int)AnalogControlType.Heating;

                return (AnalogControlType)type;
            }
        }

        public double AI4Setpoint
        {
            set
            {
                // Writes only while overridden, the opposite condition from
                // setpointPDC_DataChanged, so the two never both write the label.
                if (IsOverridden)
                {
                    spLabel.Text = value.ToString() + " \"wcd";
                }
            }
        }

        /// <summary>
        /// Returns the width of the output range in mA: 20 for 0 to 20 mA, and 16 for any other
        /// span, which covers 4 to 20 mA.
        /// </summary>
        public double getAO4Span()
        {
            if (AO4Span == AnalogOutputSpan._0_20) return 20.0;
            else return 16.0;
        }

        public AnalogOutputSpan AO4Span
        {
            get { return (AnalogOutputSpan)(int)((DataPoint)dataTable[ao4SpanKey]).Data; }
        }

        public AnalogOutputAction AO4Action
        {
            get { return (AnalogOutputAction)(int)((DataPoint)dataTable[ao4ActionKey]).Data; }

        }

        public double AI4LowSpan
        {
            get
            {
                return ((DataPoint)dataTable[ai4LowSpanKey]).Data;
            }

        }

        public double AI4HighSpan
        {
            get
            {
                return ((DataPoint)dataTable[ai4HighSpanKey]).Data;
            }

        }

        public int AI4NumDecimals
        {
            get
            {
                return (int)((DataPoint)dataTable[ai4NumDecKey]).Data;
            }
        }

        private double percentToMilliAmp(double percent)
        {
            double ma;


            // Reverse cooling and direct heating count down from 20 mA. For example, at 25% on a 0
            // to 20 span: 20 - 25 * 20 / 100 = 15 mA. On a 4 to 20 span the same 25% gives 20 - 4
            // = 16 mA.
            if ((AO4Action == AnalogOutputAction.Reverse && AO4ControlType == AnalogControlType.Cooling)
                || (AO4Action == AnalogOutputAction.Direct && AO4ControlType == AnalogControlType.Heating))
            {
                //mA <= 20: 20 - value * span / 100

                ma = 20 - (percent * getAO4Span() / 100);

            }
            else
            {
                //mA = value * span / 100

                ma = (percent * getAO4Span() / 100);

                // Shifts the result up by the 4 mA floor. For example, 50% direct cooling on 4 to
                // 20 gives 50 * 16 / 100 = 8, then 8 + 4 = 12 mA.
                if (AO4Span == AnalogOutputSpan._4_20) ma += 4;
                
            }


            return ma;

        }

        private double milliampToPercent(double ma)
        {
            double percent;

            if ((AO4Action == AnalogOutputAction.Reverse && AO4ControlType == AnalogControlType.Cooling)
                || (AO4Action == AnalogOutputAction.Direct && AO4ControlType == AnalogControlType.Heating))
            {
                // Inverse of the counting-down branch in percentToMilliAmp. For example, 15 mA on
                // 0 to 20 gives (20 - 15) / 20 * 100 = 25%.
                percent = (20 - ma) / getAO4Span() * 100;

            }
            else
            {
                // The 4 mA floor is removed before dividing, so 12 mA on 4 to 20 gives 8 / 16 *
                // 100 = 50%.
                if (AO4Span == AnalogOutputSpan._4_20) ma -= 4;
                percent = ma / getAO4Span() * 100;

            }

            return percent;


        }


        public double AI4Value
        {
            get
            {
                return ((DataPoint)dataTable[ai4Key]).Data;
            }
        }

        public double AO4Value
        {
            get { return ((DataPoint)dataTable[ao4Key]).Data; }

            // Writes into the shared DataPoint, so other readers of the "{L" 9 entry see the new
            // value.
            set { ((DataPoint)dataTable[ao4Key]).Data = value; }
        }

        public DigitalStatus FanStatus
        {
            get { return (DigitalStatus)(int)((DataPoint)dataTable[fanStsKey]).Data; }
        }

        /// <summary>
        /// Each override message is "&gt;" plus the controller Address plus a fixed command body,
        /// ending in "??" and a carriage return. The bodies are sent as they stand.
        /// </summary>
        public String getOvrdFanOnMessage()
        {
            return ">" + Address + "G00088040??\r";
        }
        public String getOvrdFanOffMessage()
        {
            return ">" + Address + "G000180FF??\r";
        }

        public String getCancelDoOvrdOnMsg()
        {
            return ">" + Address + "G000880BF??\r";
        }
        public String getCancelDoOVrdOffMsg()
        {
            return ">" + Address + "G000180BF??\r";
        }

        public String getAO4OverrideMessage(double analogValue)
        {
            // The input is clamped to 0 to 20 before scaling, so 25 is sent as 20 and -3 as 0.
            if (analogValue > 20) analogValue = 20;
            if (analogValue < 0) analogValue = 0;

            // obdavioScale maps the 0 to 20 input onto 0 to 255 with no decimals, and the result
            // is embedded in the command.
            return ">" + Address + "G" + "4000" +
                Format.obdavioScale(analogValue.ToString(), 0, 20, 0, 255, 0, false) + "??\r";
        }

        public override String ToString()
        {
            // The controller type name is returned as its display text.
            return "SZ2182";
        }
    }
}
