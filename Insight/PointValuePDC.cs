/*
 * Builds a label from a (colSpan, boldText, text) description in the same way as PointNamePDC, but
 * it doesn't implement PDC or keep hide relations. To find the fields, the constructor looks for
 * the opening parenthesis before the first quote, so parentheses inside the quoted text don't
 * shift them. The remaining methods do nothing or return empty or false values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Insight
{
    internal class PointValuePDC : Label
    {
        //define PDC level
        //data that is currently held
        //data that is being displayed
        private int colSpan; //stores the pdc column span

        //parses the description to set up the colSpan of the PointNameDescriptionPDC


        public PointValuePDC(string input)
        {
            //(colSpan, boldText, text)
            //(Fields[0],Fields[1],Fields[2]) = \"4\" true \"Demand Limit Control State:\" 
            int firstQuote = input.IndexOf("\"");
            // Example: for (4,true,"Demand Limit (kW):"), searching backward from the first quote
            // finds the '(' before the 4, not the one inside the text. If there is no quote at
            // all, the last '(' is used.
            int start = firstQuote < 0 ? input.LastIndexOf("(") : input.LastIndexOf("(", firstQuote);
            string[] fields = input.Substring(start).Split(new char[] { ',' }, 3);

            try
            {
                // The first field still carries the '(', so "(4" gives a span of 4, and a bad
                // number gives 1.
                colSpan = int.Parse(fields[0].Substring(1));
            }
            catch (Exception e)
            {
                colSpan = 1;
                Console.Write(e);
            }

            // A quoted third field is cut to the text between its first two quotes; otherwise only
            // a trailing ';' and ')' are removed.
            if (fields[2].Contains("\""))
            {
                Text = fields[2].Substring(fields[2].IndexOf("\"") + 1);
                Text = Text.Substring(0,Text.IndexOf("\""));
            }
            else
            {
                Text = fields[2].Trim(';').Trim(')');
            }
            // The font is the default family at 10 points, and bold is added when the second field
            // contains "true".
            Font = new Font(Font.Name, 10);
            if (fields[1].Contains("true"))
            {
                Font = new Font(Font, FontStyle.Bold);
            }

            AutoSize = true;
        }

        public int getSpan()
        {
            return colSpan;
        }

        public void refresh()
        {
            return;
        }

        public void setData(string data)
        {
            return;
        }

        public void addInfo(string info)
        {
            return;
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

        public bool hasData()
        {
            return false;
        }

        public void processHidePDC(string info)
        {
        }

        public string getHideRelation()
        {
            return null;
        }

        public bool hasHideRelation()
        {
            return false;
        }
    }
}
