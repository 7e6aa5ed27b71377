using System.Windows.Forms;

namespace Insight
{
    /// <summary>
    /// The Recovery tab of the QD2040 menu. The source says nothing of what it does beyond its
    /// width, so it is an empty page of that width.
    /// </summary>
    class USBDiagnostic : TabPage
    {
        public USBDiagnostic(int width)
        {
            Text = "Recovery";
            Width = width;
        }
    }
}
