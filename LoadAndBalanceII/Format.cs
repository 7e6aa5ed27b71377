using System;
using System.Globalization;

namespace LoadAndBalanceII
{
    /// <summary>
    /// The balance part's value formats: data words and scaling between a raw range and the range
    /// a value is shown in, whose bounds are integers times 10^decimals.
    /// </summary>
    static class Format
    {
        /// <summary>
        /// A data word as a number. Words are sign-magnitude: bit 15 set means positive, so "8005"
        /// is 5 and "0005" is -5.
        /// </summary>
        public static int obdavioStringToInt(string word)
        {
            int value = int.Parse(word.Trim(), NumberStyles.HexNumber);
            return (value & 0x8000) == 0x8000 ? value - 0x8000 : -value;
        }

        /// <summary>
        /// A raw value in min..max as shown in scaleMin..scaleMax, rounded to decimals: raw 512 of
        /// 0..1023 shown in 0..1000 with 1 decimal is 50.1. toWord gives it as a data word.
        /// </summary>
        public static string DecimalScale(string raw, double min, double max, double scaleMin, double scaleMax, int decimals, bool toWord, bool isDiff)
        {
            double value = Math.Round(scale(double.Parse(raw), min, max, scaleMin, scaleMax, isDiff) / Math.Pow(10, decimals), decimals);
            return toWord ? word(value) : value.ToString();
        }

        /// <summary>
        /// A shown value back in the raw range, as a data word: 12 mA on 4..20 mA over 0..1023 is
        /// (12-4)/16*1023, about 511, "81FF".
        /// </summary>
        public static string obdavioScale(string value, double scaleMin, double scaleMax, double min, double max, int decimals, bool isDiff)
        {
            return word(scale(double.Parse(value) * Math.Pow(10, decimals), scaleMin, scaleMax, min, max, isDiff));
        }

        /// <summary>
        /// A value in min..max scaled onto scaleMin..scaleMax.
        /// </summary>
        public static double intScale(int value, int scaleMin, int scaleMax, int min, int max)
        {
            return scale(value, min, max, scaleMin, scaleMax, false);
        }

        /// <summary>
        /// A differential value scales by the ratio of the spans alone.
        /// </summary>
        private static double scale(double value, double fromMin, double fromMax, double toMin, double toMax, bool isDiff)
        {
            double ratio = (toMax - toMin) / (fromMax - fromMin);
            return isDiff ? value * ratio : (value - fromMin) * ratio + toMin;
        }

        private static string word(double value)
        {
            int w = (int)Math.Round(value);
            return (w >= 0 ? w | 0x8000 : -w).ToString("X4");
        }
    }
}
