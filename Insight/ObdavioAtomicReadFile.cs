using System;
using System.Collections.Generic;
using System.Text;

//
// This class implements the OBDAVIO atomic file read service.
// It packages up message payloads needed to request and receive responses to
// atomic file read service requests for BACnet files.
//
// More details can be found in chapter 5 of the PMOD manual: 300/400 Series
// LonWorks Property Manager Data and Object Definitions (EAV98579).
//

namespace Insight
{
    //
    // Atomic read file response content (everything after the error code)
    //
    // The response payload is organized as follows:
    //   16-bit end of file indicator (1 = EOF, 0 = not EOF)
    //   16-bit reserved
    //   32-bit file data length in bytes of the subsequently supplied data
    //   N-bytes of data
    //
    // More details can be found in chapter 5 of the PMOD manual: 300/400 Series
    // LonWorks Property Manager Data and Object Definitions (EAV98579).
    //

    class ObdavioAtomicReadFileResponse
    {
        /// <summary>
        /// Raw code from the response, cast without checking that it is a defined ObdavioErrorCode
        /// value.
        /// </summary>
        public ObdavioErrorCode errorCode;
        public bool endOfFile;
        public byte[] data;

        public ObdavioAtomicReadFileResponse(
            ObdavioErrorCode errorCode,
            bool endOfFile,
            byte[] data)
        {
            this.errorCode = errorCode;
            this.endOfFile = endOfFile;
            this.data = data;
        }
    }


    //
    // Atomic read file service content
    //
    // Request payload
    //
    // The request payload is organized as follows:
    //   4-byte BACnet file instance
    //   4-byte file start position in bytes
    //   4-byte data length to attempt to retrieve in bytes
    //
    // Response payload (see ObdavioAtomicReadFileResponse above)
    //
    // More details can be found in chapter 5 of the PMOD manual: 300/400 Series
    // LonWorks Property Manager Data and Object Definitions (EAV98579).
    //

    class ObdavioAtomicReadFile
    {
        private ObdavioBACnetObjectInstance objInst;
        private int fileStartPosition;
        private int numBytes;

        public ObdavioAtomicReadFile(ObdavioBACnetObjectInstance objInst, int fileStartPosition, int numBytes)
        {
            this.objInst = objInst;
            this.fileStartPosition = fileStartPosition;
            this.numBytes = numBytes;
        }


        //
        // Create a request payload
        //

        public byte[] requestPayload()
        {
            // Three 4-byte fields; BitConverter uses machine byte order, which is little-endian on
            // the Windows targets.
            byte[] payload = new byte[12];

            BitConverter.GetBytes((int)this.objInst).CopyTo(payload, 0);
            BitConverter.GetBytes((int)this.fileStartPosition).CopyTo(payload, 4);
            BitConverter.GetBytes((int)this.numBytes).CopyTo(payload, 8);

            return payload;
        }


        //
        // Process response payload
        //

        public ObdavioAtomicReadFileResponse responsePayload(byte[] payload)
        {
            UInt16 errorCode;
            bool endOfFile;
            UInt32 length;
            byte[] data;

            if (payload == null)
            {
                throw new TCSbusException("Invalid response payload");
            }
            else if (payload.Length < 8)
            {
                // Anything shorter than 8 bytes cannot hold the 8-byte header.
                throw new TCSbusException("Unexpected atomic read file response header length: " + payload.Length.ToString());
            }

            // PMOD docs don't say it, but it's safe to assume this will
            // always decode to either zero or one
            errorCode = BitConverter.ToUInt16(payload, 0);
            // Only the low byte of the 16-bit EOF field is looked at.
            endOfFile = payload[2] == 1;
            length = BitConverter.ToUInt32(payload, 4);

            // The declared length must exactly match the bytes that follow; for example 8 + 100 =
            // 108 bytes in total.
            if (payload.Length != (8 + length))
            {
                throw new TCSbusException("Unexpected atomic read file response payload length: " + payload.Length.ToString());
            }

            data = new byte[length];
            // Header bytes are skipped; the data starts at offset 8.
            Array.Copy(payload, 8, data, 0, length);

            return new ObdavioAtomicReadFileResponse((ObdavioErrorCode)errorCode, endOfFile, data);
        }
    }
}
