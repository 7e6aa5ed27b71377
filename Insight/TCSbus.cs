/*
 * Talks to controllers over a serial port by request and response. Each operation builds a
 * TCSbusFrame and hands it to Send. Send holds sendLock while it writes the frame and reads
 * characters up to a carriage return, retries up to numRetries more times, and throws
 * TCSbusException when no valid frame arrives. Legacy reads parse the reply data with TCSbusData.
 * DR2 operations wrap property, reinitialize and atomic file requests, and turn an error code in
 * the reply into a TCSbusException. WriteFile and ReadFile split a file into chunked atomic
 * requests and report a smoothed transfer rate through an optional BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using static BACnet.BACnetEnums;
using System.ComponentModel;
using System.Diagnostics;

namespace Insight
{
    class TCSbus
    {
        public const string DEFAULT_RD_PASSWORD = "REPLACE_WITH_RD_PASSWORD";
        /// <summary>
        /// ReadFile throws for any file whose reported size exceeds this value.
        /// </summary>
        public const uint MAX_FILE_SIZE = 50000000; // max file size is 50 MB

        private const uint TRANSFER_RATE_WINDOW_AVERAGE_DEPTH = 30; // average over n samples to smooth reported file transfer rate
        private const int SEND_RETRY_DELAY_MS = 50; // delay between transmission retries that fail (ms)

        private SerialPort serialPort;
        /// <summary>
        /// numRetries counts attempts after the first one. timeout is the wait, in milliseconds,
        /// for each attempt's reply.
        /// </summary>
        private int numRetries, timeout;
        private bool base64;
        /// <summary>
        /// DR2 frames built by this instance use Base64 payload encoding unless the four-argument
        /// constructor says otherwise.
        /// </summary>
        public TCSbus(SerialPort serialPort, int numRetries, int timeout) : this(serialPort, numRetries, timeout, true)
        {}

        /// <summary>
        /// Send holds this lock for a whole exchange (discard, write, read, retries), so concurrent
        /// calls on one instance take turns on the port.
        /// </summary>
        Object sendLock = new object();

        public TCSbus(SerialPort serialPort, int numRetries, int timeout, bool base64)
        {
            this.serialPort = serialPort;
            this.numRetries = numRetries;
            this.timeout = timeout;
            this.base64 = base64;
        }

        public int NumRetries
        {
            get
            {
                return this.numRetries;
            }
            set
            {
                this.numRetries = value;
            }
        }

        /// <summary>
        /// Retrieves program, model, and revision information from the node at the given address
        /// </summary>
        /// <param name="address">The node address to query</param>
        /// <returns>Program information for the node</returns>
        public ControllerID GetControllerID(int address)
        {
            // Reads positions 0 and 1 with the basic 'a' command. TCSbusData returns them as a
            // five-character and a four-character string.
            return new ControllerID(ReadPositions(address, 'a', ' ', new int[] { 0, 1 }));
        }

        /// <summary>
        /// Returns the values of the monitor point positions in a dictionary keyed by the position index
        /// </summary>
        public Dictionary<int, object> ReadPositions(int address, char command, char extendedChar, int[] positions)
        {
            // frame.Data is the data field of the legacy reply. Positions travel as a 16-bit mask,
            // so each must be 0..15 or building the frame throws.
            TCSbusFrame frame = Send(new TCSbusFrame(address, command, extendedChar, positions));
            TCSbusData dataTable = new TCSbusData(command, extendedChar, positions, frame.Data);

            return dataTable.ParsedData();
        }

        public object ReadProperty(int address, ObdavioBACnetObjectInstance objectInstance, BACnet.BACnetEnums.BACNET_PROPERTY_ID propertyId)
        {
            // Passes uint.MaxValue as the array index.
            return ReadProperty(address, objectInstance, propertyId, uint.MaxValue);
        }
        public object ReadProperty(int address, ObdavioBACnetObjectInstance objectInstance, BACnet.BACnetEnums.BACNET_PROPERTY_ID propertyId, uint arrayIdx)
        {
            ObdavioReadProperty propertyRequest = new ObdavioReadProperty(objectInstance, propertyId, arrayIdx);
            TCSbusFrame responseFrame = Send(new TCSbusFrame(address, Dr2Command.READ_PROPERTY, propertyRequest.requestPayload(), this.base64));

            return propertyRequest.responsePayload(responseFrame.Payload);
        }

        public void WriteProperty(int address, ObdavioBACnetObjectInstance objectInstance, BACnet.BACnetEnums.BACNET_PROPERTY_ID propertyId, BACnet.BACnetEnums.BACNET_APPLICATION_TAG dataType, object value)
        {
            // Uses uint.MaxValue as the array index and priority 0.
            WriteProperty(address, objectInstance, propertyId, dataType, value, uint.MaxValue, 0);
        }
        public void WriteProperty(int address, ObdavioBACnetObjectInstance objectInstance, BACnet.BACnetEnums.BACNET_PROPERTY_ID propertyId, BACnet.BACnetEnums.BACNET_APPLICATION_TAG dataType, object value, uint arrayIdx, int priority)
        {
            ObdavioErrorCode errorCode = ObdavioErrorCode.NO_ERR;

            ObdavioWriteProperty propertyWrite = new ObdavioWriteProperty(objectInstance, propertyId, dataType, value, arrayIdx, priority);
            TCSbusFrame responseFrame = Send(new TCSbusFrame(address, Dr2Command.WRITE_PROPERTY, propertyWrite.requestPayload(), this.base64));

            // A reply that arrives but carries an error code becomes a TCSbusException with that
            // code. Transport failures surface from Send instead.
            errorCode = propertyWrite.responsePayload(responseFrame.Payload);
            if (errorCode != ObdavioErrorCode.NO_ERR)
            {
                throw new TCSbusException("Write property error: " + errorCode.ToString(), errorCode);
            }
        }

        public void CommandObject(int address, ObdavioBACnetObjectInstance objectInstance, BACnet.BACnetEnums.BACNET_APPLICATION_TAG dataType, object value, int priority)
        {
            WriteProperty(address, objectInstance, BACNET_PROPERTY_ID.PROP_PRESENT_VALUE, dataType, value, uint.MaxValue, priority);
        }
        public void RelinquishObject(int address, ObdavioBACnetObjectInstance objectInstance, int priority)
        {
            // Writing a BACnet NULL to the present value at a priority releases the command held
            // at that priority.
            WriteProperty(address, objectInstance, BACNET_PROPERTY_ID.PROP_PRESENT_VALUE, BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_NULL, null, uint.MaxValue, priority);
        }

        public void ReinitializeDevice(int address, BACnet.BACnetEnums.BACNET_REINITIALIZED_STATE_OF_DEVICE state, string password)
        {
            ObdavioErrorCode errorCode = ObdavioErrorCode.NO_ERR;

            ObdavioReinitializeDevice deviceReinitializeRequest = new ObdavioReinitializeDevice(state, password);
            TCSbusFrame responseFrame = Send(new TCSbusFrame(address, Dr2Command.REINITIALIZE_DEVICE, deviceReinitializeRequest.requestPayload(), this.base64));

            errorCode = deviceReinitializeRequest.responsePayload(responseFrame.Payload);
            if (errorCode != ObdavioErrorCode.NO_ERR)
            {
                throw new TCSbusException("Reinitialize device error: " + errorCode.ToString(), errorCode);
            }
        }

        public void AtomicWriteFile(int address, ObdavioBACnetObjectInstance objInst, int fileStartPosition, byte[] data)
        {
            ObdavioErrorCode errorCode = ObdavioErrorCode.NO_ERR;

            ObdavioAtomicWriteFile fileWriteRequest = new ObdavioAtomicWriteFile(objInst, fileStartPosition, data);
            TCSbusFrame responseFrame = Send(new TCSbusFrame(address, Dr2Command.ATOMIC_FILE_WRITE, fileWriteRequest.requestPayload(), this.base64));

            errorCode = fileWriteRequest.responsePayload(responseFrame.Payload);
            if (errorCode != ObdavioErrorCode.NO_ERR)
            {
                throw new TCSbusException("Atomic write file error: " + errorCode.ToString(), errorCode);
            }
        }

        public ObdavioAtomicReadFileResponse AtomicReadFile(int address, ObdavioBACnetObjectInstance objInst, int fileStartPosition, int numBytes)
        {
            ObdavioAtomicReadFileResponse response; 

            ObdavioAtomicReadFile fileRead = new ObdavioAtomicReadFile(objInst, fileStartPosition, numBytes);
            TCSbusFrame responseFrame = Send(new TCSbusFrame(address, Dr2Command.ATOMIC_FILE_READ, fileRead.requestPayload(), this.base64));

            // The response is returned only when its error code is NO_ERR, so callers never see an
            // error response.
            response = fileRead.responsePayload(responseFrame.Payload);
            if (response.errorCode != ObdavioErrorCode.NO_ERR)
            {
                throw new TCSbusException("Atomic read file error: " + response.errorCode.ToString(), response.errorCode);
            }
            return response;
        }

        /// <summary>
        /// Sends data in chunks of at most chunkSize bytes, each written at its file offset. E.g.
        /// 1000 bytes with chunkSize 400 go as 400 at 0, 400 at 400 and 200 at 800. Empty data
        /// sends nothing. Cancellation is checked before each chunk and ends the loop without an
        /// exception, leaving the file partly written.
        /// </summary>
        public void WriteFile(int address, ObdavioBACnetObjectInstance objInst, int chunkSize, byte[] data, BackgroundWorker bw)
        {
            int i;
            int bytesToSend, remainingBytes = data.Length, position = 0;
            Stopwatch stopwatch = new Stopwatch();
            List<int> rateData = new List<int>();

            while (remainingBytes > 0 && (bw == null || !bw.CancellationPending))
            {
                bytesToSend = remainingBytes;
                if (bytesToSend > chunkSize)
                {
                    bytesToSend = chunkSize;
                }

                byte[] chunk = new byte[bytesToSend];
                Array.Copy(data, position, chunk, 0, bytesToSend);

                stopwatch.Reset();
                stopwatch.Start();
                AtomicWriteFile(address, objInst, position, chunk);
                i = (int)(stopwatch.ElapsedMilliseconds);

                remainingBytes -= bytesToSend;
                position += bytesToSend;

                if (bw != null)
                {
                    // The elapsed time i can be 0 ms on a fast chunk; computeAverageTransferRate
                    // counts it as 1 ms.
                    int avgRate = computeAverageTransferRate(rateData, bytesToSend, i);
                    // Progress is the fraction of bytes written so far, e.g. 0.8 after the second
                    // chunk of the example above.
                    bw.ReportProgress(/*status*/        0, 
                                      /*extra user data*/ new FileTransferStatus("Writing file (" + ObdavioStringUtils.printByteLength(avgRate) + "/s)", (double)position/(double)data.Length));
                }
            }
        }

        /// <summary>
        /// Reads the file size first, then fetches chunks the same way WriteFile sends them. A size
        /// of 0 returns an empty array with no chunk requests, and a size above MAX_FILE_SIZE
        /// throws. If cancelled, the returned array still has the full length, and bytes not yet
        /// read stay zero.
        /// </summary>
        public byte[] ReadFile(int address, ObdavioBACnetObjectInstance objInst, int chunkSize, BackgroundWorker bw)
        {
            byte[] data;
            int size, bytesToReceive, position = 0;
            int remainingBytes;
            Stopwatch stopwatch = new Stopwatch();
            List<int> rateData = new List<int>();

            uint len;
            ObdavioAtomicReadFileResponse atomicFileReadResponse;

            // The property value is unboxed as uint, so the reply must carry the size as that type
            // or the cast throws.
            len = (uint)ReadProperty(address, objInst, BACNET_PROPERTY_ID.PROP_FILE_SIZE);
            if (len == 0)
            {
                return new byte[0];
            }
            else if (len > MAX_FILE_SIZE)
            {
                throw new TCSbusException("Atomic read file error: file size of " + len.ToString() + " bytes is too large");
            }
            
            data = new byte[len];
            remainingBytes = (int)len;

            while (remainingBytes > 0 && (bw == null || !bw.CancellationPending))
            {
                bytesToReceive = remainingBytes;
                if (bytesToReceive > chunkSize)
                {
                    bytesToReceive = chunkSize;
                }

                stopwatch.Reset();
                stopwatch.Start();
                atomicFileReadResponse = AtomicReadFile(address, objInst, position, bytesToReceive);
                size = (int)stopwatch.ElapsedMilliseconds;

                Array.Copy(atomicFileReadResponse.data, 0, data, position, atomicFileReadResponse.data.Length);

                remainingBytes -= bytesToReceive;
                position += bytesToReceive;

                if (bw != null)
                {
                    int avgRate = computeAverageTransferRate(rateData, bytesToReceive, size);
                    bw.ReportProgress(/*status*/        0, 
                                      /*extra user data*/ new FileTransferStatus("Reading file (" + ObdavioStringUtils.printByteLength(avgRate) + "/s)", (double)position/(double)len));
                }
            }

            return data;
        }

        /// <summary>
        /// Sends a frame to the serial port and waits for a response
        /// </summary>
        /// <returns>The response frame, as an @TCSbusFrame</returns>
        public TCSbusFrame Send(TCSbusFrame txFrame)
        {
            TCSbusFrame rxFrame = null;

            // Response buffer (length is arbitrary, just needs to be enough for the max length human-readable response + a bit)
            char[] receive = new char[2000];
            int rxIdx = 0;
            // One first attempt plus numRetries retries: numRetries 2 allows at most three writes
            // of the frame.
            int remainingTries = this.numRetries + 1;
            int tout = timeout;
            Stopwatch stopwatch = new Stopwatch();

            // Throw away all bytes that are currently waiting in the queue (they can't be for this transmission!)
            lock (sendLock)
            {
                

                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();

                while (remainingTries-- > 0)
                {
                    // Send the command
                    serialPort.Write(txFrame.GetRequestFrame());

                    rxIdx = 0;

                    // Record the current time
                    stopwatch.Reset();
                    stopwatch.Start();

                    // Wait for char-by-char responses from the serial port until we time out
                    do
                    {
                        long elapsedTime = stopwatch.ElapsedMilliseconds;

                        // If we've already timed out, don't bother with further processing
                        if (elapsedTime >= timeout) break;

                        try
                        {
                            // Dynamically change the timeout for the port as we proceed through the callback period
                            serialPort.ReadTimeout = tout - (int)elapsedTime;

                            // With timeout 500 and 120 ms already spent, the line above lets
                            // ReadChar wait at most 380 ms. This keeps one attempt from running
                            // far past timeout in total.
                            receive[rxIdx++] = (char)serialPort.ReadChar();
                        }
                        catch (TimeoutException)
                        {
                            // Ignore timeouts, just keep reading in the loop condition
                        }
                        catch (Exception e)
                        {
                            throw e;
                        }

                    } while (receive[rxIdx - 1] != '\r' && rxIdx < receive.Length);

                    // A reply that fails to parse or check out is treated like no reply, and the
                    // loop makes another attempt after the delay.
                    if (rxIdx > 0)
                    {
                        // Trim the response buffer to the number of characters we got from the serial port
                        char[] trimmed = new char[rxIdx];
                        Array.Copy(receive, trimmed, rxIdx);

                        // Convert the trimmmed buffer to a TCSbusFrame
                        rxFrame = new TCSbusFrame(trimmed);

                        if (rxFrame.IsValid) break; // We got a valid response, don't bother retrying
                    }

                    // Try again after a delay
                    Thread.Sleep(SEND_RETRY_DELAY_MS);
                }
            }

            // Throw an exception if we didn't get a valid response
            if (rxFrame == null || !rxFrame.IsValid)
            {
                // A reply that never validated and a silent controller both end with this same
                // send-timeout error code.
                throw new TCSbusException("No response from controller", ObdavioErrorCode.SRV_BNDLTCS_SEND_TIMEOUT_ERR);
            }

            return rxFrame;
        }

        /// <summary>
        /// Appends this chunk's rate in bytes per second and returns the integer mean of the newest
        /// TRANSFER_RATE_WINDOW_AVERAGE_DEPTH samples. E.g. 400 bytes in 20 ms adds 20000. The list
        /// keeps growing, but only its tail is averaged. num is at least 1 because a sample was
        /// just added.
        /// </summary>
        private int computeAverageTransferRate(List<int> rateData, int bytes, int elapsedDurationMs)
        {
            int sum = 0, num = 0, i;

            // A chunk faster than 1 ms counts as 1 ms.
            rateData.Add(bytes*1000/Math.Max(elapsedDurationMs, 1)); // bytes per sec
            for(i=0; i<TRANSFER_RATE_WINDOW_AVERAGE_DEPTH && i<rateData.Count; i++)
            {
                sum += rateData[rateData.Count-1-i];
                num++;
            }

            return sum / num;
        }
    }
}
