/*
 * Small control for recalculating a K factor: it shows the controller's CFM, takes a measured CFM
 * typed by the user, and raises ChangeKfactor when Calculate is pressed. getKFactor turns the two
 * into a new factor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LoadAndBalanceII
{
    public partial class KFactorCalc : UserControl
    {
        public event KFactorChange ChangeKfactor;

        double cfmInitial;

	    #region Constructors and Initializer
        public KFactorCalc()
	    {
		    InitializeComponent();
            cfmInitial = 0;
		    this.calculateBtn.Click += new EventHandler(calculateBtn_Click);
		    this.currCFMLabel.TextChanged += new EventHandler(currCFMLabel_TextChanged);
	    }
	    #endregion
	    #region Private Methods
	    void currCFMLabel_TextChanged(object sender, EventArgs e)
	    {
		    // A new CFM value clears the orange error highlight that getKFactor sets.
		    this.currCFMLabel.BackColor = Color.Transparent;
	    }

	    void calculateBtn_Click(object sender, EventArgs e)
	    {
		    if (ChangeKfactor != null)
			    ChangeKfactor(this,e);
	    }
	    #endregion
	    #region Public Methods
	    public void setCurrentCFM(double cfm)
        {
            // The unrounded value is kept for the calculation; only the label shows it rounded.
            cfmInitial = cfm;
            cfm = Math.Round(cfm);
            this.currCFMLabel.Text = cfm.ToString();
        }
        
        public double getKFactor(double kInitial)
        {
            double actualCfm = 1;

            // Text that does not parse gets the same orange label and -1 as a zero entry.
            if (!Double.TryParse(this.measuredCfmBox.Text, out actualCfm) || actualCfm == 0)
            {
                this.currCFMLabel.BackColor = Color.Orange;
                return -1;
            }

            // Example: controller airflow 1000 with a measured 800 and K 1.0 gives (1000 / 800)² ×
            // 1.0 = 1.5625. A measured 0 returns -1.
            return Math.Pow(cfmInitial / actualCfm, 2) * kInitial;
        }
	    #endregion
    }
}
