/*
 * Loads a firmware file and checks it in stages. The file must exist, be readable and hold at
 * least the 64-byte descriptor. The CRC-16 over the descriptor's first 62 bytes must match the
 * value stored in its last two, and the descriptor revision must be 1. The file length must equal
 * 64 plus the declared image length, and the image CRC must match. A failed stage sets a status
 * message and returns early, leaving IsValid false and the later fields unset; ToString reports
 * either the parsed details or that status.
 */
using System;
using System.IO;
using System.Text;


namespace Insight
{
    class ObdavioFirmwareFile
    {
        /// <summary>
        /// Result text of the load; only shown by ToString when the file is invalid.
        /// </summary>
        private string status;

        private Boolean isValid;
        private string fileName;
        private byte[] fileBytes;
        private byte[] imageData;

        /// <summary>
        /// Descriptor layout as read below: byte 0 revision, 1-15 name, 16-35 version number, 36-39
        /// Unix time stamp, 40 format, 41-42 model, 43-46 image length, 47-48 image CRC, 62-63
        /// descriptor CRC.
        /// </summary>
        const int DESCRIPTOR_SIZE = 64;

        byte structRevision;

        string versionName;
        byte[] versionNumber;
        DateTime versionDatetime;
        /// <summary>
        /// Seconds since the Unix epoch, converted into versionDatetime.
        /// </summary>
        uint unixTimeStamp;

        ObdavioFwImageFormat format;
        ObdavioControllerModel model;
        uint imageLength;
        uint imageCrc;

        ushort descriptorCrc;

        public ushort DescriptorCrc
        {
            get
            {
                return descriptorCrc;
            }

            set
            {
                descriptorCrc = value;
            }
        }

        public UInt32 ImageCrc
        {
            get
            {
                return imageCrc;
            }

            set
            {
                imageCrc = value;
            }
        }

        public UInt32 ImageLength
        {
            get
            {
                return imageLength;
            }

            set
            {
                imageLength = value;
            }
        }

        internal ObdavioControllerModel Model
        {
            get
            {
                return model;
            }

            set
            {
                model = value;
            }
        }

        internal ObdavioFwImageFormat Format
        {
            get
            {
                return format;
            }

            set
            {
                format = value;
            }
        }

        public DateTime VersionDatetime
        {
            get
            {
                return versionDatetime;
            }

            set
            {
                versionDatetime = value;
            }
        }

        public byte[] VersionNumber
        {
            get
            {
                return versionNumber;
            }

            set
            {
                versionNumber = value;
            }
        }

        public byte StructRevision
        {
            get
            {
                return structRevision;
            }

            set
            {
                structRevision = value;
            }
        }

        public string VersionName
        {
            get
            {
                return versionName;
            }

            set
            {
                versionName = value;
            }
        }
        public byte[] ImageData
        {
            get
            {
                return imageData;
            }

            set
            {
                imageData = value;
            }
        }

        public bool IsValid
        {
            get
            {
                return isValid;
            }

            set
            {
                isValid = value;
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }

            set
            {
                fileName = value;
            }
        }

        public byte[] FileBytes
        {
            get
            {
                return fileBytes;
            }

            set
            {
                fileBytes = value;
            }
        }

        public ObdavioFirmwareFile(string newFileName)
        {
            isValid = false;
            status = "Uninitialized";

            fileName = newFileName;
            if (File.Exists(fileName) == false)
            {
                status = "File not found";
                return;
            }

            try
            {
                FileBytes = File.ReadAllBytes(fileName);
            }
            catch (Exception ex)
            {
                status = "File read failure: " + ex.ToString();
                return;
            }

            if (FileBytes.Length < DESCRIPTOR_SIZE)
            {
                status = "File too short for descriptor";
                return;
            }

            // The descriptor CRC is checked before any field is used, so a corrupt header is
            // rejected first; only the revision byte is read ahead of the comparison.
            Crc16Ccitt crccalc = new Crc16Ccitt();

            // The checksum covers bytes 0-61; the stored CRC sits in the last two descriptor
            // bytes.
            UInt16 CrcDescCalc = crccalc.ComputeChecksum(FileBytes, (DESCRIPTOR_SIZE - 2));
            descriptorCrc = BitConverter.ToUInt16(FileBytes, (DESCRIPTOR_SIZE - 2));

            structRevision = FileBytes[0];
            if (CrcDescCalc != descriptorCrc)
            {
                status = "File descriptor invalid";
                return;
            }

            if (structRevision != 1)
            {
                status = "Unknown file descriptor revision (" + structRevision.ToString() + ")";
                return;
            }

            versionNumber = new byte[20];
            Array.Copy(FileBytes, 16, versionNumber, 0, 20);

            // The name takes up to 15 bytes, with trailing zero padding removed.
            versionName = System.Text.Encoding.Default.GetString(FileBytes, 1, 15).TrimEnd('\0'); // Max 15 characters

            format = (ObdavioFwImageFormat)FileBytes[40];

            model = (ObdavioControllerModel)BitConverter.ToUInt16(FileBytes, 41);

            unixTimeStamp = BitConverter.ToUInt32(FileBytes, 36);

            // Image length is the four bytes directly after the two-byte model.
            imageLength = BitConverter.ToUInt32(FileBytes, 43);


            imageCrc = BitConverter.ToUInt16(FileBytes, 47);

            // To convert the unix time stamp to DateTime
            DateTime time1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
            // Example: a stamp of 86400 gives a moment exactly one day after the epoch.
            versionDatetime = time1970.AddSeconds(unixTimeStamp).ToUniversalTime();

            // The file must hold exactly the declared image after the descriptor; extra or missing
            // bytes both fail. A header declaring 1000 bytes needs a 1064-byte file.
            if (FileBytes.Length != (DESCRIPTOR_SIZE + imageLength))
            {
                status = "File invalid; insufficient data";
                return;
            }

            // The image is copied out so its CRC is computed over the image alone, without the
            // descriptor.
            imageData = new byte[imageLength];
            Array.Copy(FileBytes, DESCRIPTOR_SIZE, imageData, 0, (int)imageLength);

            // The same CRC-16 calculator is reused here, over the whole image.
            if (crccalc.ComputeChecksum(imageData) != imageCrc)
            {
                status = "File image invalid";
                return;
            }

            status = "File loaded";
            isValid = true;
        }

        /// <summary>
        /// Valid files list name, model, version name, date, total file size, version bytes as
        /// hyphen-separated hex, format, image length and revision. Invalid files return the status
        /// message.
        /// </summary>
        public override string ToString()
        {
            string retString;

            if(isValid)
            {
                retString = "File:\t" + fileName +  "\nModel:\t" + model +
                "\nVersion:\t" + versionName + "\nDate:\t" + versionDatetime.ToString() + 
                "\nSize:\t" + fileBytes.Length + " bytes\n" +
                "\nVersion ID:\t" + BitConverter.ToString(versionNumber) +  "\nFormat:\t" + format + "\nImage Length:\t" + imageLength +
                "\nHeader Revision:\t" + structRevision;
            }
            else
            {
                retString = status;
            }
            return retString;

        }

    }
}
