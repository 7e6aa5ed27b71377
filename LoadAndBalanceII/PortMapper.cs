/*
 * Lets the user pair each port name in one list with a port picked from another list, and reports
 * the pairs through the OnPortsMapped event. The two-list constructor builds one row per stored
 * port. Each row is a small panel holding a label reading "port =>" and a drop-down filled with
 * the available ports. On Submit, the map is cleared and rebuilt from each row's label and
 * drop-down text, so it holds only the current picks. The default constructor adds no rows, so
 * Submit then reports an empty map.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace LoadAndBalanceII
{
    public class PortMapper : UserControl
    {
        /// <summary>
        /// Handlers receive this same instance, which is cleared and refilled on the next Submit,
        /// so a handler that keeps it will see its contents change.
        /// </summary>
        private Dictionary<string, string> portMap;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel mainPanel;
        private System.Windows.Forms.Button submitBtn;

        /// <summary>
        /// The event handler for when the submit button is clicked and ports have been mapped
        /// </summary>
        public event PortsMapped OnPortsMapped;

        /// <summary>
        /// The default constructor
        /// </summary>
        public PortMapper()
        {
            InitializeComponent();
            portMap = new Dictionary<string,string>();
        }
        
        /// <summary>
        /// Constructor of port mapper that passes the port lists
        /// </summary>
        /// <param name="storedPorts">All the ports stored in modbus</param>
        /// <param name="availablePorts">All the ports available on the computer</param>
        public PortMapper(string[] storedPorts, string[] availablePorts)
        {
            InitializeComponent();
            // InitPanel adds rows to mainPanel, so it must run after InitializeComponent has
            // created that panel.
            InitPanel(storedPorts, availablePorts);
            portMap = new Dictionary<string, string>();
        }

        /// <summary>
        /// Initializes the mapping panel with the stored and available port lists
        /// </summary>
        /// <param name="storedPorts">All the ports stored in modbus</param>
        /// <param name="availablePorts">All the ports available on the computer</param>
        private void InitPanel(string[] storedPorts, string[] availablePorts)
        {
            // An empty array gives no rows, and Submit then maps nothing.
            foreach (string port in storedPorts)
            {
                FlowLayoutPanel p = new FlowLayoutPanel();
                p.BackColor = System.Drawing.SystemColors.ControlLightLight;
                p.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                p.Size = new System.Drawing.Size(155, 34);
                p.TabIndex = 0;
                
                Label l = new Label();
                l.Text = port + " =>";
                l.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                l.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
                l.AutoSize = true;
                p.Controls.Add(l);

                ComboBox c = new ComboBox();
                c.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
                c.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                c.FormattingEnabled = true;
                // Every row gets its own copy of the full available list, so one available port
                // can be picked for several stored ports.
                c.Items.AddRange(availablePorts);
                c.Size = new System.Drawing.Size(71, 24);
                p.Controls.Add(c);

                this.mainPanel.Controls.Add(p);
            }
        }
        
        /// <summary>
        /// Event fires when the submit button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void submitBtn_Click(object sender, EventArgs e)
        {
            portMap.Clear();
            // The cast holds because InitPanel adds only FlowLayoutPanel rows to mainPanel.
            foreach (FlowLayoutPanel p in this.mainPanel.Controls)
            {
                string l = "", c = "";
                for (int i = 0; i < p.Controls.Count; i++)
                {
                    if (p.Controls[i].GetType() == typeof(ComboBox))
                        c = p.Controls[i].Text;
                    else if (p.Controls[i].GetType() == typeof(Label))
                        l = p.Controls[i].Text;
                }
                // A row whose drop-down text is empty is left out of the map.
                if (!l.Equals("") && !c.Equals(""))
                {
                    // The key is recovered from the label text: "COM3 =>" is cut before '=' to
                    // "COM3 ", then trimmed to "COM3".
                    l = l.Substring(0, l.IndexOf('='));
                    l = l.Trim();
                    // If two rows yield the same key, Add throws ArgumentException.
                    portMap.Add(l, c);
                }
            }

            // With no subscribers the event is null, so this check skips the call.
            if (OnPortsMapped != null)
                OnPortsMapped(portMap);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.submitBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.AutoScroll = true;
            this.mainPanel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.mainPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mainPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.mainPanel.Location = new System.Drawing.Point(3, 3);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(177, 226);
            this.mainPanel.TabIndex = 1;
            // 
            // submitBtn
            // 
            this.submitBtn.Location = new System.Drawing.Point(58, 235);
            this.submitBtn.Name = "submitBtn";
            this.submitBtn.Size = new System.Drawing.Size(75, 23);
            this.submitBtn.TabIndex = 2;
            this.submitBtn.Text = "Submit";
            this.submitBtn.UseVisualStyleBackColor = true;
            this.submitBtn.Click += new System.EventHandler(this.submitBtn_Click);
            // 
            // PortMapper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.submitBtn);
            this.Controls.Add(this.mainPanel);
            this.Name = "PortMapper";
            this.Size = new System.Drawing.Size(183, 265);
            this.ResumeLayout(false);
        }
    }
}
