/*
 * Provides a labelled drop-down entry for one bit position of a parameter, built from a
 * "value|text|value|text" string. Reading selects the option whose value matches the returned
 * number. Writing appends the selected value as hex to the parameter, the position's bit mask and
 * "80". Changes made by the user or by read data are reported through pdcDataChanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LoadAndBalanceII
{
    class SelectPDC: PDC
    {
        private string posString;

        private Label tLabel;
        private ComboBox select;
        private FlowLayoutPanel container;

        public SelectPDC(int columnSpan, string parameter, int position,
            string text, string selections)
        {
            ColumnSpan = columnSpan;
            Parameter = parameter;
            init(position, text, selections);
            CauseRefresh = false;
        }

        public SelectPDC(int columnSpan, string parameter, int position,
            string text, string selections, bool causeRefresh)
        {
            ColumnSpan = columnSpan;
            Parameter = parameter;
            init(position, text, selections);
            CauseRefresh = causeRefresh;
        }

        private void init(int position, string text, string selections)
        {
            Position = position;

            HasData = true;
            // Bit mask of the position as four hex digits: position 2 gives 4 and "0004", and
            // position 10 gives 1024 and "0400".
            posString = (((int)Math.Pow(2, position)).ToString("X"));
            while (posString.Length < 4)
            {
                posString = "0" + posString;
            }

            select = new ComboBox();
            container = new FlowLayoutPanel();
            container.FlowDirection = FlowDirection.LeftToRight;
            tLabel = new Label();
            tLabel.Text = text;
            tLabel.Font = new Font(tLabel.Font.Name, 10);
            tLabel.AutoSize = true;
            string[] tokens = selections.Split('|');
            SelectObject temp;
            // Tokens are taken in pairs, value first and display text second, so the string must
            // hold an even number of tokens.
            for (int i = 0; i < tokens.Length; i += 2)
            {
                temp = new SelectObject(tokens[i + 1], tokens[i]);
                select.Items.Add(temp);
            }

            select.Width = findWidthForDropDown(select);
            // The first item is selected before the change handler is attached, so this initial
            // choice raises no data change.
            if (select.Items.Count > 0)
            {
                select.SelectedItem = select.Items[0];
            }
            select.SelectedIndexChanged +=
                new EventHandler(select_SelectedIndexChanged);

            container.Controls.Add(tLabel);
            container.Controls.Add(select);
            // Leaves 25 pixels of room beyond the label and list widths.
            container.Width = select.Width + tLabel.Width + 25;
            container.Height = select.Height + 7;
            this.Controls.Add(container);
            this.AutoSize = true;
        }

        private void select_SelectedIndexChanged(object sender, EventArgs e)
        {
            pdcDataChanged(this, e);
        }

        /// <summary>
        /// Returns the selected value as a number, or double.MaxValue when it does not parse.
        /// </summary>
        public override double getData()
        {
            double temp;

            if (double.TryParse(
                ((SelectObject)(select.SelectedItem)).getValue(),
                out temp))
            {
                return temp;
            }

            return double.MaxValue;
        }

        /// <summary>
        /// Returns the widest of the list's own drop-down width and each item's measured text.
        /// Bound items read their display member from a DataRowView; other items use ToString,
        /// which for SelectObject is its display text.
        /// </summary>
        private int findWidthForDropDown(ComboBox comboBox)
        {
            bool isDataSource = comboBox.DataSource != null &&
                comboBox.DisplayMember != null && comboBox.DisplayMember != "";
            string displayText;
            int newWidth;

            int maxWidth = comboBox.DropDownWidth;

            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                if (isDataSource)
                {
                    displayText = (string)(((System.Data.DataRowView)
                        (comboBox.Items[i]))[comboBox.DisplayMember]);
                }
                else
                {
                    displayText = comboBox.Items[i].ToString();
                }
                newWidth = TextRenderer.MeasureText(displayText,
                    comboBox.Font).Width;
                if (newWidth > maxWidth)
                {
                    maxWidth = newWidth;
                }
            }

            return maxWidth;
        }

        // Sets the Data to the Value that is found in the string
        // that is passed into the function
        public override void processOBDAVIOReadData(string readData)
        {
            int tempVal = Format.obdavioStringToInt(readData);

            // An option's value is matched as decimal first, and only when that fails is it parsed
            // as hex, so "FF" matches 255. Options that parse neither way are skipped, and the
            // first match is selected and reported.
            foreach (SelectObject obj in select.Items)
            {
                int optVal = obj.Value;
                int parsed;
                if (!Int32.TryParse(obj.getValue(), out parsed) &&
                    !Int32.TryParse(obj.getValue(), System.Globalization.NumberStyles.HexNumber, null, out optVal))
                {
                    continue;
                }
                if (tempVal == optVal)
                {
                    select.SelectedItem = obj;
                    pdcDataChanged(this, new EventArgs());
                    return;
                }
            }
        }

        // This is not implemented because the select list will only
        // have to read the data in response to having writen to it.
        public override void processOBDAVIOWriteData(string writeData)
        {
        }

        public override string getOBDAVIOReadMsg()
        {
            // Builds the read request from the lowercase parameter and the mask, giving "q0004"
            // for Q at position 2.
            return Parameter.ToLower() + posString;
        }

        /// <summary>
        /// Builds the write request from the parameter, the mask, "80", then the value as at least
        /// two hex digits. Q at position 2 with value 1 gives "Q00048001", and value 255 gives
        /// "Q000480FF". A value that is not an integer is appended as it is, with a leading 0 when
        /// it is one character long.
        /// </summary>
        public override string getOBDAVIOWriteMsg()
        {
            SelectObject selObj = (SelectObject)(select.SelectedItem);
            string temp = Parameter + posString + "80";
            try
            {
                // Check if we can get the Value from the select object
                int val = Int32.Parse(selObj.getValue());

                // If Value is large enough to not need a leading zero for hex
                if (val > 15)
                {
                    temp += val.ToString("X");
                }
                else
                {
                    temp += "0" + val.ToString("X");
                }
            }
            catch (Exception)
            {
                if (selObj.getValue().Length > 1)
                {
                    temp += selObj.getValue();
                }
                else
                {
                    temp += "0" + selObj.getValue();
                }
            }
            return temp;
        }

        public override string ToString()
        {
            return this.tLabel.Text + " " + Parameter + Position.ToString();
        }
    }
}
