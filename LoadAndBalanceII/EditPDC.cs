using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace LoadAndBalanceII
{
    class EditPDC : PDC
    {
        /// <summary>
        /// These are the only characters trimData keeps in the entry box.
        /// </summary>
        private static string allowedChars = "-.0123456789";

        private TextBox textInput;
        private Label nameLabel, unitLabel;
        private FlowLayoutPanel container;

        private string posString;

        protected RangePDC currRange, prevRange, defRange;
        private ArrayList rangeList;

        private EventHandler textChangedHandler;

        /// <summary>
        /// Constructor that sets parameter info.
        /// </summary>
        /// <param name="columnCount">The number of columns this PDC needs to occupy.</param>
        /// <param name="parameter">The parameter associated with this PDC.</param>
        /// <param name="position">The position associated with this PDC.</param>
        /// <param name="text">The name of this PDC.</param>
        /// <param name="units">The units of this PDC.</param>
        public EditPDC(int columnCount, String parameter, int position, String text, String units)
        {
            init();
            this.Parameter = parameter;
            this.Position = position;
            // Position picks one bit, written as hex and zero-padded to four digits. For example,
            // position 5 gives 1 << 5 = 32, then "20", then "0020". Positions 0 to 15 fit in four
            // digits; higher positions give longer strings.
            posString = ((1 << position).ToString("X"));
            while (posString.Length < 4)
                posString = "0" + posString;
            this.ColumnSpan = columnCount;

            unitLabel.Text = units;
            nameLabel.Text = text;
        }

        /// <summary>
        /// Constructor that sets parameter info.
        /// </summary>
        /// <param name="columnCount">The number of columns this PDC needs to occupy.</param>
        /// <param name="parameter">The parameter associated with this PDC.</param>
        /// <param name="position">The position associated with this PDC.</param>
        /// <param name="text">The name of this PDC.</param>
        /// <param name="units">The units of this PDC.</param>
        /// <param name="redraw">True if this PDC needs to redraw after all modifiers have been applied</param>
        public EditPDC(int columnCount, String parameter, int position, String text, String units, bool redraw)
        {
            init();
            this.CauseRefresh = redraw;
            this.Parameter = parameter;
            this.Position = position;
            // The same bit encoding as the other constructor, so read and write messages match
            // either way.
            posString = ((1 << position).ToString("X"));
            while (posString.Length < 4)
                posString = "0" + posString;
            this.ColumnSpan = columnCount;

            unitLabel.Text = units;
            nameLabel.Text = text;
        }

        private void init()
        {
            rangeList = new ArrayList();
            currRange = prevRange = null;
            this.HasData = true;
            textInput = new TextBox();
            textInput.Width = 50;
            textInput.Font = new Font(textInput.Font.Name, 10);
            textChangedHandler = new EventHandler(textInput_TextChanged);
            textInput.TextChanged += this.textChangedHandler;
            unitLabel = new Label();
            unitLabel.Font = new Font(unitLabel.Font.Name, 10);
            nameLabel = new Label();
            nameLabel.Font = new Font(nameLabel.Font.Name, 10);
            container = new FlowLayoutPanel();
            container.FlowDirection = FlowDirection.LeftToRight;
            unitLabel.AutoSize = true;
            nameLabel.AutoSize = true;
            container.Controls.Add(nameLabel);
            container.Controls.Add(textInput);
            container.Controls.Add(unitLabel);
            container.AutoSize = true;
            this.Height = textInput.Height;
            this.Controls.Add(container);
            this.AutoSize = true;
            container.AutoSize = true;
            // A width of 0 in MaximumSize means the width is unlimited. Only the height is capped,
            // to one text box plus a small margin.
            container.MaximumSize = new Size(0, textInput.Height + 7);
            this.MaximumSize = new Size(0, container.Height);
        }

        private void textInput_TextChanged(object sender, EventArgs e)
        {
            trimData();
            pdcDataChanged(this, e);
        }

        protected void RemoveChangeHandler()
        {
            textInput.TextChanged -= this.textChangedHandler;
        }

        protected void AddChangeHandler()
        {
            textInput.TextChanged += this.textChangedHandler;
        }

        #region PDC Methods
        /// <summary>
        /// Accessor for the hasRange. Returns true if this PDC has a range
        /// </summary>
        /// <returns>True if theres a range for this PDC, false otherwise</returns>
        public override bool hasRange() { return true; }

        /// <summary>
        /// Method to set the current range of the PDC
        /// </summary>
        /// <param name="range">The new range</param>
        public void setRange(RangePDC range)
        {
            // The replaced range is kept in prevRange.
            prevRange = currRange;
            currRange = range;
        }

        /// <summary>
        /// Accessor for the current range
        /// </summary>
        /// <returns>The current range</returns>
        public RangePDC getCurrRange()
        {
            return currRange;
        }

        /// <summary>
        /// Method to set the range to the default one
        /// </summary>
        public void setDefaultRange()
        {
            setRange(defRange);
        }

        public RangePDC getDefaultRange()
        {
            return defRange;
        }

        /// <summary>
        /// Sets the data of this PDC and performs rounding procedures
        /// </summary>
        /// <param name="data">The data to be sent to this PDC to display.</param>
        public override void setData(double data)
        {
            // Requires currRange to be set, either by a range modifier or by setRange. The value
            // is rounded to that range's decimal count.
            this.textInput.Text = Math.Round(data, currRange.Decimals).ToString();
        }

        /// <summary>
        /// Returns the stored data in this PDC
        /// </summary>
        /// <returns>The data stored in this PDC.</returns>
        public override double getData()
        {
            double data;
            if (Double.TryParse(textInput.Text, out data))
                return data;

            // Empty or unparseable text returns Double.MaxValue rather than throwing, so callers
            // must treat that value as "no number".
            return Double.MaxValue;
        }

        /// <summary>
        /// Adds a modifier to this PDC. This METHOD OVERRIDES the PDC's addModifier method
        /// </summary>
        /// <param name="modPDC">The modifier to be added</param>
        public override void addModifier(PointModifier modPDC)
        {
            ModifierType type = modPDC.Type;
            switch (type)
            {
                case ModifierType.HideRange:
                    // A hide range belongs to the most recently added range. It is dropped when no
                    // range has been added yet, so modifier order matters.
                    if (rangeList.Count > 0)
                        ((RangePDC)rangeList[rangeList.Count - 1]).addHidePoint((HideRangePDC)modPDC);
                    break;
                case ModifierType.Hide:
                    base.addModifier(modPDC);
                    break;
                case ModifierType.Range:
                case ModifierType.VarRange:
                case ModifierType.CFMRange:
                    currRange = (RangePDC)modPDC;
                    // The first range added becomes the default. The loop below may replace it.
                    if (rangeList.Count == 0)
                        defRange = (RangePDC)modPDC;
                    rangeList.Add(modPDC);
                    break;
                case ModifierType.None:

                    break;
            }

            // The last range in the list without hide points becomes the default. The first range
            // stays default only if every range has hide points.
            foreach (RangePDC range in rangeList)
            {
                if (!range.hasHidePoints())
                    defRange = range;
            }
        }

        protected void trimData()
        {
            // Setting textInput.Text below raises TextChanged again. Detaching the handler first
            // stops trimData from re-entering itself and firing pdcDataChanged for its own edit.
            RemoveChangeHandler();
            String newArr = "";
            String str = this.textInput.Text;
            for (int i = 0; i < str.Length; ++i)
            {
                char c = str[i];
                if (EditPDC.allowedChars.Contains(c))
                    newArr += c + "";
            }
            this.textInput.Text = newArr;
            // Replacing the text resets the caret, so it goes back to the end to keep typing
            // natural.
            this.textInput.Select(textInput.Text.Length, 0);
            // Reattach only after the edit, so later user input is filtered again.
            AddChangeHandler();
        }

        public RangePDC[] getRangeList()
        {
            return (RangePDC[])rangeList.ToArray(typeof(RangePDC));
        }

        #endregion

        public override string Text
        {
            get
            {
                return this.textInput.Text;
            }
            set
            {
                // pdcDataChanged is raised only when the value actually differs.
                if (this.textInput.Text != value)
                {
                    this.textInput.Text = value;
                    pdcDataChanged(this, new System.EventArgs());
                }
            }
        }

        /// <summary>
        /// Refreshes the PDC and redraws it with the new HighLight
        /// </summary>
        public override void refresh()
        {
            // Empty text leaves the current highlight as it is. Unparseable text does the same.
            if (textInput.Text.Equals(""))
                return;
            Double data;

            if (Double.TryParse(this.textInput.Text, out data))
            {
                // Bounds are compared in scaled integer units. For example, 1.25 with Decimals 2
                // becomes 125 before checking against ScaleMin and ScaleMax.
                data *= Math.Pow(10, currRange.Decimals);
                if (data < currRange.ScaleMin || data > currRange.ScaleMax)
                {
                    HighLight(true);
                    return;
                }
                HighLight(false);
            }
        }

        public override void processOBDAVIOReadData(string readData)
        {
            int data = Format.obdavioStringToInt(readData);
            // The raw device integer is converted into display units using the current range's
            // limits and decimals. currRange must be non-null here.
            textInput.Text = Format.DecimalScale(data.ToString(), currRange.Min, currRange.Max, currRange.ScaleMin, currRange.ScaleMax, currRange.Decimals, false, currRange.IsDiff);
        }

        public override string getOBDAVIOReadMsg()
        {
            // A read request uses the lower-case parameter name followed by the position bits.
            return Parameter.ToLower() + posString;
        }

        public override string getOBDAVIOWriteMsg()
        {
            // A write uses the parameter name as given, then the position bits, then the text
            // scaled back into device units.
            return Parameter + posString + Format.obdavioScale(textInput.Text, currRange.ScaleMin, currRange.ScaleMax, currRange.Min, currRange.Max, currRange.Decimals, currRange.IsDiff);
        }

        public override string ToString()
        {
            return nameLabel.Text + " " + Parameter + Position.ToString();
        }
    }
}
