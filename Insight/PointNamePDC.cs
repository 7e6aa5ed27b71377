/*
 * Builds a text label from a (colSpan, boldText, text) description, and takes part in the PDC
 * interface only as a layout cell with optional hide relations. The constructor sets the span, the
 * text and a 10-point font. addInfo sends any "new HidePDC" description to processHidePDC, which
 * appends HidePoint entries that getHideRelations returns. The data, range, message and event
 * members do nothing or return fixed empty results.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace Insight
{
    internal class PointNamePDC : Label, PDC
    {
        //define PDC level
        //data that is currently held
        //data that is being displayed
        private int colSpan; //stores the pdc column span
        /// <summary>
        /// processHidePDC fills this list, and getHideRelations returns it without copying.
        /// </summary>
        ArrayList hidePoints;
        private bool hasHidePDC;

        //parses the description to set up the colSpan of the PointNameDescriptionPDC
        public PointNamePDC(string input)
        {
            //(colSpan, boldText, text)
            //(\"0\" displays(?)
            string[] fields = input.Substring(input.IndexOf("(")).Split(new char[] { ',' }, 3);
            hidePoints = new ArrayList();

            try
            {
                // Example: (2,true,"Fan Speed") splits into "(2", "true" and the quoted rest; the
                // split makes at most three parts, so commas inside the text survive. Substring(1)
                // drops the '(' to give a span of 2, and if that part isn't a number the span
                // falls back to 1.
                colSpan = int.Parse(fields[0].Substring(1));
            }
            catch (Exception e)
            {
                colSpan = 1;
                Console.Write(e);
            }

            // Quoted text is taken from between the first two quotes, so a field of "Fan Speed")
            // with its quotes yields Fan Speed. Unquoted text only loses a trailing ';' and ')'.
            if (fields[2].Contains("\""))
            {
                fields[2] = fields[2].Substring(fields[2].IndexOf('"') + 1);
                //since theres a '"' at end and not at front becomes out of bounds -1 exception (answer manual case)
                Text = fields[2].Substring(0, fields[2].IndexOf('"'));
            }
            else
            {
                Text = fields[2].Trim(';').Trim(')');
            }
            // The font keeps the default family at 10 points. Bold is built on top of that font
            // whenever the second field contains "true".
            Font = new Font(Font.Name, 10);
            if (fields[1].Contains("true"))
            {
                Font = new Font(Font, FontStyle.Bold);
            }

            AutoSize = true;
        }

        /// <summary>
        /// Obtains the PDC Type
        /// </summary>
        /// <returns>The PDC Type</returns>
        public PDCType Type
        {
            // The type is fixed, whatever the description says.
            get { return PDCType.PointNamePDC; }
        }

        public int getSpan()
        {
            return colSpan;
        }

        public void setData(string data)
        {
            ;
        }

        public void setData(int data)
        {
            ;
        }

        public void addInfo(string info)
        {
            // Only hide descriptions are acted on; all other info text is ignored.
            if (info.Contains("new HidePDC"))
            {
                processHidePDC(info);
            }
        }

        public string getData()
        {
            return "";
        }

        public string getReadMsg()
        {
            return "";
        }

        public string getWriteMsg()
        {
            return "";
        }

        public void refresh()
        {
            ;
        }

        public bool hasData()
        {
            return false;
        }

        public bool hasRange()
        {
            return false;
        }

        public bool redraw()
        {
            return false;
        }

        public ArrayList getRangeList()
        {
            return new ArrayList();
        }

        public void setPDCRange(PDCRange RangePDC)
        {
            ;
        }

        /// <summary>
        /// Processes the hide pdc information
        /// </summary>
        /// <param name="info">The information to process</param>
        public void processHidePDC(string info)
        {
            // The cut keeps the '(' itself, and Substring(1) then strips it from the first field
            // before the quotes are trimmed. More than five fields selects the seven-argument
            // HidePoint.
            string[] fields = info.Substring(info.LastIndexOf("(")).Trim().Split(',');
            HidePoint hPoint;
            if (fields.Length > 5)
            {
                hPoint = new HidePoint(fields[0].Substring(1).Trim('"'), fields[1], fields[2], fields[3], fields[4], fields[5], fields[6].Trim(')'));
            }
            else
            {
                hPoint = new HidePoint(fields[0].Substring(1).Trim('"'), fields[1], fields[2], fields[3], fields[4]);
            }
            // The flag is set before the add, so it turns true on the first hide description that
            // reaches this point.
            hasHidePDC = true;
            hidePoints.Add(hPoint);
        }

        public void setEventHandle(PDCEvent e)
        {
            ;
        }

        public ArrayList getHideRelations()
        {
            return hidePoints;
        }

        public bool isVisible()
        {
            // Visibility is stored in the control's Enabled flag rather than its Visible flag, and
            // setVisible writes the same flag.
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
