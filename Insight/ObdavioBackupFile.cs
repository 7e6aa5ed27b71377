/*
 * Loads a controller database backup file and checks it in stages: a CRC-16 over the 16-byte
 * header, then the header fields, then a declared length that must equal the file size, then a CRC
 * over the image data that follows the header. LoadFile must be called after construction; if any
 * stage fails, isValid stays false and status keeps the reason, which ToString returns in place of
 * the summary. SaveToDisk writes FileBytes back to the same file name.
 */
using System;
using System.IO;

//
// This class loads a standard Metasys OBDAVIO database format.
//
// More details can be found in chapter 4 of the PMOD manual: 300/400 Series
// LonWorks Property Manager Data and Object Definitions (EAV98579).
//

namespace Insight
{
    class ObdavioBackupFile
    {
        /// <summary>
        /// Header layout as read below, with BitConverter in host byte order: byte 0 property
        /// manager version, byte 1 database version, bytes 2-3 flags and model, bytes 4-7 write
        /// count, bytes 8-11 total file length, bytes 12-13 data CRC, bytes 14-15 header CRC.
        /// </summary>
        const int HEADER_SIZE = 16;

        /// <summary>
        /// Why the last LoadFile or SaveToDisk failed, or "File loaded" after success; it is
        /// private and is shown only through ToString.
        /// </summary>
        private string status;

        //
        // Parsed file properties
        //

        private bool isValid;
        private string fileName;
        private byte[] fileBytes;
        private byte[] imageData;
        private byte propertyManagerVersion;
        private byte databaseVersion;
        private bool writeProtect;
        private ObdavioControllerModel model;
        private UInt32 writeCount;
        private UInt32 length;
        private UInt32 databaseCrc;
        private UInt32 headerCrc;

        #region Accessor Methods for Fields Defined Above

        /// <summary>
        /// These setters only assign the fields; they do not recheck or rewrite FileBytes, so
        /// changing a value here does not change what SaveToDisk writes.
        /// </summary>
        public byte[] ImageData
        {
            get { return imageData; }
            set { imageData = value; }
        }

        public bool IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public byte[] FileBytes
        {
            get { return fileBytes; }
            set { fileBytes = value; }
        }

        public byte PropertyManagerVersion
        {
            get { return propertyManagerVersion; }
            set { propertyManagerVersion = value; }
        }

        public byte DatabaseVersion
        {
            get { return databaseVersion; }
            set { databaseVersion = value; }
        }

        public bool WriteProtect
        {
            get { return writeProtect; }
            set { writeProtect = value; }
        }

        internal ObdavioControllerModel Model
        {
            get { return model; }
            set { model = value; }
        }

        public uint WriteCount
        {
            get { return writeCount; }
            set { writeCount = value; }
        }

        public uint Length
        {
            get { return length; }
            set { length = value; }
        }

        public uint DatabaseCrc
        {
            get { return databaseCrc; }
            set { databaseCrc = value; }
        }

        public uint HeaderCrc
        {
            get { return headerCrc; }
            set { headerCrc = value; }
        }
        #endregion


        //
        // Constructor and methods for parsing a backup file
        //

        public ObdavioBackupFile(string newFileName)
        {
            this.isValid = false;
            this.status = "Uninitialized";
            this.fileName = newFileName;
        }

        public void LoadFile()
        {
            ushort[] computedChecksum = new ushort[1];

            if (!File.Exists(fileName))
            {
                status = "File not found";
                return;
            }

            try
            {
                // Read errors are caught and turned into a status message, so LoadFile throws no
                // file errors to its caller.
                FileBytes = File.ReadAllBytes(fileName);
            }
            catch (Exception e)
            {
                status = "File read failure: " + e.ToString();
                return;
            }

            if (FileBytes.Length < HEADER_SIZE)
            {
                status = "File too short";
                return;
            }

            //
            // The computed checksum must match the header checksum before
            // continuing parsing the file
            //

            Crc16Ccitt obdavioCrc16 = new Crc16Ccitt();
            
            // The header CRC covers the bytes before its own two: HEADER_SIZE - 2 = 14 is passed
            // as the count, and the stored value is read from offset 14.
            computedChecksum[0] = obdavioCrc16.ComputeChecksum(FileBytes, (HEADER_SIZE - 2));
            headerCrc = BitConverter.ToUInt16(FileBytes, 14);
            // This byte is stored before the header check, so it is set even when the header is
            // then rejected.
            this.propertyManagerVersion = FileBytes[0];

            if (computedChecksum[0] != headerCrc)
            {
                status = "File header invalid";
                return;
            }
            this.databaseVersion = FileBytes[1];

            UInt32 tmp = BitConverter.ToUInt16(FileBytes, 2);
            this.writeProtect = (tmp & (1 << 0)) == (1 << 0);
            // Bit 0 is the write-protect flag and bits 2-15 the model; for example flags 0x0015
            // give writeProtect true and model (0x0014 >> 2) = 5. Bit 1 is not read.
            this.Model = (ObdavioControllerModel)((tmp & 0xFFFC) >> 2);
            this.writeCount = BitConverter.ToUInt32(FileBytes, 4);
            this.length = BitConverter.ToUInt32(FileBytes, 8);
            this.databaseCrc = BitConverter.ToUInt16(FileBytes, 12);

            // The length field counts the whole file, header included; for example a 1040-byte
            // file must declare 1040, which leaves 1024 bytes of image data.
            if (FileBytes.Length != this.length)
            {
                status = "File invalid; insufficient data";
                return;
            }

            // The earlier checks make length equal to a file size of at least 16, so the image
            // size is never negative.
            this.imageData = new byte[this.length - HEADER_SIZE];
            Array.Copy(FileBytes, HEADER_SIZE, imageData, 0, this.length - HEADER_SIZE);

            // The second CRC covers only the image bytes, not the header.
            if (obdavioCrc16.ComputeChecksum(this.imageData) != this.databaseCrc)
            {
                this.status = "File data invalid";
                return;
            }

            this.status = "File loaded";
            this.isValid = true;
        }

        public void SaveToDisk()
        {
            try
            {
                File.WriteAllBytes(fileName, fileBytes);
            }
            catch (Exception e)
            {
                status = "File write failure: " + e.ToString();
                // The status is recorded and the exception is rethrown, so the caller must handle
                // write failures, unlike read failures in LoadFile.
                throw;
            }
        }

        public override string ToString()
        {
            String ret;

            if (this.isValid)
            {
                // The size line uses the actual byte count, while DB Length shows the header's
                // length field; a valid file has passed the check that makes them equal.
                ret = "File:\t" + this.fileName + "\n" +
                    "Model:\t" + this.Model.ToString() + "\n" +
                    "Version:\t" + this.databaseVersion.ToString() + "\n" +
                    "Size:\t" + this.fileBytes.Length.ToString() + " bytes\n" +
                    "\n" +
                    "Write Protect:\t" + this.writeProtect.ToString() + "\n" +
                    "Write Count:\t" + this.writeCount.ToString() + "\n" +
                    "DB Length:\t" + this.length.ToString() + "\n" +
                    "DB Version:\t" + this.propertyManagerVersion.ToString();
            }
            else
            {
                ret = this.status;
            }

            return ret;
        }
    }
}
