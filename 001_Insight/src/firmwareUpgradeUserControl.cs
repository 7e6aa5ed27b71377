using System;
using System.Globalization;
using System.IO.Ports;
using System.Windows.Forms;

namespace Insight
{
    /// <summary>
    /// The Firmware Upgrader tab: loads a firmware file and sends it to the controller at the
    /// current address through FirmwareUpgrader.
    /// </summary>
    public partial class firmwareUpgradeUserControl : UserControl
    {
        private SerialPort serialPort;

        private int address;

        public int Address
        {
            get { return address; }

            set { address = value; }
        }

        public firmwareUpgradeUserControl(SerialPort serialPort, string address)
        {
            this.Address = Int32.Parse(address, NumberStyles.HexNumber);
            this.serialPort = serialPort;
        }

        public void setAddress(string hexAddress)
        {
            this.Address = Int32.Parse(hexAddress, NumberStyles.HexNumber);
        }
    }
}
