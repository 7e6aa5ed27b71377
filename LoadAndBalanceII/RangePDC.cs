using System.Collections;

namespace LoadAndBalanceII
{
    /// <summary>
    /// The raw range of a value and the range it is shown in. Scaled bounds are integers times
    /// 10^Decimals: 400..900 with 1 decimal shows 40.0..90.0. Hide range modifiers make the range
    /// apply only while their conditions hold.
    /// </summary>
    class RangePDC : PointModifier
    {
        private ArrayList hidePoints = new ArrayList();
        private double scaleMin, scaleMax;
        private int decimals;

        public RangePDC()
        {
            Type = ModifierType.Range;
        }

        public RangePDC(int rawMin, int rawMax, int scaleMin, int scaleMax, int decimals) : this()
        {
            Min = rawMin;
            Max = rawMax;
            this.scaleMin = scaleMin;
            this.scaleMax = scaleMax;
            this.decimals = decimals;
        }

        public int Min { get; set; }

        public int Max { get; set; }

        public bool IsDiff { get; set; }

        public virtual double ScaleMin
        {
            get { return scaleMin; }
            set { scaleMin = value; }
        }

        public virtual double ScaleMax
        {
            get { return scaleMax; }
            set { scaleMax = value; }
        }

        public virtual int Decimals
        {
            get { return decimals; }
            set { decimals = value; }
        }

        /// <summary>
        /// The controller's data table, for ranges whose bounds are other points' values.
        /// </summary>
        public virtual void setPointTable(Hashtable pTable)
        {
        }

        public void addHidePoint(HideRangePDC hidePoint)
        {
            hidePoints.Add(hidePoint);
        }

        public bool hasHidePoints()
        {
            return hidePoints.Count > 0;
        }

        public HideRangePDC[] getHidePoints()
        {
            return (HideRangePDC[])hidePoints.ToArray(typeof(HideRangePDC));
        }
    }
}
