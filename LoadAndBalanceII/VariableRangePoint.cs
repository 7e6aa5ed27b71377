namespace LoadAndBalanceII {
    /// <summary>
    /// This data classes accepts static cmnds to access any table point, 
    /// allowing the min, max, and decimal places to be set of the current point.
    /// </summary>
    class VariableRangePoint : MonitorPoint {
        private int minScaleKey;
        private int maxScaleKey;
        private int decKey;

        /// <summary>
        /// The constructor creates a sub monitor point with the same parameter and position. 
        /// All other necessary data will be taken from the pointTable, if available.
        /// </summary>
        public VariableRangePoint(string parameter, int position, string text, string units, string minParam, int minPos, string maxParam, int maxPos, string decParam, int decPos)
            : base(parameter, position, text, units) {
            // Keys are built the same way a DataPoint is keyed in the controller's table, so
            // parameter plus position must match exactly or the lookup silently falls back to the
            // base value.
            minScaleKey = (minParam + minPos.ToString()).GetHashCode();
            maxScaleKey = (maxParam + maxPos.ToString()).GetHashCode();
            decKey = (decParam + decPos.ToString()).GetHashCode();
            // Sets the initial label text before any reading arrives.
            setLabelData("1.2 \"wcd ");
        }

        /// <summary>
        /// Each override reads or writes through the shared point table when the key is present, so
        /// changing one panel's range changes it for every holder of that table.
        /// </summary>
        public override double ScaleMin {
            get {
                // A null table or a missing key is not an error here; the fixed base range is used
                // instead.
                if (pointTable != null && pointTable.ContainsKey(minScaleKey))
                    return ((DataPoint)pointTable[minScaleKey]).Data;
                else
                    return base.ScaleMin;
            }
            set {
                if (pointTable != null && pointTable.ContainsKey(minScaleKey))
                    ((DataPoint)pointTable[minScaleKey]).Data = value;
                else
                    base.ScaleMin = value;
            }
        }
        public override double ScaleMax {
            get {
                if (pointTable != null && pointTable.ContainsKey(maxScaleKey))
                    return ((DataPoint)pointTable[maxScaleKey]).Data;
                else
                    return base.ScaleMax;
            }
            set {
                if (pointTable != null && pointTable.ContainsKey(maxScaleKey))
                    ((DataPoint)pointTable[maxScaleKey]).Data = value;
                else
                    base.ScaleMax = value;
            }
        }
        public override int Decimals {
            get {
                // Stored data is a double, so the cast truncates a value such as 2.7 to 2
                // decimals.
                if (pointTable != null && pointTable.ContainsKey(decKey))
                    return (int)((DataPoint)pointTable[decKey]).Data;
                else
                    return base.Decimals;
            }
            // Writing goes to the table only when the key already exists; otherwise the base value
            // is set and the table is left untouched.
            set {
                if (pointTable != null && pointTable.ContainsKey(decKey))
                    ((DataPoint)pointTable[decKey]).Data = value;
                else
                    base.Decimals = value;
            }
        }


    }
}
