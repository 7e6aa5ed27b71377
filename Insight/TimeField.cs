/*
 * Shows a labelled text box for a time of day and turns its hh:mm text into messages. setData
 * fills the box through ValueFmtr.getTime. getWriteMsg inserts a colon if one is missing, converts
 * the text to hex with getData and prefixes the parameter and formatted position. The param and
 * pos values feed both message builders. Any edit resets the background colour set by setColor.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Insight
{
    class TimeField : TableLayoutPanel, InputField
    {
        private string param;
        private string pos;
        private TextBox textbox;
        private Label label;
        /// <summary>
        /// The label-only form leaves parameter and position empty until setInfo or the setters
        /// fill them.
        /// </summary>
        public TimeField(string Label)
            : this(Label, "", "")
        {

        }
        private ValueFmtr format = new ValueFmtr();
        public TimeField(string Label, string Parameter, string Position)
        {
            textbox = new TextBox();
            label = new Label();
            textbox.TextChanged += new EventHandler(txtBox_TextChanged);
            label.Text = Label;
            param = Parameter;
            pos = Position;
            textbox.Width = 50;
            Controls.Add(label, 0, 0);
            Controls.Add(textbox, 1, 0);
            label.Anchor = AnchorStyles.Left;
            textbox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            label.AutoSize = true;
            textbox.Height = label.Height;
            this.Height = textbox.Height + 4;
            this.Width = label.Width + textbox.Width + 10;
        }
        public void setInfo(string Label, string Parameter, string Position)
        {
            param = Parameter;
            pos = Position;
            label.Text = Label;
        }
        public void setColor(Color color)
        {
            this.BackColor = color;
        }
        public void setParameter(string Parameter)
        {
            param = Parameter;
        }
        public void setPosition(string Position)
        {
            pos = Position;
        }
        public void setData(string data)
        {
            try
            {
                // If getTime fails, the failure is shown in a dialog and the box is left empty
                // rather than the exception propagating.
                textbox.Text = format.getTime(data);
            }
            catch (Exception)
            {
                MessageBox.Show("Error Setting Time");
                textbox.Text = "";
            }
        }
        public string getData()
        {
            string returnHex = "";
            try
            {
                // For "13:30", the minutes 30 become 51 (30/60*100 plus 1, truncated), giving
                // "1351". Then 1351/2400*1440 is 810.6, and adding 0x8000 gives 33578.6, which is
                // cast to 33578 and returned as hex "832A". Zero minutes pad to "01", so "08:00"
                // becomes "0801", then 480, then "81E0".
                double repeats = double.Parse(textbox.Text.Substring(textbox.Text.IndexOf(':') + 1));
                repeats = Math.Truncate(((repeats / 60) * 100) + 1);
                string value = repeats.ToString();
                if (value.Length < 2)
                {
                    value = 0.ToString() + value;
                }
                returnHex = (textbox.Text.Substring(0, textbox.Text.IndexOf(':')) + value);
                repeats = double.Parse(returnHex);
                repeats = (repeats / 2400) * 1440;
                repeats += 0x8000;
                returnHex = ((int)repeats).ToString("X");
            }
            catch (Exception)
            {
                // Text with no colon passes the first parse but throws at Substring(0, -1), so it
                // also ends here with an empty result.
                MessageBox.Show("Error in time; time must be in the format hh:mm");
                return "";
            }
            return returnHex;
        }
        private void txtBox_TextChanged(object sender, EventArgs e)
        {
            this.BackColor = Color.Transparent;
        }
        public string getText()
        {
            return textbox.Text;
        }
        public void setText(string text)
        {
            textbox.Text = text;
        }
        public void addColons()
        {
            // Only colon-free text of four or three characters is changed: "1330" becomes "13:30"
            // and "930" becomes "9:30". Other lengths stay as they are and fail later in getData.
            if (textbox.Text.Contains(":"))
            {
                return;
            }
            else if (textbox.Text.Length == 4)
            {
                textbox.Text = textbox.Text.Substring(0, 2) + ":" + textbox.Text.Substring(2);
            }
            else if (textbox.Text.Length == 3)
            {
                textbox.Text = textbox.Text.Substring(0, 1) + ":" + textbox.Text.Substring(1);
            }
        }
        public string getReadMsg()
        {
            // The result is the lower-cased parameter plus the position as formatted by ValueFmtr,
            // with double quotes trimmed from both ends.
            return (param.ToLower() + format.getValue(pos)).Trim(new char[] { '"' });
        }
        public string getWriteMsg()
        {
            if (!textbox.Text.Contains(":"))
            {
                addColons();
            }
            // An empty string means getData has already shown its error dialog, so no message is
            // built; otherwise getData is evaluated again below.
            if (getData().Equals(""))
            {
                return "";
            }
          
            return param + format.getValue(pos) + getData();
        }
    }
}
