/*
 * Encodes a write of one typed value to one object property and decodes the device's two-byte
 * status reply. The request is assembled in a scratch buffer and then trimmed to the header plus
 * the value. The value's length goes into the header so the receiver knows where the value ends.
 * Numbers use BitConverter in host byte order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static BACnet.BACnetEnums;

namespace Insight
{
    class ObdavioWriteProperty
    {
        public const UInt32 BACNET_ARRAY_INDEX_ALL = 0xffffffff;

        ObdavioBACnetObjectInstance objInst;
        BACNET_PROPERTY_ID propId;
        object value;
        UInt32 arrayIdx;
        int priority;

        public BACNET_APPLICATION_TAG dataType;

        public ObdavioWriteProperty(ObdavioBACnetObjectInstance objInst, BACNET_PROPERTY_ID propId, BACNET_APPLICATION_TAG dataType, object value, UInt32 arrayIdx, int priority)
        {
            this.objInst = objInst;
            this.propId = propId;
            this.dataType = dataType;
            this.value = value;
            this.arrayIdx = arrayIdx;
            this.priority = priority;
        }

        /// <summary>
        /// Writes the whole property (array index all ones) at priority 0.
        /// </summary>
        public ObdavioWriteProperty(ObdavioBACnetObjectInstance objInst, BACNET_PROPERTY_ID propId, BACNET_APPLICATION_TAG dataType, object value) :
            this(objInst, propId, dataType, value, BACNET_ARRAY_INDEX_ALL, 0)
        {
        }

        public byte[] requestPayload()
        {
            // Scratch buffer; an encoded string must fit in the 984 bytes after the 16-byte
            // header, or CopyTo throws.
            byte[] payload = new byte[1000];
            // Header layout: object instance at 0-3, property at 4-7, array index at 8-11,
            // priority byte 12, type byte 13, value length at 14-15, and the value from 16.
            // dataLen starts at 4 for the four-byte numeric types.
            int dataOffset = 16;
            int dataLen = 4;
            BitConverter.GetBytes((UInt32)objInst).CopyTo(payload, 0);
            BitConverter.GetBytes((UInt32)propId).CopyTo(payload, 4);
            BitConverter.GetBytes(arrayIdx).CopyTo(payload, 8);
            payload[12] = (Byte)priority;
            payload[13] = (byte)dataType;

            switch (dataType)
            {
                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING:
                    Encoding.Default.GetBytes((string)value).CopyTo(payload, dataOffset);
                    dataLen = Encoding.Default.GetBytes((string)value).Length;
                    break;

                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_REAL:
                    // Each cast unboxes value, so value must hold exactly that type; for example,
                    // a boxed double passed as REAL throws InvalidCastException.
                    BitConverter.GetBytes((float)value).CopyTo(payload, dataOffset);
                    break;

                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT:
                    BitConverter.GetBytes((UInt32)value).CopyTo(payload, dataOffset);
                    break;

                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_SIGNED_INT:
                    BitConverter.GetBytes((Int32)value).CopyTo(payload, dataOffset);
                    break;

                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED:
                    BitConverter.GetBytes((UInt32)value).CopyTo(payload, dataOffset);
                    break;

                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BOOLEAN:
                    // Convert.ToByte turns true into 1 and false into 0, and the value is one byte
                    // long.
                    payload[dataOffset] = Convert.ToByte(value);
                    dataLen = 1;
                    break;

                case BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_NULL:
                    // NULL carries no value bytes, giving a 16-byte request with a length field of
                    // 0.
                    dataLen = 0;
                    break;

                default:
                    throw new TCSbusException("Unsupported write property data type: " + dataType.ToString());
            }

            BitConverter.GetBytes((UInt16)dataLen).CopyTo(payload, 14);
            // Example: a BOOLEAN write returns 16 + 1 = 17 bytes.
            int copyLen = dataOffset + dataLen;
            byte[] bytes = new byte[copyLen];
            Array.Copy(payload, bytes, copyLen);
            return bytes;
        }

        public ObdavioErrorCode responsePayload(byte[] payload)
        {
            if (payload == null)
                throw new TCSbusException("Invalid response payload");

            if (payload.Length != 2)
                throw new TCSbusException("Unexpected write property response payload length: " + payload.Length);

            return (ObdavioErrorCode)BitConverter.ToUInt16(payload, 0);
        }
    }
}
