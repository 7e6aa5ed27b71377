/*
 * Holds one numeric controller value for a parameter and position; it is the entry type the point
 * classes cast out of the shared point table.
 */
using System;

namespace LoadAndBalanceII
{
    class DataPoint : OBDAVIOPoint
    {
        private String param;
        private int pos;
        private double data;

        public DataPoint(String parameter, int position)
        {
            param = parameter;
            pos = position;
            // Stays -1 until a value is assigned.
            data = -1;
        }

        public double Data
        {
            get
            {
                return (data);
            }
            set
            {
                data = value;
            }
        }

        public String Parameter
        {
            get
            {
                return (param);
            }
            set
            {
                param = value;
            }
        }

        public int Position
        {
            get
            {
                return (pos);
            }
            set
            {
                pos = value;
            }
        }

        public double getData()
        {
            return Data;
        }

        /// <summary>
        /// Uses the same parameter-plus-position formula as MonitorPoint.GetHashCode and the keys
        /// other points build, so lookups with those keys can find this entry; changing Parameter
        /// or Position changes the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return ((param + pos.ToString()).GetHashCode());
        }

        #region PointIsDirty

        public event DataChangeEvent DataChanged;

        #endregion 
    }
}
