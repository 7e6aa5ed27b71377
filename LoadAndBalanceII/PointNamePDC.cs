/*
 * Builds a heading cell for a program tab: an auto-sized label inside the PDC panel. HasData stays
 * false, so the section gives it no check box and no read or write message.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LoadAndBalanceII
{
    /// <summary>
    /// A heading on a program tab: text with no data.
    /// </summary>
    class PointNamePDC : PDC
    {
        public PointNamePDC(int columnSpan, bool bold, string text)
        {
            ColumnSpan = columnSpan;
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            // Keeps the label's default font family and sets only the size to 10 points and the
            // style.
            label.Font = new Font(label.Font.Name, 10, bold ? FontStyle.Bold : FontStyle.Regular);
            Controls.Add(label);
            AutoSize = true;
        }

        public override PDCType Type
        {
            get { return PDCType.PointNamePDC; }
        }
    }
}
