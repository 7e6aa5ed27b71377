using System;
using System.Collections;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace LoadAndBalanceII
{
    /// <summary>
    /// Owns one open serial port. Its thread (StartPort) sends the queued messages one at a time,
    /// reads each reply up to CR, and raises MessageReadyEvent with one response per message; a
    /// reply that does not come in time is empty, and a port error is reported as a BadComMsg.
    /// </summary>
    class PortManager
    {
        private const int REPLY_TIMEOUT_MS = 500;

        private SerialPort port;
        private Queue requests = new Queue();
        private AutoResetEvent queued = new AutoResetEvent(false);
        private volatile bool running = true;
        private volatile bool paused;

        public event ResponseListReady MessageReadyEvent;

        public PortManager(SerialPort alreadyOpen)
        {
            port = alreadyOpen;
            port.ReadTimeout = REPLY_TIMEOUT_MS;
            RefCount = 1;
        }

        /// <summary>
        /// The zones that use this port; only the last one stops it.
        /// </summary>
        public int RefCount { get; set; }

        public string PortName
        {
            get { return port.PortName; }
        }

        /// <param name="type">A MessageType: 0 read, 1 write.</param>
        public void addMessageToQueue(MessageHandler requester, string[] framedMessages, int type)
        {
            lock (requests)
                requests.Enqueue(new object[] { requester, framedMessages, type });
            queued.Set();
        }

        public void StartPort()
        {
            while (running)
            {
                object[] request = null;
                lock (requests)
                {
                    if (!paused && requests.Count > 0)
                        request = (object[])requests.Dequeue();
                }
                if (request == null)
                {
                    queued.WaitOne(100);
                    continue;
                }
                string[] messages = (string[])request[1];
                string[] responses = new string[messages.Length];
                int type = (int)request[2];
                try
                {
                    for (int i = 0; i < messages.Length; i++)
                    {
                        port.DiscardInBuffer();
                        port.Write(messages[i]);
                        responses[i] = readReply();
                    }
                }
                catch (Exception ex)
                {
                    if (!running)
                        break;
                    responses = new string[] { PortName + ": " + ex.Message };
                    type = (int)MessageType.BadComMsg;
                }
                if (MessageReadyEvent != null)
                    MessageReadyEvent(request[0], responses, type);
            }
        }

        private string readReply()
        {
            StringBuilder reply = new StringBuilder();
            try
            {
                char c;
                do
                {
                    c = (char)port.ReadChar();
                    reply.Append(c);
                } while (c != '\r');
            }
            catch (TimeoutException)
            {
                return "";
            }
            return reply.ToString();
        }

        /// <summary>
        /// Ends the thread and closes the port, so that others can open it.
        /// </summary>
        public void StopPort()
        {
            running = false;
            queued.Set();
            port.Close();
        }

        public void Pause()
        {
            paused = true;
        }

        public void Resume()
        {
            paused = false;
            queued.Set();
        }

        /// <summary>
        /// The zone keeps its managers under their port name's hash.
        /// </summary>
        public override int GetHashCode()
        {
            return PortName.GetHashCode();
        }
    }
}
