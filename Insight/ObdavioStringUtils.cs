/*
 * Formats a byte count in 1024 steps up to TB with at most one decimal, e.g. 1536 gives "1.5 KB"
 * and 500 gives "500 B".
 */
using System;

namespace Insight
{
    public static class ObdavioStringUtils
    {
        public static string printByteLength(int length)
        {
            String[] suffix = { "B", "KB", "MB", "GB", "TB" };
            int i = 0;
            float f = (float)length;
            while (f >= 1024 && i < suffix.Length - 1)
            {
                ++i;
                f /= 1024;
            }
            return String.Format("{0:0.#} {1}", f, suffix[i]);
        }
    }
}
