using System;
using System.Windows.Forms;

namespace LoadAndBalanceII
{
    /// <summary>
    /// The Test And Balance window that the main window opens from Modules.
    /// </summary>
    public class MainForm : Form
    {
        public static int FakeContCount;

        public MainForm()
        {
            Text = "Test And Balance";
        }
    }
}
