/*
 * A thin, sunken horizontal line used as a layout separator, with its column span read from a
 * definition such as "(3)".
 */
using System;
using System.Windows.Forms;

namespace Insight
{
    internal class SeparatorPDC : Label
    {
        private int colSpan;

        public SeparatorPDC(string input)
        {
            colSpan = 0;
            this.AutoSize = false;
            this.Height = 3;
            this.BorderStyle = BorderStyle.Fixed3D;

            try
            {
                // For "new SeparatorPDC(3)" this takes "(3", trims the "(" and parses 3; a failed
                // parse leaves the span at 0 and shows an error box.
                string span = input.Substring(input.LastIndexOf('('), input.IndexOf(')') - input.LastIndexOf('(')).Trim(new Char[] { '(' });

                colSpan = int.Parse(span);
            }
            catch (Exception)
            {
                MessageBox.Show("Error in Separator PDC");
            }
        }

        public void setWidth(int width)
        {
            this.Width = width;
        }

        #region PDC Members

        public int getSpan()
        {
            return colSpan;
        }

        public void setSpan(int span)
        {
            colSpan = span;
        }

        #endregion
    }
}
