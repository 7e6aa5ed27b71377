using System;
using System.Collections;

namespace LoadAndBalanceII {
    /// <summary>
    /// The data class accepts value of a PDC and can be used to set the max, min, and decimal data of a PDC control, 
    /// which normally is fixed in the PDC class. 
    /// </summary>
    class VarRangePDC : RangePDC {
        int rawLow, rawHigh;
        private int lowPos;
        private int highPos;
        private int decPos;
        private string lowCmnd;
        private string highCmnd;
        private string decCmnd;
        private Hashtable pointTable;

        /// <summary>
        /// Shorthand for a non-differential range.
        /// </summary>
        public VarRangePDC(int rlow, int rhigh, string lcmnd, int lpos, string hcmnd, int hpos, string dcmnd, int dpos) : this(rlow,rhigh, lcmnd, lpos, hcmnd, hpos, dcmnd, dpos, false) {
        }
        public VarRangePDC(int rlow, int rhigh, string lcmnd, int lpos, string hcmnd, int hpos, string dcmnd, int dpos, bool isdiff) {
            // Min and Max hold the raw range passed in; the scale values below come from the table
            // instead.
            Min = rlow;
            Max = rhigh;
            this.lowCmnd = lcmnd;
            this.lowPos = lpos;
            this.highCmnd = hcmnd;
            this.highPos = hpos;
            this.decCmnd = dcmnd;
            this.decPos = dpos;
            this.IsDiff = isdiff;
            this.pointTable = null;
            this.Type = ModifierType.VarRange;
        }

        /// <summary>
        /// Sets the data table used to find the values for max and mins. 
        /// </summary>
        /// <param name="pTable"></param>
        public override void setPointTable(Hashtable pTable) {
            // Must be called before the scale getters return anything but -1; the controller
            // passes its own data table here.
            pointTable = pTable;
        }

        /// <summary>
        /// Overrides the return value of the low scale setting to be the value found
        /// in the point table, if available. 
        /// </summary>
        public override double ScaleMin {
            // Unlike the monitor point version there is no base fallback: a missing table or key
            // yields -1, which callers have to treat as "unknown".
            get {
                if (pointTable != null && pointTable.ContainsKey(this.ScaleMinCode))
                    return ((DataPoint)pointTable[this.ScaleMinCode]).Data;
                else
                    return -1;
            }
        }
        /// <summary>
        /// Overrides the return value of the high scale setting to be the value found
        /// in the point table, if available. 
        /// </summary>
        public override double ScaleMax {
            get {
                if (pointTable != null && pointTable.ContainsKey(this.ScaleMaxCode))
                    return ((DataPoint)pointTable[this.ScaleMaxCode]).Data;
                else
                    return -1;
            }
        }
        /// <summary>
        /// Overrides the return value of the Decimals setting to be the value found
        /// in the point table, if available. 
        /// </summary>
        public override int Decimals {
            get {
                // The table value is a double, so the cast drops any fraction.
                if (pointTable != null && pointTable.ContainsKey(this.DecimalCode))
                    return (int)((DataPoint)pointTable[this.DecimalCode]).Data;
                else
                    return -1;
            }
        }
        /// <summary>
        /// Provides the Data table with a GetHashCode() to retrieve its data.
        /// </summary>
        public int DecimalCode {
            // Key is command text followed by the position digits, for example "AB" and 3 give the
            // hash of "AB3"; it has to match how the controller hashes its DataPoints.
            get {
                return (decCmnd+decPos.ToString()).GetHashCode();
            }
        }
        /// <summary>
        /// Provides the Data table with a GetHashCode() to retrieve its data.
        /// </summary>
        public int ScaleMinCode {
            get {
                return (lowCmnd+lowPos.ToString()).GetHashCode();
            }
        }
        /// <summary>
        /// Provides the Data table with a GetHashCode() to retrieve its data.
        /// </summary>
        public int ScaleMaxCode {
            get {
                return (highCmnd+highPos.ToString()).GetHashCode();
            }
        }
    }
}
