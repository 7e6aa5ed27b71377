/*
 * Builds one wrapping panel of inputs for a zone-side override and exposes their values through
 * typed getters. Choosing a controller type refills the override list from that type's enum, or
 * for SZ2182 hides the list and shows the flag check boxes, then raises OnControlTypeChanged
 * unless setOvrdControllerType made the change. Start/Stop toggles the active flag, locks the type
 * choice while active and raises OnStatusChanged. Group counts are kept per type and shown for the
 * selected one.
 */
using System;
using System.Windows.Forms;

namespace LoadAndBalanceII
{
    /// <summary>
    /// The override panel for one of a zone's two controller panels (Index 0 or 1): the
    /// controller type to override, its override (Override1018Type, Override1025Type,
    /// Override1143Type, or the Override2182Type mask), the percent and setpoint it drives the
    /// outputs to, and Start / Stop.
    /// </summary>
    class OverrideFunctions : UserControl
    {
        /// <summary>
        /// The order of this array sets the order of the combo box items and the slots of
        /// groupCounts, so a combo SelectedIndex is also an index into both.
        /// </summary>
        private static readonly ControllerType[] types = { ControllerType.SZ1018, ControllerType.SZ1025B, ControllerType.SZ1143B, ControllerType.SZ2182 };

        private ComboBox controllerTypeBox = new ComboBox();
        private ComboBox overrideTypeBox = new ComboBox();
        private CheckBox pressureCheck = new CheckBox();
        private CheckBox fanCheck = new CheckBox();
        private CheckBox percentCheck = new CheckBox();
        private CheckBox fanOnCheck = new CheckBox();
        private CheckBox internalPidCheck = new CheckBox();
        private NumericUpDown percentBox = new NumericUpDown();
        private NumericUpDown setpointBox = new NumericUpDown();
        private Button startStopButton = new Button();
        private Label groupCountLabel = new Label();
        /// <summary>
        /// One count per entry of types; a type reads 0 until setGroupItemsCount sets it.
        /// </summary>
        private int[] groupCounts = new int[types.Length];
        private bool active;
        /// <summary>
        /// Set only while setOvrdControllerType assigns the selection, so the change handler knows
        /// not to raise OnControlTypeChanged.
        /// </summary>
        private bool settingType;

        public event StatusChanged OnStatusChanged;
        public event ControlTypeChanged OnControlTypeChanged;

        public OverrideFunctions()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel();
            // The controls wrap within the zone designer's 553-pixel panel, less its border and this
            // panel's margin; the AutoScroll that the designer sets shows what runs below the tab.
            panel.Width = 548;
            controllerTypeBox.Name = "controllerTypeBox";
            controllerTypeBox.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (ControllerType type in types)
                controllerTypeBox.Items.Add(type);
            overrideTypeBox.Name = "overrideTypeBox";
            overrideTypeBox.DropDownStyle = ComboBoxStyle.DropDownList;
            CheckBox[] checks = { pressureCheck, fanCheck, percentCheck, fanOnCheck, internalPidCheck };
            string[] names = { "pressureCheck", "fanCheck", "percentCheck", "fanOnCheck", "internalPidCheck" };
            string[] texts = { "Pressure PID", "Fan", "AO4 Percent", "Fan On", "Controller PID" };
            for (int i = 0; i < checks.Length; i++)
            {
                checks[i].Name = names[i];
                checks[i].Text = texts[i];
                checks[i].AutoSize = true;
            }
            percentBox.Name = "percentBox";
            // With the default Minimum of 0 and no decimals, the percent is a whole number from 0
            // to 100.
            percentBox.Maximum = 100;
            setpointBox.Name = "setpointBox";
            // The setpoint runs from -10000.00 to 10000.00 in steps of 0.01 shown.
            setpointBox.DecimalPlaces = 2;
            setpointBox.Minimum = -10000;
            setpointBox.Maximum = 10000;
            startStopButton.Name = "startStopButton";
            startStopButton.Text = "Start";
            startStopButton.Click += new EventHandler(startStopButton_Click);
            groupCountLabel.Name = "groupCountLabel";
            groupCountLabel.AutoSize = true;
            panel.Controls.AddRange(new Control[] {
                new Label { Text = "Controller:", AutoSize = true }, controllerTypeBox,
                new Label { Text = "Override:", AutoSize = true }, overrideTypeBox,
                pressureCheck, fanCheck, percentCheck, fanOnCheck, internalPidCheck,
                new Label { Text = "Percent:", AutoSize = true }, percentBox,
                new Label { Text = "Setpoint:", AutoSize = true }, setpointBox,
                startStopButton, groupCountLabel });
            Controls.Add(panel);
            // Sizes the panel to the height its wrapped rows need at the fixed width, so no row is
            // cut off.
            panel.Height = panel.GetPreferredSize(new System.Drawing.Size(panel.Width, 0)).Height;
            // The handler is attached before index 0 is selected, so it runs once here to fill the
            // override list and set visibility; OnControlTypeChanged has no subscribers yet.
            controllerTypeBox.SelectedIndexChanged += new EventHandler(controllerTypeBox_SelectedIndexChanged);
            controllerTypeBox.SelectedIndex = 0;
        }

        /// <summary>
        /// The zone panel this override serves: 0 or 1.
        /// </summary>
        public int Index { get; set; }

        public bool getActiveStatus()
        {
            return active;
        }

        public ControllerType getActiveType()
        {
            return (ControllerType)controllerTypeBox.SelectedItem;
        }

        public bool isOverrideActive(ControllerType type)
        {
            return active && getActiveType() == type;
        }

        /// <summary>
        /// Shows how many of the panel's controllers of a type the override drives.
        /// </summary>
        public void setGroupItemsCount(ControllerType type, int count)
        {
            // The type must be one of types, since Array.IndexOf gives -1 otherwise.
            groupCounts[Array.IndexOf(types, type)] = count;
            showGroupCount();
        }

        /// <summary>
        /// Selects a type without raising OnControlTypeChanged: the zone calls this itself.
        /// </summary>
        public void setOvrdControllerType(ControllerType type)
        {
            // The change handler runs inside the assignment below, while the flag is still true;
            // choosing the type already selected raises no change at all.
            settingType = true;
            controllerTypeBox.SelectedItem = type;
            settingType = false;
        }

        public Override1018Type get1018OverrideType()
        {
            return (Override1018Type)overrideValue(typeof(Override1018Type));
        }

        /// <summary>
        /// The percent box is shared: this value is also returned for SZ1143 and SZ2182.
        /// </summary>
        public double get1018AO1OvrdPercent()
        {
            return (double)percentBox.Value;
        }

        public Override1025Type get1025OverrideType()
        {
            return (Override1025Type)overrideValue(typeof(Override1025Type));
        }

        /// <summary>
        /// True to let the controller's own PID drive to the override, false for the tool's.
        /// </summary>
        public bool getUseSZ1025InternalPID()
        {
            return internalPidCheck.Checked;
        }

        public Override1143Type get1143OverrideType()
        {
            return (Override1143Type)overrideValue(typeof(Override1143Type));
        }

        public double get1143InputSetpoint()
        {
            return (double)setpointBox.Value;
        }

        public double get1143AO1OvrdPercent()
        {
            return (double)percentBox.Value;
        }

        /// <summary>
        /// The Override2182Type flags ticked: 2 pressure PID, 4 fan, 8 AO4 percent.
        /// </summary>
        public int get2182OverrideMask()
        {
            // For example, Pressure PID and AO4 Percent ticked give 2 | 8 = 10; Fan On is not part
            // of the mask and is read through isSZ2182FanOn.
            return (pressureCheck.Checked ? (int)Override2182Type.Pressure : 0)
                | (fanCheck.Checked ? (int)Override2182Type.Fan : 0)
                | (percentCheck.Checked ? (int)Override2182Type.PercentOutput : 0);
        }

        /// <summary>
        /// The setpoint box is shared with get1143InputSetpoint.
        /// </summary>
        public double get2182PressureSp()
        {
            return (double)setpointBox.Value;
        }

        public bool isSZ2182FanOn()
        {
            return fanOnCheck.Checked;
        }

        public double get2182AO4OvrdPercent()
        {
            return (double)percentBox.Value;
        }

        private object overrideValue(Type overrideType)
        {
            // When the list holds another type's enum, or is hidden for SZ2182, the requested
            // enum's zero value comes back; e.g. asking for Override1018Type while SZ1143B is
            // selected returns (Override1018Type)0.
            if (overrideTypeBox.SelectedItem == null || overrideTypeBox.SelectedItem.GetType() != overrideType)
                return Enum.ToObject(overrideType, 0);
            return overrideTypeBox.SelectedItem;
        }

        private void controllerTypeBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControllerType type = getActiveType();
            // Cleared first so the list never mixes values of two override enums.
            overrideTypeBox.Items.Clear();
            // SZ2182 has no override enum and gets null; its overrides come from the check boxes.
            Type overrideType = type == ControllerType.SZ1018 ? typeof(Override1018Type)
                : type == ControllerType.SZ1025B ? typeof(Override1025Type)
                : type == ControllerType.SZ1143B ? typeof(Override1143Type) : null;
            overrideTypeBox.Visible = overrideType != null;
            if (overrideType != null)
            {
                foreach (object choice in Enum.GetValues(overrideType))
                    overrideTypeBox.Items.Add(choice);
                // Selects the enum's first value so overrideValue has a selection of the right
                // type.
                overrideTypeBox.SelectedIndex = 0;
            }
            // The four SZ2182 boxes show only for SZ2182 and the PID box only for SZ1025B; the
            // other boxes stay hidden but keep their ticks.
            pressureCheck.Visible = fanCheck.Visible = percentCheck.Visible = fanOnCheck.Visible = type == ControllerType.SZ2182;
            internalPidCheck.Visible = type == ControllerType.SZ1025B;
            showGroupCount();
            if (!settingType && OnControlTypeChanged != null)
                OnControlTypeChanged(this, e);
        }

        private void startStopButton_Click(object sender, EventArgs e)
        {
            // The type box is locked while active, so isOverrideActive compares against the type
            // the override was started with.
            active = !active;
            startStopButton.Text = active ? "Stop" : "Start";
            controllerTypeBox.Enabled = !active;
            if (OnStatusChanged != null)
                OnStatusChanged(this, e);
        }

        private void showGroupCount()
        {
            // The selected index picks the count of the selected type, e.g. index 3 shows the
            // SZ2182 count.
            groupCountLabel.Text = groupCounts[controllerTypeBox.SelectedIndex] + " controllers";
        }
    }
}
