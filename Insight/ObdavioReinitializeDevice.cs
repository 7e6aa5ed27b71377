using System;
using System.Text;
using static BACnet.BACnetEnums;

namespace Insight
{
    /// <summary>
    /// Request asking a device to enter a reinitialized state, protected by a password.
    /// </summary>
    class ObdavioReinitializeDevice
    {
        BACNET_REINITIALIZED_STATE_OF_DEVICE state;
        string password;

        public ObdavioReinitializeDevice(BACNET_REINITIALIZED_STATE_OF_DEVICE state, string password)
        {
            this.password = password;
            this.state = state;
        }

        /// <summary>
        /// Layout: state as two bytes, password length as two bytes, then the password text. The
        /// buffer and the length field use the password's default-encoding byte count.
        /// </summary>
        public byte[] requestPayload()
        {
            byte[] passwordBytes = Encoding.Default.GetBytes(password);
            byte[] payload = new byte[4 + passwordBytes.Length];
            BitConverter.GetBytes((UInt16)state).CopyTo(payload, 0);
            BitConverter.GetBytes((UInt16)passwordBytes.Length).CopyTo(payload, 2);
            passwordBytes.CopyTo(payload, 4);
            return payload;
        }

        /// <summary>
        /// The reply is only a two-byte error code; any other length throws.
        /// </summary>
        public ObdavioErrorCode responsePayload(byte[] payload)
        {
            if (payload == null)
                throw new TCSbusException("Invalid response payload");

            if (payload.Length != 2)
                throw new TCSbusException("Unexpected reinitialize device response payload length: " + payload.Length);

            return (ObdavioErrorCode)BitConverter.ToUInt16(payload, 0);
        }
    }
}
