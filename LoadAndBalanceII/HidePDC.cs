namespace LoadAndBalanceII
{
    /// <summary>
    /// Hides the PDC before it while the value at param and position lies within Min..Max (or,
    /// inverted, outside it).
    /// </summary>
    class HidePDC : PointModifier
    {
        private string param;
        private int pos;
        private bool invert;

        public HidePDC(string param, int pos, int min, int max, bool invert)
        {
            Type = ModifierType.Hide;
            this.param = param;
            this.pos = pos;
            Min = min;
            Max = max;
            this.invert = invert;
        }

        public int Min { get; private set; }

        public int Max { get; private set; }

        public bool isInverted()
        {
            return invert;
        }

        /// <summary>
        /// The key of the controller's DataPoint that the condition reads.
        /// </summary>
        public override int GetHashCode()
        {
            return (param + pos).GetHashCode();
        }
    }
}
