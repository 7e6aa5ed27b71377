/*
 * Builds the request bytes for reading one property of one object and decodes the reply into a
 * .NET value. The caller constructs it with the target, sends requestPayload(), and passes the
 * reply bytes to responsePayload(). That method also records the device's error code and reported
 * data type in the public fields. Numbers go through BitConverter, so their byte order is the
 * host's. Malformed replies, device errors and unsupported types all surface as TCSbusException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static BACnet.BACnetEnums;

namespace Insight
{
    class ObdavioReadProperty
    {
        /// <summary>
        /// Array index that selects the whole property rather than one element; the two-argument
        /// constructor sends this.
        /// </summary>
        public const UInt32 BACNET_ARRAY_INDEX_ALL = 0xffffffff;

        ObdavioBACnetObjectInstance objInst;
        BACNET_PROPERTY_ID propId;
        UInt32 arrayIdx;
        /// <summary>
        /// responsePayload fills this before it checks for failure, so after a TCSbusException for
        /// a device error the caller can still read which code came back.
        /// </summary>
        public ObdavioErrorCode errorCode = ObdavioErrorCode.NO_ERR;
        public BACNET_APPLICATION_TAG dataType;

        public ObdavioReadProperty(ObdavioBACnetObjectInstance objInst, BACNET_PROPERTY_ID propId) :
            this(objInst, propId, BACNET_ARRAY_INDEX_ALL)
        {
        }

        public ObdavioReadProperty(ObdavioBACnetObjectInstance objInst, BACNET_PROPERTY_ID propId, UInt32 arrayIdx)
        {
            this.objInst = objInst;
            this.propId = propId;
            this.arrayIdx = arrayIdx;
        }

        public byte[] requestPayload()
        {
            // Fixed 12-byte layout, four bytes per field: object instance at offset 0, property id
            // at 4 and array index at 8.
            byte[] payload = new byte[12];
            BitConverter.GetBytes((UInt32)objInst).CopyTo(payload, 0);
            BitConverter.GetBytes((UInt32)propId).CopyTo(payload, 4);
            BitConverter.GetBytes(arrayIdx).CopyTo(payload, 8);
            return payload;
        }

        public Object responsePayload(byte[] payload)
        {
            if (payload == null)
                throw new TCSbusException("Invalid response payload");

            // A reply must hold at least the 4-byte header: error code in bytes 0-1 and data type
            // in byte 2, with the value starting at byte 4.
            if (payload.Length < 4)
                throw new TCSbusException("Unexpected read property response payload length: " + payload.Length);

            errorCode = (ObdavioErrorCode)BitConverter.ToUInt16(payload, 0);
            dataType = (BACNET_APPLICATION_TAG)payload[2];
            if (errorCode != ObdavioErrorCode.NO_ERR)
                throw new TCSbusException("Read property error: " + errorCode.ToString(), errorCode);
            switch (dataType)
            {
                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING:
                    // Everything after the header is decoded as text in the default encoding, so a
                    // 4-byte reply yields an empty string.
                    return Encoding.Default.GetString(payload, 4, payload.Length - 4);

                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_REAL:
                    // Fixed-size types demand an exact length of 4 header bytes plus the value, so
                    // a four-byte number needs exactly 8 bytes.
                    if (payload.Length != 8)
                        throw new TCSbusException("Unexpected read property response payload length: " + payload.Length);
                    return BitConverter.ToSingle(payload, 4);

                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT:
                    if (payload.Length != 8)
                        throw new TCSbusException("Unexpected read property response payload length: " + payload.Length);
                    return BitConverter.ToUInt32(payload, 4);

                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_SIGNED_INT:
                    if (payload.Length != 8)
                        throw new TCSbusException("Unexpected read property response payload length: " + payload.Length);
                    return BitConverter.ToInt32(payload, 4);

                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED:
                    if (payload.Length != 8)
                        throw new TCSbusException("Unexpected read property response payload length: " + payload.Length);
                    return BitConverter.ToUInt32(payload, 4);

                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BOOLEAN:
                    if (payload.Length != 5)
                        throw new TCSbusException("Unexpected read property response payload length: " + payload.Length);
                    // One value byte, where any non-zero byte reads as true.
                    return (payload[4] != 0);

                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_DATE:
                    if (payload.Length != 9)
                        throw new TCSbusException("Unexpected read property response payload length: " + payload.Length);
                    // The year is two bytes at offset 4, followed by one byte each for month and
                    // day; impossible values such as month 0 make the DateTime constructor throw
                    // ArgumentOutOfRangeException.
                    int year = BitConverter.ToUInt16(payload, 4);
                    int month = payload[6];
                    int day = payload[7];
                    int dayOfWeek = payload[8];
                    return new DateTime(year, month, day);

                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_TIME:
                    if (payload.Length != 8)
                        throw new TCSbusException("Unexpected read property response payload length: " + payload.Length);
                    int hour = payload[4];
                    int minute = payload[5];
                    int second = payload[6];
                    int hundredths = payload[7];
                    // Only the time of day carries meaning here; the date part is fixed at 1
                    // January 2000.
                    return new DateTime(2000, 1, 1, hour, minute, second);

                case BACNET_APPLICATION_TAG.SRVBN_TAG_DATETIME:
                    if (payload.Length != 14)
                        throw new TCSbusException("Unexpected read property response payload length: " + payload.Length);
                    // Same date layout as the DATE case in bytes 4-8, with hour, minute and second
                    // taken from bytes 10-12.
                    year = BitConverter.ToUInt16(payload, 4);
                    month = payload[6];
                    day = payload[7];
                    dayOfWeek = payload[8];
                    hour = payload[10];
                    minute = payload[11];
                    second = payload[12];
                    hundredths = payload[13];
                    return new DateTime(year, month, day, hour, minute, second);

                // Any other tag is rejected, including NULL, which the write side accepts.
                default:
                    throw new TCSbusException("Read property: unknown datatype: " + dataType.ToString());
            }
        }
    }
}
