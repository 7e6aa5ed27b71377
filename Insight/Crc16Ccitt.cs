/*
 * Computes a 16-bit CRC with a 256-entry lookup table built once in the constructor for polynomial
 * 0x1021, processing bytes most significant bit first. Every overload funnels into the
 * four-argument ComputeChecksum, and those without a seed use 0xFFFF.
 */
using System;

namespace Insight
{
    internal class Crc16Ccitt
    {
        const ushort DEFAULT_SEED_VALUE = 0xFFFF;
        ushort[] table = new ushort[256];
        ushort value;
        const ushort poly = 4129;

        public Crc16Ccitt()
        {
            ushort temp, a;
            for (int i = 0; i < table.Length; ++i)
            {
                temp = 0;
                // The index byte sits in the top 8 bits, so after eight shifts table[i] is the CRC
                // of byte i with a zero starting register.
                a = (ushort)(i << 8);
                for (int j = 0; j < 8; ++j)
                {
                    if (((temp ^ a) & 0x8000) != 0)
                    {
                        temp = (ushort)((temp << 1) ^ poly);
                    }
                    else
                    {
                        temp <<= 1;
                    }
                    a <<= 1;
                }
                table[i] = temp;
            }
        }

        public ushort ComputeChecksum(byte[] bytes)
        {
            return ComputeChecksum(bytes, bytes.Length);
        }

        public ushort ComputeChecksum(ushort seed, byte[] bytes)
        {
            return ComputeChecksum(seed, bytes, bytes.Length);
        }

        public ushort ComputeChecksum(byte[] bytes, int length)
        {
            return ComputeChecksum(bytes, 0, length);
        }

        public ushort ComputeChecksum(ushort seed, byte[] bytes, int length)
        {
            return ComputeChecksum(seed, bytes, 0, length);
        }

        public ushort ComputeChecksum(byte[] bytes, int startIndex, int length)
        {
            return ComputeChecksum(DEFAULT_SEED_VALUE, bytes, startIndex, length);
        }

        public ushort ComputeChecksum(ushort seed, byte[] bytes, int startIndex, int length)
        {
            ushort crc = seed;
            // A zero length returns the seed unchanged; a range past the array end throws
            // IndexOutOfRangeException.
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                // With seed 0xFFFF and data byte 0x00, the index is 0xFF ^ 0x00 = 0xFF; the low
                // register byte shifts up and the ushort cast drops the overflow.
                crc = (ushort)((crc << 8) ^ table[(((crc >> 8) ^ (0xff & bytes[i])))]);
            }
            return crc;
        }

        public byte[] ComputeChecksumBytes(byte[] bytes)
        {
            // The two bytes come out in the machine's byte order, as BitConverter.IsLittleEndian
            // reports.
            return BitConverter.GetBytes(ComputeChecksum(bytes));
        }
    }
}
