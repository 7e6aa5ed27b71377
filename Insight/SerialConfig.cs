/*
 * Holds serial-link settings as strings and joins them into one command string.
 */
using System;

namespace Insight
{
    public class SerialConfig
    {
        public string port;
        public string baudRate;
        public string timeOut;
        public string protocal;
        public string device;

        public SerialConfig()
        {
            port = "0";
            baudRate = "2";
            timeOut = "0200";
            protocal = "0";
            device = "COM2";
        }

        public SerialConfig(string Port, string BaudRate, string TimeOut, string Protocal, string Device)
        {
            port = Port;
            baudRate = BaudRate;
            timeOut = TimeOut;
            protocal = Protocal;
            device = Device;
        }

        //Formatted to match the 232 command
        public override string ToString()
        {
            string strTimeOut = "";

            // Left-pads timeOut with zeros to four characters, so "200" becomes "0200"; the padded
            // value is written back to the field, so later calls see it already padded.
            if (timeOut.Trim().Length < 4)
            {
                for (int i = 4 - timeOut.Length, j = 0; j < i; j++)
                {
                    strTimeOut = strTimeOut + "0";
                }

                timeOut = strTimeOut + timeOut;
            }
            // The order is protocol, baud rate, timeout, then device, and port is left out; the
            // defaults give "020200COM2".
            return protocal + baudRate + timeOut + device;
        }
    }
}
