using System;
using System.Globalization;

namespace Insight
{
    /// <summary>
    /// Formats and checks the ASCII protocol: frame checksums, reply checks, position masks,
    /// sign-magnitude data words, scaling between raw and display ranges, times and IEEE floats.
    /// </summary>
    class ValueFmtr
    {
        /// <summary>
        /// The 8-bit sum of the characters of body as two upper-case hex digits; body is what
        /// follows the start character, so "0Aa0003" gives "95".
        /// </summary>
        public string getCheckSum(string body)
        {
            int sum = 0;
            foreach (char c in body)
            {
                sum += c;
            }
            return (sum & 0xFF).ToString("X2");
        }

        /// <summary>
        /// A reply is a lead character, its data and a two-digit checksum over the data, ended by
        /// CR; "??" stands for any checksum and a bare "A" acknowledges a write. Empty replies,
        /// refusals ("N0x") and replies whose checksum does not match fail.
        /// </summary>
        public bool isValid(string response)
        {
            if (response == null)
            {
                return false;
            }
            string r = response.Trim();
            if (r.Equals("A"))
            {
                return true;
            }
            if (r.Length < 3 || r.StartsWith("N"))
            {
                return false;
            }
            string checksum = r.Substring(r.Length - 2);
            return checksum.Equals("??") || checksum.Equals(getCheckSum(r.Substring(1, r.Length - 3)));
        }

        /// <summary>
        /// A controller address as two upper-case hex digits.
        /// </summary>
        public string getHex(int value)
        {
            return value.ToString("X2");
        }

        /// <summary>
        /// The position mask of a parameter position, 1 shifted left by the position, as four hex
        /// digits: position 4 gives "0010".
        /// </summary>
        public string getValue(int pos)
        {
            return (1 << pos).ToString("X4");
        }

        public string getValue(string pos)
        {
            return getValue(int.Parse(pos.Trim().Trim('"')));
        }

        /// <summary>
        /// A time word (minutes since midnight plus 0x8000, in hex) as "hh:mm"; no data gives an
        /// empty time, as the schedule tab blanks its fields before a read.
        /// </summary>
        public string getTime(string data)
        {
            if (data.Trim().Equals(""))
            {
                return "";
            }
            int minutes = int.Parse(data.Trim(), NumberStyles.HexNumber) & 0x7FFF;
            return (minutes / 60).ToString("00") + ":" + (minutes % 60).ToString("00");
        }

        /// <summary>
        /// Bits lowBit to highBit of data, shifted down to bit 0.
        /// </summary>
        public int getBits(int data, int lowBit, int highBit)
        {
            data %= 1 << (highBit + 1);
            return data >> lowBit;
        }

        /// <summary>
        /// The text of the IEEE single whose bit pattern is the hex text.
        /// </summary>
        public string ConvertHexToSingle(string hex)
        {
            uint bits = uint.Parse(hex.Trim(), NumberStyles.HexNumber);
            return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0).ToString();
        }

        /// <summary>
        /// The bit pattern of the single typed as text, as eight hex digits.
        /// </summary>
        public string ConvertSingleToHex(string value)
        {
            float f = float.Parse(value.Trim());
            return BitConverter.ToUInt32(BitConverter.GetBytes(f), 0).ToString("X8");
        }

        /// <summary>
        /// Scales value from the range fromMin..fromMax onto toMin..toMax: the target range comes
        /// first, so reads pass the scaled bounds first and writes the raw bounds. A differential
        /// value scales by the ratio of the spans alone. toHex gives the rounded result as a data
        /// word (sign-magnitude: bit 15 set for positive values, so 5 is "8005" and -5 "0005");
        /// otherwise round keeps two decimals.
        /// </summary>
        public string scale(string value, double toMin, double toMax, double fromMin, double fromMax, bool toHex, bool round, bool isDiff)
        {
            double result = realScale(double.Parse(value.Trim()), toMin, toMax, fromMin, fromMax, 2, round, isDiff);
            if (toHex)
            {
                int word = (int)Math.Round(result);
                return (word >= 0 ? word | 0x8000 : -word).ToString("X4");
            }
            return result.ToString();
        }

        public string scale(string value, double toMin, double toMax, double fromMin, double fromMax, bool toHex)
        {
            return scale(value, toMin, toMax, fromMin, fromMax, toHex, true, false);
        }

        public string scale(int value, double toMin, double toMax, double fromMin, double fromMax)
        {
            return scale(value.ToString(), toMin, toMax, fromMin, fromMax, false);
        }

        public string scale(string value, string toMin, string toMax, string fromMin, string fromMax, bool toHex, bool round)
        {
            return scale(value, double.Parse(toMin), double.Parse(toMax), double.Parse(fromMin), double.Parse(fromMax), toHex, round, false);
        }

        public string scale(string value, string toMin, string toMax, string fromMin, string fromMax)
        {
            return scale(value, toMin, toMax, fromMin, fromMax, false, true);
        }

        /// <summary>
        /// Scales value as scale does, rounded to decPlaces when round is set.
        /// </summary>
        public double realScale(double value, double toMin, double toMax, double fromMin, double fromMax, int decPlaces, bool round, bool isDiff)
        {
            double ratio = (toMax - toMin) / (fromMax - fromMin);
            double result = isDiff ? value * ratio : (value - fromMin) * ratio + toMin;
            return round ? Math.Round(result, decPlaces) : result;
        }
    }
}
