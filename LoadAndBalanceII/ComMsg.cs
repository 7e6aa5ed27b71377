/*
 * Message log window: addMessage appends each string as a new line and Clear empties the box.
 * Closing, by button or by the window, tells the owning Zone through setComMsgClosed when one was
 * given, then disposes the form.
 */
using System;
using System.Windows.Forms;

namespace LoadAndBalanceII
{
    partial class ComMsg : Form
    {
        private Zone _port_manager;

        public ComMsg()
        {
            _port_manager = null;
            InitializeComponent();
        }

        public ComMsg(Zone port_manger)
        {
            _port_manager = port_manger;
            InitializeComponent();
        }



        public void addMessage(String str)
        {
            textBox1.AppendText(str + "\r\n");

        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            CloseMe();
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            textBox1.Text = "";
        }

        private void CloseMe()
        {
            // The parameterless constructor leaves the manager null, so closing then only
            // disposes.
            if (_port_manager != null)
            {
                _port_manager.setComMsgClosed();
            }

            this.Dispose();
            
        }

        private void ComMsg_FormClosed(object sender, FormClosedEventArgs e)
        {
            CloseMe();
        }
    }
}
