/*
 * Holds a controller's version and type strings, taken from entries 0 and 1 of a read response,
 * and turns the type into an unsigned number.
 */
using System;
using System.Collections.Generic;

namespace Insight
{
    class ControllerID
    {
        public string type;
        public string version;

        public ControllerID(Dictionary<int, object> readResponse)
        {
            this.version = (string)readResponse[0];
            this.type = (string)readResponse[1];
        }

        public UInt32 getTypeValue()
        {
            // Integer style allows surrounding whitespace and a sign; text that is not a number,
            // or is out of range for UInt32, throws.
            return UInt32.Parse(this.type, System.Globalization.NumberStyles.Integer);
        }
    }
}
