/*
 * A static text label placed in the layout grid, built either from a textual definition or
 * directly from a span, a bold flag and the text. It implements the element interface but carries
 * no data. Reads and writes yield empty strings and the data setters do nothing. Only hide
 * relations, added through addInfo, affect it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace Insight
{
    class TextPDC : Label, PDC
    {
        int colSpan;
        ArrayList hidePoints;
        bool hasHidePDC;

        public TextPDC(String input)
        {
            // Fields after the first '(' are split on commas into column span, bold flag and then
            // the text.
            input = input.Substring(input.IndexOf('(') + 1);
            String[] data = input.Split(',');

            this.hidePoints = new ArrayList();
            try
            {
                // A span that is not an integer is reported in a message box and falls back to 1.
                colSpan = int.Parse(data[0].Trim(new char[] { '(' }));
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in TextPDC setting column span " + data[0]);
                colSpan = 1;
            }

            bool bold = false;

            if (data[1].Contains("true"))
            {
                bold = true;
            }

            String display;
            // Quoted text is taken up to its closing quote, or to the end of the field if there is
            // none; a comma inside the text ends the field early. Unquoted text has a trailing ';'
            // and then a trailing ')' removed, so Note); becomes Note.
            if (data[2].Contains("\""))
            {
                display = data[2].Substring(data[2].IndexOf("\"") + 1);
                if (display.IndexOf("\"") >= 0)
                    display = display.Substring(0, display.IndexOf("\""));
            }
            else
            {
                display = data[2].Trim(new char[] { ';' }).Trim(new char[] { ')' });
            }

            this.Name = display;
            this.Text = display;
            this.Font = new System.Drawing.Font(this.Font.Name, 10);

            if (bold)
            {
                this.Font = new System.Drawing.Font(this.Font.Name, 10, System.Drawing.FontStyle.Bold);
            }

            this.AutoSize = true;
            // Width is capped at 600 pixels so long text wraps; a height of 0 means no height
            // limit.
            this.MaximumSize = new Size(600, 0);
        }

        public TextPDC(int colSpan, bool bold, string text)
        {
            this.colSpan = colSpan;
            this.hidePoints = new ArrayList();
            this.Text = text;
            this.Name = text;
            this.Font = new System.Drawing.Font(this.Font.Name, 10);
            if (bold)
            {
                // Bold is derived from the current 10-point font, and unlike the parsing
                // constructor this one sets no width cap.
                this.Font = new System.Drawing.Font(this.Font, FontStyle.Bold);
            }
            this.AutoSize = true;
        }

        public PDCType Type
        {
            get
            {
                return PDCType.TextPDC;
            }
        }

        public int getSpan()
        {
            return colSpan;
        }

        public void setData(String data)
        {
            //do nothing because Text Label has no data to set
        }

        public void setData(int data)
        {
            //do nothing because Text Label has no data to set
        }

        public void addInfo(String info)
        {
            if (info.Contains("new HidePDC"))
            {
                this.processHidePDC(info);
            }
        }

        public string getData()
        {
            return "";
        }

        public String getReadMsg()
        {            
            return "";
        }

        public String getWriteMsg()
        {            
            return "";
        }

        public Boolean hasData()
        {
            return false;
        }

        public Boolean hasRange()
        {
            return false;
        }

        public void processHidePDC(String info)
        {
            // Same parsing as TempPDC.processHidePDC: the '(' is stripped from the first field,
            // and more than five fields selects the seven-field form.
            String[] data = info.Substring(info.LastIndexOf("(")).Trim().Split(',');
            HidePoint tempHide;

            if (data.Length > 5)
            {
                tempHide = new HidePoint(data[0].Substring(1).Trim(new char[] { '"' }), data[1], data[2], data[3], data[4], data[5], data[6].Trim(new char[] { ')' }));
            }
            else
            {
                tempHide = new HidePoint(data[0].Substring(1).Trim(new char[] { '"' }), data[1], data[2], data[3], data[4]);
            }

            this.hasHidePDC = true;
            this.hidePoints.Add(tempHide);
        }

        public void refresh()
        {
            this.Update();
            this.Refresh();
        }

        public Boolean redraw()
        {
            return false;
        }

        public void setEventHandle(PDCEvent e)
        {
            //Nothing to do for Text PDC
        }

        public ArrayList getHideRelations()
        {
            return this.hidePoints;
        }

        public bool isVisible()
        {
            // Visibility maps to Enabled, as in TempPDC.
            return this.Enabled;
        }

        public void setVisible(bool visible)
        {
            this.Enabled = visible;
        }
        public bool hasHideRelation()
        {
            return hasHidePDC;
        }
    }
}
