using System;
using System.Collections.Generic;
using System.Text;

//
// This class implements the OBDAVIO atomic file write service.
// It packages up message payloads needed to request and receive responses to
// atomic file write service requests for BACnet files.
//
// More details can be found in chapter 5 of the PMOD manual: 300/400 Series
// LonWorks Property Manager Data and Object Definitions (EAV98579).
//

namespace Insight
{
    //
    // Atomic write file service content
    //
    // Request payload
    //
    // The request payload is organized as follows:
    //   4-byte BACnet file instance
    //   4-byte file start position in bytes
    //   4-byte data length in bytes
    //   N-bytes of data
    //
    // Response payload
    //
    // The response payload is organized as follows:
    //   16-bit error code
    //
    // More details can be found in chapter 5 of the PMOD manual: 300/400 Series
    // LonWorks Property Manager Data and Object Definitions (EAV98579).
    //

    class ObdavioAtomicWriteFile
    {
        private ObdavioBACnetObjectInstance objInst;
        private int fileStartPosition;
        private byte[] data;

        public ObdavioAtomicWriteFile(ObdavioBACnetObjectInstance objInst, int fileStartPosition, byte[] data)
        {
            this.objInst = objInst;
            this.fileStartPosition = fileStartPosition;
            this.data = data;
        }


        //
        // Create a request payload
        //

        public byte[] requestPayload()
        {
            // 12-byte header followed by the data itself; data must not be null.
            byte[] payload = new byte[12 + data.Length];

            BitConverter.GetBytes((int)this.objInst).CopyTo(payload, 0);
            BitConverter.GetBytes((int)this.fileStartPosition).CopyTo(payload, 4);
            // The length field is taken from the array, so it always matches the data copied after
            // it.
            BitConverter.GetBytes((int)this.data.Length).CopyTo(payload, 8);
            this.data.CopyTo(payload, 12);

            return payload;
        }


        //
        // Process response payload
        //

        public ObdavioErrorCode responsePayload(byte[] payload)
        {
            if (payload == null)
            {
                throw new TCSbusException("Invalid response payload");
            }
            else if (payload.Length != 2)
            {
                // The response must be exactly the 16-bit error code.
                throw new TCSbusException("Unexpected atomic write file response payload length: " + payload.Length);
            }

            return (ObdavioErrorCode)BitConverter.ToUInt16(payload, 0);
        }
    }
}
