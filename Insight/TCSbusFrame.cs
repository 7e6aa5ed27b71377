using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;


namespace Insight
{
    /// TCSbus frame class, supports parsing and creation of both legacy and DR2 frames
    class TCSbusFrame
    {
        // DR2 frame payloads are restricted to 480 bytes by default, unless the negotiated APDU size is used
        const int DEFAULT_DR2_MAX_APDU   = 480;
        /// <summary>
        /// Used only as the size limit check for legacy request frames.
        /// </summary>
        const int DEFAULT_LEGACY_MAX_APDU = 64; // not really true - this is arbitrary

        // Command value indicating unused extended character for legacy commands
        public const char INVALID_EXTENDED_CHAR = ' ';

        private bool isDr2;       // True for DR2 frame, false for legacy frame
        public bool IsDr2
        {
            get { return isDr2; }
            set { isDr2 = value; }
        }

        private bool base64;      // True if the payload is represented as Base64
        private bool isRequest;   // True if the frame is a request, false if its a response
        private bool isValid;     // True if this frame has been deemed by the Parse() logic to be valid (which is a function of the format, checksum, and CRC)

        private int address;      // Used by requests sent from the manager (BAS) to a managed device (controller) - the target address
        public int Address
        {
            get { return address; }
            set { address = value; }
        }

        private byte[] payload; // Request payload or response payload (for read/write property, file read/write, etc)
        public byte[] Payload
        {
            get { return payload; }
            set { payload = value; }
        }
        public bool IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }

        private string status;    // For debug - info on whether this frame parses or not, and why not
        public string Status
        {
            get { return status; }
            set { status = value; }
        }
        
        
        private char[] frame;
        private Dr2Command dr2Command;
        private string data;           // For legacy responses only - 32-character hex string

        private char command;          // For legacy requests only (a or r)
        private char extendedChar;      // For legacy requests only (space or a hex character, like DR2) - used for legacy controllers with extended characters
        private int[] positions;       // For legacy requests only (specifies the positions to be requested from the controller)

        public string Data
        {
            get { return data; }
            set { data = value; }
        }

        /// Constructor for new legacy request frames
        public TCSbusFrame(int address, char command, int[] positions)
            : this(address, command, INVALID_EXTENDED_CHAR, positions)
        {
        }

        /// <summary>
        /// Any request frame, including its start marker and CR, longer than this makes
        /// GetRequestFrame throw.
        /// </summary>
        public int maxAPDU = DEFAULT_DR2_MAX_APDU;

        /// Constructor for new legacy request frames
        public TCSbusFrame(int address, char command, char extendedChar, int[] positions)
        {
            this.Status = "Valid legacy frame";
            this.IsDr2 = false;
            this.isRequest = true;
            this.IsValid = true;

            this.address = address;
            this.command = command;
            this.extendedChar = extendedChar;
            this.positions = positions;
            this.data = null;

            maxAPDU = DEFAULT_LEGACY_MAX_APDU;
        }

        /// Constructor for new DR2 request frames
        public TCSbusFrame(int address, Dr2Command command, byte[] payload, bool base64)
            : this(address, command, payload, base64, DEFAULT_DR2_MAX_APDU)
        {
        }

        /// Constructor for new DR2 request frames
        public TCSbusFrame(int address, Dr2Command command, byte[] payload, bool base64, int maxAPDU)
        {
            this.Status = "Valid DR2 frame";
            this.IsDr2 = true;
            this.isRequest = true;
            this.IsValid = true;

            this.address = address;
            this.dr2Command = command;
            this.base64 = base64;
            // Copies the caller's array, so later changes to it do not alter the frame.
            this.Payload = payload.Select(x => x).ToArray(); // deep copy of array
            this.maxAPDU = maxAPDU;
        }

        /// Constructor for new DR2 response frames or legacy OBDAVIO response frames
        public TCSbusFrame(string frameString)
        {
            this.frame = frameString.ToCharArray();
            this.ParseFrame();
        }

        /// Constructor for new DR2 response frames or legacy OBDAVIO response frames
        public TCSbusFrame(char[] frameCharArray)
        {
            this.frame = frameCharArray;
            this.ParseFrame();
        }

        /// Prepares a frame for transmission from a request
        public string GetRequestFrame()
        {
            string encodedPayload;
            int i = 0;
            char[] frame = new char[2000]; // more than enough spare space...
            address.ToString("X2").CopyTo(0, frame, i, 2);
            i += 2;

            if (this.isDr2)
            {
                int crcBegin;
                frame[i++] = '|';
                frame[i++] = this.base64 ? 'z' : 'Z';

                crcBegin = i;
                // The length field is filled in after encoding, at crcBegin, so it holds the raw
                // byte count rather than the encoded length.
                i += 4; // reserve space for the payload length, and store it later after we know that value

                // DR2 commands (bit 15 is a data fragment bit, set to 0 to indicate no fragmentation, always for now)
                ((int)dr2Command).ToString("X4").CopyTo(0, frame, i, 4);
                i += 4;

                int crcPayloadLength;

                if (this.base64)
                {
                    crcPayloadLength = (int)payload.Length;
                    crcPayloadLength.ToString("X4").CopyTo(0, frame, crcBegin, 4);
                    encodedPayload = System.Convert.ToBase64String(payload);
                    encodedPayload.CopyTo(0, frame, i, encodedPayload.Length);
                    i += encodedPayload.Length;
                }
                else
                {
                    crcPayloadLength = (int)payload.Length;
                    crcPayloadLength.ToString("X4").CopyTo(0, frame, crcBegin, 4);

                    for (int j = 0; j < payload.Length; j++)
                    {
                        int m = (int)payload[j];
                        m.ToString("X2").CopyTo(0, frame, i, 2);
                        i += 2;
                    }
                }
                
                // Append the CRC calculated over the payload
                ushort crc = ComputeCrc();

                crc.ToString("X4").CopyTo(0, frame, i, 4);
                i += 4;
            }
            else
            {
                UInt32 position = 0;

                if (this.data == null)
                {
                    if (extendedChar == INVALID_EXTENDED_CHAR)
                    {
                        frame[i++] = command;

                        foreach(int p in positions)
                        {
                            // Positions form a 16-bit mask, so only 0..15 fit. Example: positions
                            // {0,1} give "0003".
                            if(p > 15)
                            {
                                throw new TCSbusException("Request frame position " + p + " is out of range");
                            }
                            position |= ((UInt32)(1 << p));
                        }

                        position.ToString("X4").CopyTo(0, frame, i, 4);
                        i += 4;
                    }
                    else
                    {
                        throw new TCSbusException("Extended character frames not yet supported");
                    }
                }
                else
                {
                    throw new TCSbusException("Write frames not yet supported");
                }
            }

            // Append the 8-bit frame checksum
            UInt32 checksum = ComputeChecksum(frame);
            checksum.ToString("X2").CopyTo(0, frame, i, 2); i += 2;

            // Insert the SOH and append CR
            char[] txFrame = new char[i+2];
            Array.Copy(frame, 0, txFrame, 1, i);
            txFrame[0] = '>';
            txFrame[txFrame.Length-1] = '\r';

            // Applied to the full frame, start marker and CR included.
            if (txFrame.Length > this.maxAPDU)
            {
                throw new TCSbusException("Request frame is " + txFrame.Length.ToString() + "bytes and exceeds maximum APDU of " + this.maxAPDU.ToString() + " bytes");
            }

            return new string(txFrame);
        }

        /// Parses the response frame or a legacy OBDAVIO response frame
        private void ParseFrame()
        {
            // The frame starts invalid; only a full format match plus passing checks marks it
            // valid.
            this.IsValid = false;
            this.Status = "Invalid frame";

            Regex frameRegexLegacy = new Regex(
                @"^(?'start'[A])" +                 // SOH
                "(?'data'[0-9a-zA-Z]+)" +                   // Data
                @"(?'checksum'[0-9a-fA-F]{2}|[?]{2})\r$"            // Checksum and EOT
                );

            Regex frameRegexDr2 = new Regex(
                @"^(?'start'[<|>])" +                // SOH
                "(?'address'[0-9a-fA-F]{2})" +              // Address
                @"\|" +                                              // Delimiter for address alias support
                @"(?'base64'[zZ])" +                                 // Base64 encoding
                "(?'payloadLength'[0-9a-fA-F]{4})" +        // Payload length
                "(?'dr2Command'[0-9a-fA-F]{4})" +           // DR2 command
                @"(?'payload'[0-9a-zA-Z/\+=]*)" +                    // Payload
                "(?'payloadCrc'[0-9a-fA-F]{4})" +           // CRC of payload
                @"(?'checksum'[0-9a-fA-F]{2}|[?]{2})\r$"            // Checksum and EOT
                );

            {
                // DR2 is tried first. A frame matching neither pattern stays invalid.
                MatchCollection dr2Matches    = frameRegexDr2.Matches(new string(frame));
                MatchCollection legacyMatches = frameRegexLegacy.Matches(new string(frame));

                if (dr2Matches.Count == 1) // DR2 response frame
                {
                    GroupCollection groups = dr2Matches[0].Groups;

                    this.isDr2 = true;
                    this.isRequest = groups["start"].Value.Equals(">");
                    string checksum = groups["checksum"].Value;

                    this.address = int.Parse(groups["address"].Value, NumberStyles.HexNumber);
                    this.base64 = groups["base64"].Value.Equals("z");
                    uint payloadLength = uint.Parse(groups["payloadLength"].Value, NumberStyles.HexNumber);

                    this.dr2Command = (Dr2Command)(int.Parse(groups["dr2Command"].Value, NumberStyles.HexNumber));
                    // A payload ends where the last 4 hex characters before the checksum begin;
                    // the regex backtracks to find that split.
                    string encodedPayload = (string)groups["payload"].Value.Clone();
                    uint payloadCrc = uint.Parse(groups["payloadCrc"].Value, NumberStyles.HexNumber);

                    if (this.ValidateChecksum(checksum)) // Checksum good
                    {
                        if (base64)
                        {
                            payload = System.Convert.FromBase64String(encodedPayload);
                        }
                        else
                        {
                            // Non-Base64 payloads are 2 hex characters per byte; an odd trailing
                            // character is ignored. The payloadLength field is parsed but not
                            // checked against this.
                            payload = new byte[encodedPayload.Length / 2]; // 2 hex chars per byte
                            for (int i = 0; i < payload.Length; i++)
                            {
                                string byteStr = encodedPayload.Substring(i*2, 2);
                                payload[i] = byte.Parse(byteStr, NumberStyles.HexNumber);
                            }
                        }

                        // The CRC is taken over the command still carrying bit 15, before it is
                        // masked off below.
                        if (this.ComputeCrc() != payloadCrc)
                        {
                            this.Status = "Payload CRC check failure";
                        }
                        else
                        {
                            // Bit 15 clear means request, so responses are expected to carry bit
                            // 15 set.
                            this.isRequest = (this.dr2Command & (Dr2Command)(0x8000)) == 0x0;
                            this.dr2Command &= (Dr2Command)(0x7FFF); // remove bit 15, it's a command fragmentation indicator
                            this.IsValid = true;
                            this.Status = "Valid DR2 Frame";
                        }
                    }
                }
                else if (legacyMatches.Count == 1)
                {
                    GroupCollection groups = legacyMatches[0].Groups;

                    this.isDr2 = false;
                    this.data = groups["data"].Value;
                    string checksum = groups["checksum"].Value;

                    if (this.ValidateChecksum(checksum)) // Checksum good
                    {
                        this.IsValid = true;
                        this.Status = "Valid legacy response frame";
                    }
                }
            }

        }

        // Value of 2 char checksum field equals the 8 bit sum of the frame characters
        // after the SOH and before the checksum field; "??" is always accepted
        private bool ValidateChecksum(string checksum)
        {
            bool checksumIsValid = false;

            if (checksum.Equals("??"))
            {
                checksumIsValid = true;
            }
            else
            {
                uint checksumValue = uint.Parse(checksum, NumberStyles.HexNumber);

                if (this.ComputeChecksum(frame, 1, frame.Length - 4) != checksumValue)
                {
                    this.Status = "Invalid frame checksum";
                }
                else
                {
                    checksumIsValid = true;
                }
            }
            return checksumIsValid;
        }

        private uint ComputeChecksum(char[] data)
        {
            return ComputeChecksum(data, 0, data.Length);
        }


        private uint ComputeChecksum(char[] data, int start, int length)
        {
            // computed as (sum all data chars) AND 0x000000FF
            UInt32 checksum = 0;
            for (int i = 0; i < length; i++)
            {
                // Chars are summed as their UTF-16 values, and only the low 8 bits are kept.
                checksum = (UInt32)(checksum + data[i + start]);
            }
            return checksum & 0x000000FF;
        }

        private ushort ComputeCrc()
        {
            // The CRC covers the 2-byte command in BitConverter's machine byte order, then the
            // payload bytes.
            Crc16Ccitt alg = new Crc16Ccitt();

            // First, compute over the DR2 command field
            ushort crc = alg.ComputeChecksum(BitConverter.GetBytes((ushort)(dr2Command)));

            // Chain another computation over the payload
            return alg.ComputeChecksum(crc, this.Payload);
        }
    }
}
