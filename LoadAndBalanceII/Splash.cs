/*
 * Shows a borderless 344 by 134 window with the logo image, centred on screen and kept out of the
 * taskbar.
 */
using System.Windows.Forms;
using System.Drawing;

namespace LoadAndBalanceII
{
    class Splash : Form
    {
        
        public Splash()
        {
            this.BackgroundImage = Properties.Resources.LoadandBalanceLogo;
            this.Size = new Size(344, 134);
            
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SplashScreen";
        }
    }
}
