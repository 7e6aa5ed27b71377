/*
 * A read-only, scrolling text window that collects communication messages one per line, with
 * buttons to empty it or close it. The Close button and the form's FormClosed event both go
 * through CloseMe, which reports the closing to the static IForm.setComMsgClosed and then disposes
 * the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Insight
{
    /// <summary>
    /// Window that shows communication messages.
    /// </summary>
    class ComMsg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// designer constructor
        /// </summary>
        public ComMsg()
        {
            InitializeComponent();
        }
        /// <summary>
        /// real constructor
        /// </summary>
        /// <param name="port_manger">current COMPortManager</param>
        public ComMsg(IForm port_manger)
        {
            // The port_manger argument is not stored or read, so this constructor builds the same
            // window as the designer constructor.
            InitializeComponent();
        }
        /// <summary>
        /// add a message to the message window
        /// </summary>
        /// <param name="str">the string to be added</param>
        public void addMessage(string str)
        {
            // A CR LF pair is added after each message so the multiline box shows one message per
            // line.
            textBox1.AppendText(str+"\r\n");
        }
        /// <summary>
        /// close button handler
        /// </summary>
        /// <param name="sender">caller</param>
        /// <param name="e">event</param>
        void buttonClose_Click(object sender, EventArgs e)
        {
            CloseMe();
        }
        private void buttonClear_Click(object sender, System.EventArgs e)
        {
            // Clearing empties the box only; this class keeps no other copy of earlier messages.
            textBox1.Text = "";
        }
        /// <summary>
        /// called when good to go away
        /// </summary>
        private void CloseMe()
        {
            // The closing is reported first, while the form still exists, and only then is the
            // form disposed.
            IForm.setComMsgClosed();
            this.Dispose();
        }
        /// <summary>
        /// handler of form closed message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ComMsg_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            CloseMe();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // InitializeComponent never assigns components, so it stays null and only the base
                // disposal does work here.
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        
        /// <summary>
        /// interface built
        /// </summary>
        void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.buttonClear = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(415, 149);
            this.textBox1.TabIndex = 0;
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(12, 155);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(83, 31);
            this.buttonClear.TabIndex = 1;
            this.buttonClear.Text = "Clear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(181, 155);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(166, 31);
            this.buttonClose.TabIndex = 2;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // ComMsg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(415, 190);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.textBox1);
            this.Name = "ComMsg";
            this.Text = "Communication Mesage-Insight";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ComMsg_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Button buttonClose;
    }
}
