/*
 * Loads an Intel HEX file and writes its data records to a device over a serial port. It also
 * sends single commands: erase, reset, run the user program and switch modes. getLine,
 * getPacketFromFile and the MState state machine in getNFilePacket regroup the records into
 * 64-address blocks in Packet. programAll loops on that machine, and ProgramPacket sends each
 * block as four 16-byte frames, each ASCII hex between STX and ETX with a two's-complement
 * checksum, answered by an ACK that GetPacket reads. A file must be opened first, which fills
 * FileLines, and the port must be open; the parsing state lives in fields shared by these methods.
 */
using System;
using System.IO.Ports;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Text;

namespace Insight
{
    /// <summary>
    /// Tab page holding the flashing controls; every serial exchange runs inside a click handler
    /// and blocks the UI thread while it waits for replies.
    /// </summary>
    class BootLoader : TabPage
    {
        #region Constants

        public enum SCALE
        {
            S_1023,                         //Scaling relationship is 0-1023 = 0-correget value
            S_255,                          //Scaling relationship is 0-255 =0-corrected value
            S_NSC,                          //No scaling across commands for 1-1023
            S_NSCLMT                        //No scaling across commands (limit) forpassive.
        }


        /// <summary>
        /// Length of Packet and RespPacket; a full block uses 140 of its 256 chars (12 header plus
        /// 128 data).
        /// </summary>
        private const short MAX_PACKET = 256;

        /// <summary>
        /// Results getNFilePacket passes to programAll: stop on error, stop when done, or send the
        /// block now in Packet.
        /// </summary>
        private enum ProgramFlags {		//returns from file read routine
			ERROR_P,			//format error...program aborted...
			DONE_P,				//end of file found
			SEND_P				//send current buffer to PIC
			};
		
		/// <summary>
		/// Kept negative so every caller can treat a result below zero as failure and zero or more
		/// as a count.
		/// </summary>
		private enum ComErrors		{
			ERROR_GEN_READWRITE=-1,
			ERROR_READ_TIMEOUT=-2,
			ERROR_READ_LIMIT=-3,
			ERROR_BAD_CHKSUM=-4
		}

		/// <summary>
		/// SendPacket puts STX before each frame and AddCheckSum puts ETX after it; GetPacket
		/// discards input until it sees ACK, then reads up to ETX.
		/// </summary>
		private enum ProtoChars	{
			STX=0x3E,	// '>'
			ETX=0x0D,	// CR
			ACK=0x41	//'A'
		}

		/// <summary>
		/// prepPack writes each member's ordinal as the command pair of the header; initPacket's
		/// literal 1 has the same value as COMMAND_WRITEPM.
		/// </summary>
		private enum MemoryCommand	{
			COMMAND_READPM,
			COMMAND_WRITEPM,
			COMMAND_ERASEPM,	//erase flash
			COMMAND_READEE,
			COMMAND_WRITEEE,
			COMMAND_PGEXE,		//start user program
			COMMAND_RESET
		}

		/// <summary>
		/// Results of getLine; getPacketFromFile skips IGNORE_REC lines, stops on FORMAT_ERROR and
		/// END_OF_FILE, and copies GOOD_LINE data.
		/// </summary>
		private enum LineErrors	{IGNORE_REC=-2,FORMAT_ERROR=-1,END_OF_FILE=0,GOOD_LINE=1};

		#endregion

        #region  Member Varables
        private System.Windows.Forms.Button eraseProgBtn;
        private System.Windows.Forms.Button usrProgBtn;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.Button opnFileBtn;
        private System.Windows.Forms.Button clearBtn;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Button eraseBtn;
        private System.Windows.Forms.Button prgrmBtn;
        private System.Windows.Forms.Button execProgBtn;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar progressBar1;
        private System.Windows.Forms.Button switchToBldr;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label stsLabel;

        /// <summary>
        /// One 64-address block as text: chars 0-11 are the header from prepPack and chars 12-139
        /// hold 64 bytes as hex pairs, so address SAddr+k sits at 12+2k.
        /// </summary>
        byte[] Packet = new byte[MAX_PACKET];
        /// <summary>
        /// Data field of the current record as hex characters, two per byte, copied from column 9
        /// of the line.
        /// </summary>
        byte[] Line = new byte[64];
        /// <summary>
        /// Buffer for short command frames (12 header chars, checksum pair and ETX) and for the
        /// variable-length frame built by compCommand.
        /// </summary>
        byte[] EPacket = new byte[32];
        public byte[] RespPacket = new byte[MAX_PACKET];
        /// <summary>
        /// One sub-frame of a block: header with the sub-frame index in the pos pair, 32 data chars
        /// (16 bytes), then the checksum pair at 44-45 and ETX at 46.
        /// </summary>
        byte[] P16 = new byte[128];

        SerialPort serialPort1;
        /// <summary>
        /// Last result of getPacketFromFile (0 to 4); -1 means no line has been read yet, so
        /// getNFilePacket goes straight to reading.
        /// </summary>
        int MState = -1;
        byte ContAddress;
        string[] FileLines;

        int CurrentLine;
        /// <summary>
        /// Li is the next unsent byte of the current record and LBytes its byte count; PBytes above
        /// zero at end of file means a partial last block is still sent.
        /// </summary>
        int Li, LBytes, PBytes;
        /// <summary>
        /// Addr is the current record's start address, SAddr the block start (Addr rounded down to
        /// a multiple of 64), and CAddr the address being copied.
        /// </summary>
        int Addr, SAddr, CAddr;
        /// <summary>
        /// True when the next data record must open a fresh block in Packet.
        /// </summary>
        bool PacketStart;
        /// <summary>
        /// Lowest address that may be erased or written; getLine drops records below it, and
        /// ProgramPacket and erasePacket refuse lower blocks.
        /// </summary>
        int MinRomAddr = 0x300;
        int PRomAddr;
        /// <summary>
        /// Characters of the file consumed so far, counted by getLine and compared with m_FileLen
        /// for the progress bar.
        /// </summary>
        int BytesSent;
        bool FileOpen;
        int m_FileLen;
        bool m_IsPortOpen;
        /// <summary>
        /// Send attempts per frame in Send16WrP, erasePacket and writeEE.
        /// </summary>
        int MaxTrials = 15;
        /// <summary>
        /// Timed-out reads allowed per send attempt; getResp also uses it as its retry budget.
        /// </summary>
        int MaxReadWait = 10;
        public static int ShowType, Shown;
        /// <summary>
        /// Set false when compCommand starts and true only once a reply ending in ETX has been
        /// read.
        /// </summary>
        public bool ReadSuccess = true;
        string[] GridStr = new string[17];
        #endregion

        #region Constructor

        /// <summary>
        /// Uses the caller's SerialPort object; the width comes from the caller and the height is
        /// fixed at 547.
        /// </summary>
        public BootLoader(SerialPort Serial, int FormW)
        {
            InitializeComponent();
            serialPort1 = Serial;
            this.ClientSize = new System.Drawing.Size(FormW, 547);
            this.Text = "OBDAVIO Bootloader";

            // The port is the caller's object, so two stop bits stay set for every other user of
            // it.
            serialPort1.StopBits = StopBits.Two;
        }

        #endregion

        /// <summary>
        /// Erases each block before writing it, by calling programAll with erase true.
        /// </summary>
        private void eraseProgBtn_Click(object sender, EventArgs e)
        {
            stsLabel.Text = "Flashing...";
            // Repaints now so the label shows before programAll blocks the UI thread.
            this.Refresh();
            if (!serialPort1.IsOpen)
                stsLabel.Text = "Open Port first";
            programAll(true);
        }

        /// <summary>
        /// Pulls blocks from getNFilePacket until it reports done or error, sends each with
        /// ProgramPacket and updates the progress bar. Returns false on a closed port, no file, a
        /// bad file or a failed send.
        /// </summary>
        bool programAll(bool erase)
        {
            int ret, prog_done;

            if (!serialPort1.IsOpen)
            {
                stsLabel.Text = "Open Port first";
                return false;
            }

            // Each run restarts from the first file line.
            BytesSent = 0;
            CurrentLine = 0;
            progressBar1.Value = 0;
            if (!FileOpen)
            {
                MessageBox.Show("File Not Open");
                return false;
            }
            // Resets the state machine so the first call reads a line and starts a new block.
            MState = -1;
            PacketStart = true;
            while (true)
            {
                ret = getNFilePacket();
                // Only a warning; if this block is then sent, ProgramPacket refuses it and the run
                // fails.
                if (PRomAddr < MinRomAddr)
                {
                    MessageBox.Show("Address 0x" + PRomAddr.ToString("x") +
                    " less than  " + MinRomAddr.ToString());
                }
                switch (ret)
                {
                    case (int)ProgramFlags.ERROR_P:
                        stsLabel.Text = "Program Failed";
                        return false;
                    case (int)ProgramFlags.DONE_P:
                        stsLabel.Text = String.Format("done Sent {0:d}, length={1:d}",
                            BytesSent, m_FileLen);
                        // BytesSent counts one extra char per line while m_FileLen does not, so
                        // the ratio can pass 100: 10 lines of 43 chars give 440 / 430, that is
                        // 102, capped to 100.
                        prog_done = 100 * BytesSent / m_FileLen;
                        if (prog_done > 100)
                            prog_done = 100;
                        progressBar1.Value = prog_done;
                        return true;
                    case (int)ProgramFlags.SEND_P:
                        if (!ProgramPacket(erase))
                        {
                            stsLabel.Text = String.Format("Program Failed at {0:x}", PRomAddr);
                            return false;
                        }
                        prog_done = 100 * BytesSent / m_FileLen;
                        if (prog_done > 100)
                            prog_done = 100;
                        progressBar1.Value = prog_done;
                        break;
                    // Reached only by getNFilePacket's fallback value; the loop keeps going.
                    default:
                        MessageBox.Show("Program All, Bad Return value from file");
                        break;
                }
            }
        }

        /// <summary>
        /// State machine behind programAll. It first finishes the work left by the previous result
        /// in MState, then calls getPacketFromFile to fill the block further and maps that result
        /// to a ProgramFlags value. It must be called again after each SEND_P so the next block
        /// follows the one just sent.
        /// </summary>
        int getNFilePacket()
        {
            int ret;
            switch (MState)
            {
                case 1:				//reached EOF...done
                    return (int)ProgramFlags.DONE_P;
                case 2:				//see if next line is in the packet
                    // The record that did not fit the last block is still in Line with Li at 0,
                    // and it begins the new block here.
                    PacketStart = false;
                    // Addr 0x3A5 gives 0x3A5 - 0x25 = 0x380.
                    SAddr = Addr - (Addr % 64);
                    initPacket(1, (byte)16, SAddr);//restore packet to default erased
                    CAddr = Addr;
                    while (CAddr < (SAddr + 64) && Li < LBytes)
                    {
                        // Index into Packet: 12 header chars plus 2 chars per address offset. The
                        // loop stops at the packet end.
                        ret = 12 + 2 * (CAddr - SAddr);
                        Packet[ret] = (byte)Line[2 * Li];
                        Packet[ret + 1] = (byte)Line[2 * Li + 1];
                        Li++;
                        CAddr++;
                    }
                    // Marks the block as holding data so end of file still sends it.
                    PBytes = LBytes;
                    // The record runs past this block: send it now and let state 4 carry the rest
                    // into the next block.
                    if (Li < LBytes)
                    {
                        MState = 4;
                        return (int)ProgramFlags.SEND_P;
                    }
                    break;				//go on to next line

                case 3:				//old line but Ili = LBytes ... new line is empty
                    // The previous block was full and its last record used up, so the next data
                    // record opens a new block.
                    PacketStart = true;
                    break;
                case 4:				//need new line but this continues to next packet
                    // The rest of the record goes at the start of the following block; it is
                    // copied without an end check, so it must fit in one block.
                    SAddr += 64;
                    initPacket(1, (byte)16, SAddr);//restore packet to default erased
                    CAddr = SAddr;
                    PBytes = 0;
                    while (Li < LBytes)			//transfer the data
                    {
                        ret = 12 + 2 * (CAddr - SAddr);
                        Packet[ret] = (byte)Line[2 * Li];
                        Packet[ret + 1] = (byte)Line[2 * Li + 1];
                        PBytes++;
                        CAddr++;
                        Li++;
                    }
                    break;
            }

            // Keeps filling the current block from the following lines; the result is stored so
            // the next call knows what to finish first.
            MState = getPacketFromFile();
            switch (MState)
            {
                case 0:				//done
                    return (int)ProgramFlags.ERROR_P;
                case 1:				//eof
                    if (PBytes > 0)			//last packet
                        return (int)ProgramFlags.SEND_P;
                    return (int)ProgramFlags.DONE_P;
                // States 2 to 4 all mean the block in Packet is ready to send.
                case 2:
                case 3:
                case 4:
                    return (int)ProgramFlags.SEND_P;		//pass on
            }

            // Not produced for any value getPacketFromFile returns; programAll shows a message for
            // it.
            return 100;

        }

        /// <summary>
        /// Sends one 64-address block at PRomAddr, optionally erasing it first, as four 16-byte
        /// sub-frames in order, and stops at the first failure.
        /// </summary>
        bool ProgramPacket(bool erase)
        {

            if (PRomAddr < MinRomAddr)			//make sure no overwrite of bootloader
                return false;

            if (erase)
            {
                if (!erasePacket(PRomAddr, 1))
                    return false;
            }
            // Sub-frame ip covers addresses PRomAddr+16*ip to +15, taken from Packet chars
            // 12+32*ip onward.
            for (byte ip = 0; ip < 4; ip++)
            {
                if (!Send16WrP(ip, false))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Sends sub-frame p of the block and waits for an empty ACK reply, retrying up to
        /// MaxTrials times with a 5 second pause between tries.
        /// </summary>
        bool Send16WrP(byte p, bool erase)
        {
            int num;
            int tries = 0;

            copy16(p);
            // The parameter is overwritten here, so the erase inside the loop runs only on retries
            // after sub-frame 3 fails.
            erase = false;
            while (tries < MaxTrials)
            {
                if (erase && !erasePacket(PRomAddr, 1))
                    return false;

                // 44 chars are the 12 header chars plus 32 data chars; SendPacket appends the
                // checksum and ETX.
                num = SendPacket(P16, 44);
                if (num < 0)
                {
                    return false;
                }

                // A reply of zero length is success; a timeout reads again, and any other result
                // ends this attempt.
                for (int jj = 0; jj < MaxReadWait; jj++)
                {
                    num = GetPacket(RespPacket, 10);
                    if (num == 0)
                        return true;
                    if (num != (int)ComErrors.ERROR_READ_TIMEOUT)
                        break;
                }

                tries++;

                stsLabel.Text = "Waiting...";
                this.Refresh();
                // Blocks the UI thread; the Refresh calls make the label changes visible during
                // the wait.
                Thread.Sleep(5000);
                stsLabel.Text = "Flashing...";
                this.Refresh();

                if (p == 3)						//suspend longer for final packet (with prog loader)
                    erase = true;
            }	//while tries
            return false;
        }

        /// <summary>
        /// Reads one reply: waits for ACK, stores the chars up to ETX in PacketData and checks
        /// them. Returns the number of chars stored (0 for a bare ACK plus ETX) or a negative
        /// ComErrors value.
        /// </summary>
        int GetPacket(byte[] PacketData, int ByteLimit)
        {
            int b;                              //packet byte count
            int ChkSum = 0;                     //running checksum
            int bytes_read;
            byte[] ch = new byte[1];
            //clear packet before reading
            for (int i = 0; i < ByteLimit; i++)
            {
                PacketData[i] = (byte)0;
            }
            do
            {
                try
                {
                    // Each Read call blocks for up to the port's ReadTimeout, which
                    // SetMessageSpeed sets.
                    bytes_read = serialPort1.Read(ch, 0, 1);
                }
                catch (TimeoutException)
                {
                    return (int)ComErrors.ERROR_READ_TIMEOUT;
                }
                catch (Exception)
                {
                    return (int)ComErrors.ERROR_GEN_READWRITE;
                }

                if (bytes_read != 1)
                    return (int)ComErrors.ERROR_READ_TIMEOUT;//error

            } while (ch[0] != (int)ProtoChars.ACK);

            b = 0;								//say first character read was ACK ....point to next character
            while (true)
            {
                bytes_read = 0;
                try
                {                          //try and read new character
                    bytes_read = serialPort1.Read(ch, 0, 1);
                }
                catch (Exception)
                {
                    return (int)ComErrors.ERROR_GEN_READWRITE;
                }
                if (bytes_read != 1)
                    return (int)ComErrors.ERROR_READ_TIMEOUT;

                if (ch[0] == (int)ProtoChars.ETX)
                    break;							//done character is ETX
                if (b > ByteLimit)
                    return (int)ComErrors.ERROR_READ_LIMIT;		//we screwed up something....
                PacketData[b] = ch[0];
                b++;
            }

            // The payload is hex pairs whose byte sum, including the device's checksum pair, must
            // be zero modulo 256; pairs 12 34 BA sum to 0x100 and pass.
            if (b != 0)
            {
                for (int i = 0; i < b; i = i + 2)
                    ChkSum += getByte(PacketData, i);
                if ((byte)(ChkSum & 0xff) != 0)
                    return (int)ComErrors.ERROR_BAD_CHKSUM;
            }

            return b;								//number of bytes read
        }

        /// <summary>
        /// Turns the two hex chars at buf[i] and buf[i+1] into one byte: "3F" gives 3*16+15 = 0x3F.
        /// </summary>
        public int getByte(byte[] buf, int i)
        {
            int t = CharToHex(buf[i]);
            int t1 = CharToHex(buf[i + 1]);
            t <<= 4;
            t |= t1;
            return (0xff & t);
        }

        /// <summary>
        /// Handles '0'-'9' and uppercase 'A'-'F': 'B' (66) gives 66-65+10 = 11 and '7' (55) gives
        /// 7.
        /// </summary>
        int CharToHex(byte C)
        {
            if (C >= 65)
                return (short)(C - 65 + 10);
            else
                return (short)(C - 48);
        }

        /// <summary>
        /// Frames and writes NumOfBytes hex chars: adds the checksum and ETX behind them, then
        /// writes STX and each char with its own write call. Returns NumOfBytes, or
        /// ERROR_GEN_READWRITE if any write throws; no reply is read here.
        /// </summary>
        int SendPacket(byte[] PacketData, int NumOfBytes)
        {
            int i;
            byte[] b = new byte[1];
            b[0] = (int)ProtoChars.STX;

            AddCheckSum(PacketData, NumOfBytes);

            try
            {
                serialPort1.Write(b, 0, 1);
            }
            catch (Exception)
            {
                return (int)ComErrors.ERROR_GEN_READWRITE;
            }

            // The extra three chars are the checksum pair and ETX that AddCheckSum placed after
            // the data.
            for (i = 0; i < NumOfBytes + 3; i++)
            {
                try
                {
                    serialPort1.Write(PacketData, i, 1);
                }
                catch (Exception)
                {
                    return (int)ComErrors.ERROR_GEN_READWRITE;
                }
            }
            return NumOfBytes;
        }

        /// <summary>
        /// Sums the hex pairs in P[0..n-1], writes the two's complement of the low byte as a hex
        /// pair at n and ETX at n+2, so the receiver's total comes to zero. Pairs summing to 0x1F3
        /// give (~0x1F3+1)&amp;0xFF = 0x0D.
        /// </summary>
        void AddCheckSum(byte[] P, int n)
        {
            //compute the sum of the data bytes
            int cksum = 0;      //running checksum
            byte cc;

            for (int i = 0; i < n; i = i + 2)
                cksum += getByte(P, i);
            cc = (byte)(((~cksum) + 1) & 0xff);//negative of checksum
            BToAH(P, cc, n);
            P[n + 2] = (byte)ProtoChars.ETX;
        }

        /// <summary>
        /// Builds sub-frame p in P16 from Packet: copies the 12 header chars, replaces the pos pair
        /// (chars 4-5) with p, then copies 32 data chars starting at 12+32*p.
        /// </summary>
        void copy16(byte p)
        {
            int i;

            for (i = 0; i < 12; i++)
            {
                P16[i] = Packet[i];
            }
            BToAH(P16, p, 4);
            for (i = 0; i < 32; i++)
                P16[12 + i] = Packet[12 + 32 * p + i];
        }

        /// <summary>
        /// Sends an erase command for nblocks starting at addr and waits for an empty ACK reply,
        /// retrying up to MaxTrials times without a pause. Returns false on a send error, an
        /// address below MinRomAddr or exhausted tries.
        /// </summary>
        bool erasePacket(int addr, int nblocks)
        {
            //send an erase block command and look for a ACK
            int j, tries, num;
            // The frame is built before the address check, but nothing is sent for a low address.
            prepPack(EPacket, ((int)MemoryCommand.COMMAND_ERASEPM), (byte)0, (byte)nblocks, addr);
            if (addr < MinRomAddr)
            {
                stsLabel.Text = "Cannot allow addresses below 300H";
                return false;
            }

            for (tries = 0; tries < MaxTrials; tries++)
            {
                num = SendPacket(EPacket, 12);
                if (num < 0)
                {
                    return false;
                }

                for (j = 0; j < MaxReadWait; j++)
                {
                    num = GetPacket(RespPacket, 10);
                    if (num == 0)
                        return true;
                    if (num != (int)ComErrors.ERROR_READ_TIMEOUT)
                        break;
                }
            }	//while tries

            return false;
        }

        /// <summary>
        /// Starts a new block at addr: records it in PRomAddr for ProgramPacket, writes the header
        /// and sets all 128 data chars to 'F' (70), so addresses the file leaves out are sent as FF
        /// bytes.
        /// </summary>
        void initPacket(byte cm, byte len, int addr)
        {
            PRomAddr = addr;
            prepPack(Packet, cm, (byte)0, len, addr);
            for (int i = 0; i < 128; i++)
                Packet[i + 12] = (byte)70;		//erased flash is FF
        }

        void prepPack(byte[] P, byte cm, byte pos, byte len, int addr)
        {
            //send packet preparation....Address is PIC I2C address // Cmd is the command 
            //Pos is the byte pos within the controller for some commands (memory address)
            //length is the number of bytes being sent ( e.g. 32 or 64 )
            //addr is the Address of PIC memory to send command to (one of 4 address)
            int t, laddr;
            // Header example: ContAddress 0x10, cm 1, pos 0, addr 0x0340 and len 16 give the 12
            // chars "100100034010".
            BToAH(P, ContAddress, 0);
            BToAH(P, cm, 2);
            BToAH(P, pos, 4);
            t = (int)((addr >> 8) & 0xff);
            laddr = (int)(addr & 0x00ff);
            BToAH(P, t, 6);
            BToAH(P, laddr, 8);
            BToAH(P, len, 10);
        }

        /// <summary>
        /// Reads lines into the current block until it fills, a record lies past it, or the file
        /// ends or is malformed. Returns 0 for a format error, 1 for end of file, 2 when the record
        /// at Addr starts beyond the block (still unsent in Line), 3 when the block is exactly full
        /// and the record used up, and 4 when the block is full with bytes of the record left.
        /// </summary>
        int getPacketFromFile()
        {
            int ret;
            while (true)			//while not done loading the packet              
            {
                ret = getLine();
                // Each new record starts from its first byte; state 2 in getNFilePacket relies on
                // this.
                Li = 0;
                switch (ret)
                {
                    case (int)LineErrors.IGNORE_REC:        //ignore the record...other record types
                        continue;
                    case (int)LineErrors.FORMAT_ERROR:      //format error
                        return 0;
                    case (int)LineErrors.END_OF_FILE:       //end of file
                        return 1;
                    case (int)LineErrors.GOOD_LINE:		//have a line
                        if (PacketStart)	//next line for a new packet
                        {
                            // A first record at 0x300 gives SAddr 0x300, a block covering
                            // 0x300-0x33F.
                            SAddr = Addr - (Addr % 64);
                            PacketStart = false;
                            PBytes = 0;
                            initPacket(1, (byte)16, SAddr);
                        }
                        // A record beyond this block ends it; state 2 in getNFilePacket then opens
                        // the block that contains Addr.
                        if (Addr >= (SAddr + 64))	//rest of line is in next packet
                            return 2;			//done..send packet

                        CAddr = Addr;
                        while (CAddr < (SAddr + 64) && Li < LBytes)	//while the rest of the line is for this packet
                        {
                            int index = (12 + 2 * (CAddr - SAddr));
                            Packet[index] = (byte)Line[2 * Li];
                            Packet[index + 1] = (byte)Line[2 * Li + 1];
                            Li++;
                            PBytes++;
                            CAddr++;
                        }
                        // Records of 16 bytes at 0x300, 0x310, 0x320 and 0x330 end here after the
                        // fourth with Li = 16, giving 3; a 16-byte record at 0x338 stops with Li =
                        // 8, giving 4.
                        if (CAddr == (SAddr + 64))			//exactly a full packet
                            break;						//done...
                        continue;						//see if we are done with this line
                    default:
                        continue;
                }
                break;
            }

            if (Li >= LBytes)
                return 3;			//need next line
            return 4;				//continue with this one....need next packet
        }

        /// <summary>
        /// Parses the next line of FileLines as an Intel HEX record, setting Addr from the 16-bit
        /// address field, Line from the data chars and LBytes from the count. Returns GOOD_LINE for
        /// data records, END_OF_FILE after the last line or at a type 1 record, FORMAT_ERROR for
        /// lines under 11 chars and IGNORE_REC otherwise.
        /// </summary>
        int getLine()
        {
            int nbytes;
            int i;

            if (CurrentLine >= FileLines.Length)			//end of file
                return (int)LineErrors.END_OF_FILE;

            string hlineStr = FileLines[CurrentLine++].Trim();
            nbytes = hlineStr.Length;
            BytesSent += (nbytes + 1);					//add one for extra CR character
            byte[] hline = StrToByteArray(hlineStr);


            // Eleven is the shortest record: colon, count pair, four address chars, type pair and
            // checksum pair.
            if (nbytes < 11)
                return (int)LineErrors.FORMAT_ERROR;			//error...format not valid...

            //hex portion is ok...has enough character to parse for record type
            int bcount = getByte(hline, 1);
            // Count is at columns 1-2, address at 3-6, type at 7-8 and data from 9; ":10030000..."
            // gives bcount 16, Addr 0x0300 and type 0.
            Addr = getByte(hline, 3);
            Addr <<= 8;
            Addr |= getByte(hline, 5);
            int rtype = getByte(hline, 7);

            // The type is checked before the leading colon, so a type 1 line ends the file even
            // without one.
            if (rtype == 1)
                return (int)LineErrors.END_OF_FILE;	//end of file
            if (hlineStr[0] != ':')
                return (int)LineErrors.IGNORE_REC;			//throw it away...not a valid record
            if (Addr < MinRomAddr)
                return (int)LineErrors.IGNORE_REC;			//throw it away...not a valid record

            for (i = 0; i < (2 * bcount); i++)
                Line[i] = hline[9 + i];

            if (rtype == 0)
            {			//we are only interested in data statements
                LBytes = bcount;
                return (int)LineErrors.GOOD_LINE;
            }
            return (int)LineErrors.IGNORE_REC;			//throw it away...not a valid record
        }

        //Converts a string to an array of byte  
        public static byte[] StrToByteArray(string str)
        {
            // One byte per character, so column indexes into the result match the string.
            return new System.Text.ASCIIEncoding().GetBytes(str);
        }

        /// <summary>
        /// Only the low 8 bits are kept; prepPack and compCommand send it as the first hex pair of
        /// each frame.
        /// </summary>
        public void SetAddress(int Address)
        {
            ContAddress = (byte)Address;
        }

        /// <summary>
        /// Sends the frame the caller left in Packet (12 header chars plus nbytes hex pairs) and
        /// waits for an empty ACK reply, retrying up to MaxTrials times with 3 seconds between
        /// tries.
        /// </summary>
        bool writeEE(int nbytes)
        {
            //note that the packet has been set up prior to calling this routine
            int num, j=0, tries = 0;

            while (tries < MaxTrials)
            {
                num = SendPacket(Packet, (12 + 2 * nbytes));
                if (num < 0)
                {
                    return false;
                }

                j = 0;
                while (j < MaxReadWait)
                {
                    num = GetPacket(RespPacket, 10);
                    if (num == 0)
                        return true;
                    if (num != (int)ComErrors.ERROR_READ_TIMEOUT)
                        break;
                    j++;
                }
                tries++;
                Thread.Sleep(3000);
            }
            return false;
        }

        /// <summary>
        /// Writes b's low byte as two uppercase hex chars at P[i] and P[i+1]: 0x3C gives '3','C',
        /// and higher bits of b are dropped.
        /// </summary>
        void BToAH(byte[] P, int b, int i)
        {
            int u = (byte)((b >> 4) & 0xf);
            int l = (byte)(b & 0xf);

            u = u > 9 ? u + 'A' - 10 : u + '0';
            l = l > 9 ? l + 'A' - 10 : l + '0';

            P[i] = (byte)(u & 0xff);
            P[i + 1] = (byte)(l & 0xff);
        }

        /// <summary>
        /// Builds and sends one command in its own frame layout: STX, address pair, optional
        /// ext_ch, the command char, pos as four hex chars, val as four hex chars for writes, a
        /// checksum pair and ETX. Echoes the frame in the text box, then blocks for the reply and
        /// shows it, or shows Timeout.
        /// </summary>
        public void compCommand(bool wr, char cm, byte ext_ch, int pos, int val)
        {
            ReadSuccess = false;
            int length;
            int i;
            int num;

            length = 0;
            EPacket[length++] = (byte)ProtoChars.STX;
            BToAH(EPacket, (byte)ContAddress, length);
            length += 2;
            if (ext_ch != 0)				//take us off of normal AA address for extended address
                EPacket[length++] = (byte)ext_ch;
            EPacket[length++] = (byte)cm;
            BToAH(EPacket, (int)((pos >> 8) & 0xff), length);
            length += 2;
            BToAH(EPacket, (int)(pos & 0xff), length);
            length += 2;
            if (wr)
            {		//need to send value
                // A value of zero or more is sent with 0x8000 added and a negative one as its
                // magnitude: 5 gives "8005" and -5 gives "0005".
                if (val >= 0)			//add the flag for positive
                    val += 0x8000;
                else val = -val;		//send as a positive
                BToAH(EPacket, (int)((val >> 8) & 0xff), length);
                length += 2;
                BToAH(EPacket, (int)(val & 0xff), length);  //send only the lower byte (upper byte lowest 6 bits)
                length += 2;					//of low byte for proto (i.e. 14 bit address is sent as 16 bits)
            }
            // This checksum is the plain sum of the raw chars after STX modulo 256, not the
            // negated byte sum used by AddCheckSum.
            int ChkSum = 0;
            for (i = 1; i < length; i++)
                ChkSum += EPacket[i];
            ChkSum &= 0xff;
            BToAH(EPacket, (int)(ChkSum & 0xff), length);
            length += 2;
            EPacket[length++] = (byte)ProtoChars.ETX;

            //print command
            string PS = "";
            for (i = 0; i < length; i++)
                PS += (char)EPacket[i];

            richTextBox1.AppendText(PS);

            sendBytes(EPacket, length);
            //read response...blocks waiting for response
            num = getResp(RespPacket, 80);
            // A negative count means a timeout or an overlong reply; ReadSuccess then stays false.
            if (num < 0)
            {
                richTextBox1.Text = "Timeout\r";
                return;
            }

            ReadSuccess = true;
            PS = "";
            for (i = 0; i < num; i++)
                PS += (char)RespPacket[i];

            richTextBox1.Text = PS;
        }


        /// <summary>
        /// Writes the whole frame in one call; returns NumOfBytes or ERROR_GEN_READWRITE.
        /// </summary>
        int sendBytes(byte[] PacketData, int NumOfBytes)
        {
            try
            {
                serialPort1.Write(PacketData, 0, NumOfBytes);
            }
            catch (Exception)
            {
                return (int)ComErrors.ERROR_GEN_READWRITE;
            }
            return NumOfBytes;
        }

        /// <summary>
        /// Reads one char at a time into PacketData until ETX and returns the count including ETX.
        /// Each exception costs two of the MaxReadWait tries, so with 10 it gives up after five
        /// failed reads; successful reads use no tries.
        /// </summary>
        int getResp(byte[] PacketData, int ByteLimit)
        {
            int i, j = 0, bytes_read = 0;
            int tries = 0;                              //number of read tries

            for (i = 0; i < ByteLimit; i++)
            {
                PacketData[i] = (byte)0;
            }

            while (tries < MaxReadWait)
            {
                try
                {
                    bytes_read = serialPort1.Read(PacketData, j, 1);
                }
                catch (Exception)
                {
                    tries += 2;
                    continue;
                }
                if (PacketData[j] == (byte)ProtoChars.ETX)
                    return j + 1;
                if (bytes_read > 0)
                    j++;
                if (j > ByteLimit)
                    return (int)ComErrors.ERROR_READ_LIMIT;
            }
            return (int)ComErrors.ERROR_READ_TIMEOUT;
        }


        /// <summary>
        /// Loads the chosen file into the text box and takes FileLines from it. FileOpen is set
        /// only after the whole file is read, so after a failed load programAll refuses to run.
        /// </summary>
        private void opnFileBtn_Click(object sender, EventArgs e)
        {
            FileLines = null;
            FileOpen = false;
            OpenFileDialog fileDiag = new OpenFileDialog();
            fileDiag.Filter = "Hex Files (*.hex)|*.hex";
            fileDiag.Title = "Hex File";

            if (fileDiag.ShowDialog() == DialogResult.Cancel) return;

            try
            {
                richTextBox1.Text = "";

                using (StreamReader fo = new StreamReader(new FileStream(fileDiag.FileName, FileMode.Open, FileAccess.Read)))
                {
                    m_FileLen = 0;
                    // The text box is filled first and its lines are then used as the file. LF is
                    // appended so that Lines splits per record (Mono's text box does not split on CR).
                    while (fo.Peek() >= 0)
                    {
                        string l = fo.ReadLine();
                        richTextBox1.AppendText(l + "\n");
                        // Line lengths without terminators; programAll treats this total as 100
                        // percent.
                        m_FileLen += l.Length;
                    }
                }
                FileLines = richTextBox1.Lines;
                FileOpen = true;
            }
            catch (Exception)
            {
                MessageBox.Show("Error opening file", "File Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Drops the loaded file so programAll refuses to run until another is opened.
        /// </summary>
        private void clearBtn_Click(object sender, EventArgs e)
        {
            FileLines = null;
            FileOpen = false;
            richTextBox1.Clear();
        }

        /// <summary>
        /// Erases every 64-address block from MinRomAddr up to 0xFFC0 with one erasePacket call
        /// each, stopping at the first failure.
        /// </summary>
        private void eraseBtn_Click(object sender, EventArgs e)
        {

            if (!serialPort1.IsOpen)
                stsLabel.Text = "Open Port first";
            stsLabel.Text = "Erasing Started";
            // With MinRomAddr 0x300 this is (65536 - 768) / 64 = 1012 erase commands.
            for (int i = MinRomAddr; i < 65536; i += 64)
            {
                // Updates the label every 16 blocks; the first update is at 0x400.
                if (i % 1024 == 0)
                    stsLabel.Text = String.Format("Erasing at Addr {0:x4}", i);
                if (!erasePacket(i, 1))
                {
                    stsLabel.Text = String.Format("Failed at Addr {0:x4}", i);
                    return;
                }
            }
            stsLabel.Text = "Erasing Success";
        }

        /// <summary>
        /// Writes the file without erasing the blocks first.
        /// </summary>
        private void prgrmBtn_Click(object sender, EventArgs e)
        {
            stsLabel.Text = "Flashing...";
            programAll(false);
        }

        /// <summary>
        /// Sends the start-user-program command; no reply is read.
        /// </summary>
        private void execProgBtn_Click(object sender, EventArgs e)
        {
            if (!serialPort1.IsOpen)
            {
                stsLabel.Text = "Port not open!";
                return;
            }

            prepPack(EPacket, ((int)MemoryCommand.COMMAND_PGEXE), (byte)0x00, (byte)0, 0x00);
            
            SendPacket(EPacket, 12);
        }

        /// <summary>
        /// Sends the reset command and waits for an empty ACK reply, reading up to MaxReadWait
        /// times.
        /// </summary>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            int j, num;

            if (!serialPort1.IsOpen)
            {
                stsLabel.Text = "Port not open!";
                return;
            }

            prepPack(EPacket, ((int)MemoryCommand.COMMAND_RESET), (byte)0x00, (byte)0, 0x00);
            num = SendPacket(EPacket, 12);
            if (num < 0)
            {
                stsLabel.Text = "Send Failed";
                return;
            }

            for (j = 0; j < MaxReadWait; j++)
            {
                num = GetPacket(RespPacket, 10);
                if (num == 0)
                {
                    stsLabel.Text = "Reset Success";
                    return;
                }
                if (num != (int)ComErrors.ERROR_READ_TIMEOUT)
                    break;
            }

            stsLabel.Text = "Timeout";
        }

        /// <summary>
        /// After confirmation, writes one byte of value zero at address 0xFFFF with the
        /// COMMAND_WRITEEE command through writeEE.
        /// </summary>
        private void usrProgBtn_Click(object sender, EventArgs e)
        {

            if (MessageBox.Show("If you select Yes, the user program will take over when you reset. " +
                "You can only go back to the Bootloader if you build that in the user program.",
                "Switch to user program", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            if (!serialPort1.IsOpen)
            {
                stsLabel.Text = "Port not open!";
                return;
            }

            prepPack(Packet, ((int)MemoryCommand.COMMAND_WRITEEE), (byte)0x00, 1, 0xFFFF);
            // The single data byte goes right after the 12 header chars, giving the 14 chars that
            // writeEE(1) sends.
            BToAH(Packet, 0, 12);
            if (writeEE(1))
                stsLabel.Text = "Success";
            else
                stsLabel.Text = "Fail";
        }

        /// <summary>
        /// Sends write command 'A' through compCommand, with pos 128 and the controller address as
        /// the value.
        /// </summary>
        private void switchToBldr_Click(object sender, EventArgs e)
        {
            if (!serialPort1.IsOpen)
            {
                stsLabel.Text = "Port not open!";
                return;
            }
            compCommand(true, 'A', 0, 128, ContAddress);
        }

        #region BoilerPlate
        /// <summary>
        /// Read timeout in milliseconds for every Read call in GetPacket and getResp.
        /// </summary>
        public void SetMessageSpeed(int speed)
        {
            serialPort1.ReadTimeout = speed;
        }

        /// <summary>
        /// Replaces the port object; the two stop bits set in the constructor apply only to the
        /// first one.
        /// </summary>
        public void SetSerial(SerialPort port)
        {
            serialPort1 = port;
        }

        #endregion

        /// <summary>
        /// Creates each control, sets its position and text, wires the button Click handlers and
        /// adds it to the page.
        /// </summary>
        private void InitializeComponent()
        {
            this.eraseProgBtn = new System.Windows.Forms.Button();
            this.usrProgBtn = new System.Windows.Forms.Button();
            this.resetBtn = new System.Windows.Forms.Button();
            this.opnFileBtn = new System.Windows.Forms.Button();
            this.clearBtn = new System.Windows.Forms.Button();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.eraseBtn = new System.Windows.Forms.Button();
            this.prgrmBtn = new System.Windows.Forms.Button();
            this.execProgBtn = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.stsLabel = new System.Windows.Forms.Label();
            this.switchToBldr = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar1 = new System.Windows.Forms.ToolStripProgressBar();

            //eraseProgBtn
            //
            this.eraseProgBtn.Location = new System.Drawing.Point(464, 173);
            this.eraseProgBtn.Name = "eraseProgBtn";
            this.eraseProgBtn.Size = new System.Drawing.Size(112, 46);
            this.eraseProgBtn.TabIndex = 0;
            this.eraseProgBtn.Text = "Erase and Program";
            this.eraseProgBtn.UseVisualStyleBackColor = true;
            this.eraseProgBtn.Click += new System.EventHandler(this.eraseProgBtn_Click);
            this.Controls.Add(this.eraseProgBtn);
            // 
            // usrProgBtn
            // 
            this.usrProgBtn.Location = new System.Drawing.Point(464, 241);
            this.usrProgBtn.Name = "usrProgBtn";
            this.usrProgBtn.Size = new System.Drawing.Size(112, 46);
            this.usrProgBtn.TabIndex = 1;
            this.usrProgBtn.Text = "Switch to User Program";
            this.usrProgBtn.UseVisualStyleBackColor = true;
            this.usrProgBtn.Click += new System.EventHandler(this.usrProgBtn_Click);
            this.Controls.Add(this.usrProgBtn);
            // 
            // resetBtn
            // 
            this.resetBtn.Location = new System.Drawing.Point(464, 305);
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.Size = new System.Drawing.Size(112, 46);
            this.resetBtn.TabIndex = 3;
            this.resetBtn.Text = "Reset Controller";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new System.EventHandler(this.resetBtn_Click);
            this.Controls.Add(this.resetBtn);
            // 
            // opnFileBtn
            // 
            this.opnFileBtn.Location = new System.Drawing.Point(464, 112);
            this.opnFileBtn.Name = "opnFileBtn";
            this.opnFileBtn.Size = new System.Drawing.Size(112, 44);
            this.opnFileBtn.TabIndex = 4;
            this.opnFileBtn.Text = "Open Hex File";
            this.opnFileBtn.UseVisualStyleBackColor = true;
            this.opnFileBtn.Click += new System.EventHandler(this.opnFileBtn_Click);
            this.Controls.Add(this.opnFileBtn);
            // 
            // clearBtn
            // 
            this.clearBtn.Location = new System.Drawing.Point(24, 337);
            this.clearBtn.Name = "clearBtn";
            this.clearBtn.Size = new System.Drawing.Size(75, 23);
            this.clearBtn.TabIndex = 5;
            this.clearBtn.Text = "Clear";
            this.clearBtn.UseVisualStyleBackColor = true;
            this.clearBtn.Click += new System.EventHandler(this.clearBtn_Click);
            this.Controls.Add(this.clearBtn);
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(24, 62);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(405, 243);
            this.richTextBox1.TabIndex = 6;
            this.richTextBox1.Text = "";
            this.Controls.Add(this.richTextBox1);
            // 
            // eraseBtn
            // 
            this.eraseBtn.Location = new System.Drawing.Point(121, 337);
            this.eraseBtn.Name = "eraseBtn";
            this.eraseBtn.Size = new System.Drawing.Size(75, 23);
            this.eraseBtn.TabIndex = 7;
            this.eraseBtn.Text = "Erase All";
            this.eraseBtn.UseVisualStyleBackColor = true;
            this.eraseBtn.Click += new System.EventHandler(this.eraseBtn_Click);
            this.Controls.Add(this.eraseBtn);
            // 
            // prgrmBtn
            // 
            this.prgrmBtn.Location = new System.Drawing.Point(225, 337);
            this.prgrmBtn.Name = "prgrmBtn";
            this.prgrmBtn.Size = new System.Drawing.Size(75, 23);
            this.prgrmBtn.TabIndex = 8;
            this.prgrmBtn.Text = "Program";
            this.prgrmBtn.UseVisualStyleBackColor = true;
            this.prgrmBtn.Click += new System.EventHandler(this.prgrmBtn_Click);
            this.Controls.Add(this.prgrmBtn);
            // 
            // execProgBtn
            // 
            this.execProgBtn.Location = new System.Drawing.Point(313, 337);
            this.execProgBtn.Name = "execProgBtn";
            this.execProgBtn.Size = new System.Drawing.Size(116, 23);
            this.execProgBtn.TabIndex = 9;
            this.execProgBtn.Text = "Execute user prog";
            this.execProgBtn.UseVisualStyleBackColor = true;
            this.execProgBtn.Click += new System.EventHandler(this.execProgBtn_Click);
            this.Controls.Add(this.execProgBtn);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(26, 376);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "Status:";
            this.Controls.Add(label3);
            // 
            // stsLabel
            // 
            this.stsLabel.AutoSize = true;
            this.stsLabel.Location = new System.Drawing.Point(87, 376);
            this.stsLabel.Name = "stsLabel";
            this.stsLabel.Size = new System.Drawing.Size(40, 13);
            this.stsLabel.TabIndex = 13;
            this.stsLabel.Text = "-----------";
            this.Controls.Add(stsLabel);
            // 
            // switchToBldr
            // 
            this.switchToBldr.Location = new System.Drawing.Point(464, 62);
            this.switchToBldr.Name = "switchToBldr";
            this.switchToBldr.Size = new System.Drawing.Size(112, 44);
            this.switchToBldr.TabIndex = 11;
            this.switchToBldr.Text = "Switch to Bootloader Mode";
            this.switchToBldr.UseVisualStyleBackColor = true;
            this.switchToBldr.Click += new System.EventHandler(this.switchToBldr_Click);
            this.Controls.Add(this.switchToBldr);
            //
            // statusstrip
            //
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.progressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(3, 447);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(609, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 10;
            this.statusStrip1.Text = "statusStrip1";
            this.Controls.Add(this.statusStrip1);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(91, 17);
            this.toolStripStatusLabel1.Text = "Flashing Progress";
            // 
            // progressBar1
            // 
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(500, 16);
        }
    }
}
