namespace LoadAndBalanceII
{
    partial class KFactorCalc
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.calculateBtn = new System.Windows.Forms.Button();
            this.currCFMLabel = new System.Windows.Forms.Label();
            this.measuredCfmBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Controller Air Supply:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Actual CFM:";
            // 
            // calculateBtn
            // 
            this.calculateBtn.Location = new System.Drawing.Point(57, 80);
            this.calculateBtn.Name = "calculateBtn";
            this.calculateBtn.Size = new System.Drawing.Size(75, 23);
            this.calculateBtn.TabIndex = 2;
            this.calculateBtn.Text = "Calculate";
            this.calculateBtn.UseVisualStyleBackColor = true;
            // 
            // currCFMLabel
            // 
            this.currCFMLabel.AutoSize = true;
            this.currCFMLabel.Location = new System.Drawing.Point(120, 18);
            this.currCFMLabel.Name = "currCFMLabel";
            this.currCFMLabel.Size = new System.Drawing.Size(31, 13);
            this.currCFMLabel.TabIndex = 3;
            this.currCFMLabel.Text = "4005";
            // 
            // measuredCfmBox
            // 
            this.measuredCfmBox.Location = new System.Drawing.Point(85, 44);
            this.measuredCfmBox.Name = "measuredCfmBox";
            this.measuredCfmBox.Size = new System.Drawing.Size(73, 20);
            this.measuredCfmBox.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(157, 18);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "CFM";
            // 
            // KFactorCalc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.measuredCfmBox);
            this.Controls.Add(this.currCFMLabel);
            this.Controls.Add(this.calculateBtn);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "KFactorCalc";
            this.Size = new System.Drawing.Size(194, 118);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button calculateBtn;
        private System.Windows.Forms.Label currCFMLabel;
        private System.Windows.Forms.TextBox measuredCfmBox;
        private System.Windows.Forms.Label label3;
    }
}
