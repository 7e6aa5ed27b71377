/*
 * Builds a one-row time entry control (label, text box, units) from a definition string. The last
 * parenthesised argument list of that string gives the column span, parameter, position, label
 * text and optional units. Values come in through setData, which uses ValueFmtr.getTime, and go
 * out through getWriteMsg, which turns hh:mm text into a scaled count offset by 0x8000 and sends
 * it as hex. Each edit clears any error highlight and, once setEventHandle has supplied a
 * callback, reports the control's "param:pos" identity and current value to it. Hide relations
 * passed to addInfo are collected as HidePoint objects that getHideRelations returns.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace Insight
{
    internal class TimePDC : TableLayoutPanel, PDC
    {
        private string pos;
        private int colSpan;
        private TextBox textbox;
        private Label label;
        private Label units;
        private string param;
        private ValueFmtr format;
        private bool hasHidePDC;
        private PDCEvent controlEvent;
        private ArrayList hidePoints;
        private ArrayList rangeList;
        private EventHandler eHandler;
        public TimePDC(string input)
        {
            // The input must contain "(". Everything from the last "(" is split on commas, so
            // (2,"ab","3","Label","hrs"); yields "(2", "\"ab\"", "\"3\"", "\"Label\"" and
            // "\"hrs\");".
            string[] split = input.Substring(input.LastIndexOf("(")).Split(new[] { ',' });
            controlEvent = null;
            format = new ValueFmtr();
            hidePoints = new ArrayList();
            rangeList = new ArrayList();
            textbox = new TextBox();
            label = new Label();
            units = new Label();
            eHandler = new EventHandler(edit_event);
            textbox.TextChanged += eHandler;
            ColumnCount = 3;
            RowCount = 1;
            textbox.Width = 50;
            Controls.Add(label, 0, 0);
            Controls.Add(textbox, 1, 0);
            Controls.Add(units, 2, 0);
            label.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            textbox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            units.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.Padding = Padding.Empty;
            try
            {
                // Drops the leading "(" before parsing; a span that isn't a number falls back to
                // 1.
                colSpan = Int32.Parse(split[0].Substring(1));
            }
            catch (Exception _e)
            {
                colSpan = 1;
                Console.Write(_e);
            }
            try
            {
                // A fifth part carries the units. Text after its last quote is cut off, then the
                // trailing ';' and ')' and the opening quote are trimmed, so "hrs"); ends as hrs.
                if (split.Length == 5)
                {
                    split[4] = split[4].Trim();
                    split[4] = split[4].Substring(0, split[4].LastIndexOf('\"'));
                    split[4] = split[4].Trim(new Char[] { ';' }).Trim(new Char[] { ')' });
                    units.Text = split[4].Trim(new Char[] { ')' }).Trim(new Char[] { '\"' });
                }
                // Without units, the label is the last part, so ';' is trimmed before ')' to strip
                // a trailing "); and then the quotes. Fewer than four parts throws here, and the
                // raw input is shown in a dialog.
                split[3] = split[3].Trim().Trim(new Char[] { ';' }).Trim(new Char[] { ')' });
                label.Text = split[3].Trim(new Char[] { '\"' });

                label.Font = new Font(label.Font.Name, 10);
                units.Font = new Font(units.Font.Name, 10);
                label.AutoSize = true;
                units.AutoSize = true;
                textbox.Height = label.Height;
                this.AutoSize = true;
                this.Height = textbox.Height + 7;
                // Only the surrounding double quotes are removed. Whitespace after a comma stays,
                // and ToString trims it when building the identity.
                param = split[1].Trim(new Char[] { '\"' });
                pos = split[2].Trim(new Char[] { '\"' });

            }
            catch (Exception)
            {
                MessageBox.Show(input);
            }
        }
        public PDCType Type
        {
            get { return PDCType.TimePDC; }
        }
        public int getSpan()
        {
            return colSpan;
        }
        public void setData(int intData)
        {
            setData(intData.ToString());
        }
        public void setData(string data)
        {
            try
            {
                textbox.Text = format.getTime(data);
            }
            catch (Exception)
            {
                MessageBox.Show("Error Setting Time");
                textbox.Text = "";
            }
        }
        public void refresh()
        {

        }
        public void addInfo(string info)
        {
            if (info.Contains("new HidePDC"))
            {
                processHidePDC(info);
            }
        }
        public string getData()
        {
            string returnHex = "";
            try
            {
                // This is the same hh:mm arithmetic as TimeField, so "13:30" gives 33578, but here
                // the result is returned as a decimal string; getWriteMsg converts it to hex.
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
                returnHex = ((int)repeats).ToString();
            }
            catch (Exception)
            {
                return "";
            }
            return returnHex;
        }
        public bool hasData()
        {
            return true;
        }
        public bool hasRange()
        {
            return false;
        }
        public ArrayList getRangeList()
        {
            return rangeList;
        }
        public void processHidePDC(string info)
        {
            string[] split = info.Substring(info.LastIndexOf("(")).Trim().Split(new[] { ',' });
            HidePoint temp;
            if (split.Length > 5)
            {
                // More than five parts uses the seven-value HidePoint form, with the closing ')'
                // trimmed from the last value; otherwise the first five parts are used. The first
                // value loses its "(" and quotes.
                temp = new HidePoint(split[0].Substring(1).Trim(new Char[] { '\"' }), split[1], split[2], split[3], split[4], split[5], split[6].Trim(new Char[] { ')' }));
            }
            else
            {
                temp = new HidePoint(split[0].Substring(1).Trim(new Char[] { '\"' }), split[1], split[2], split[3], split[4]);
            }
            hasHidePDC = true;
            hidePoints.Add(temp);
        }
        public ArrayList getHideRelations()
        {
            return hidePoints;
        }
        public bool hasHideRelation()
        {
            return hasHidePDC;
        }
        private void edit_event(object sender, EventArgs e)
        {
            this.BackColor = Color.Transparent;
            if (controlEvent != null)
            {
                // This runs on every text change, so the value passed is "" whenever the text is
                // not yet valid hh:mm. The identity passed is ToString(), that is "param:pos",
                // together with its hash code.
                controlEvent(ToString(), ToString().GetHashCode(), getData(), false);
            }
        }
        public void setEventHandle(PDCEvent parentEvent)
        {
            controlEvent = parentEvent;
        }
        public PDCEvent getControlEvent()
        {
            return controlEvent;
        }
        public string getLabel()
        {
            return label.Text;
        }
        public bool isVisible()
        {
            // Visibility here is the Enabled state, not Control.Visible; setVisible toggles the
            // same flag.
            return Enabled;
        }
        public bool redraw()
        {
            return false;
        }
        public void redraw(bool redrawPage)
        {

        }
        public void setVisible(bool visible)
        {
            Enabled = visible;
        }
        public string getReadMsg()
        {
            return (param.ToLower() + format.getValue(pos)).Trim(new char[] { '"' });
        }
        public string getWriteMsg()
        {
            // Inserts the colon inline, just like TimeField.addColons: four characters are split
            // after two, three after one.
            if (!textbox.Text.Contains(":"))
            {
                if (textbox.Text.Length == 4)
                {
                    textbox.Text = textbox.Text.Substring(0, 2) + ":" + textbox.Text.Substring(2);
                }
                else if (textbox.Text.Length == 3)
                {
                    textbox.Text = textbox.Text.Substring(0, 1) + ":" + textbox.Text.Substring(1);
                }
            }
            if (getData().Equals(""))
            {
                MessageBox.Show("Error in time; time must be in the format hh:mm");
                // The orange highlight stays until the next edit, when edit_event resets it to
                // transparent.
                this.BackColor = Color.Orange;
               
                return "";
            }
            // getData is evaluated again and its decimal value is rendered as uppercase hex, so
            // 33578 becomes 832A.
            return param + format.getValue(pos) + Int32.Parse(getData()).ToString("X");
        }
        public override string ToString()
        {
            return param.Trim() + ":" + pos.Trim();
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
