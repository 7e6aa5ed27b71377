namespace LoadAndBalanceII
{
    /// <summary>
    /// A hide condition on the range added before it: the range applies only while none of its
    /// conditions holds.
    /// </summary>
    class HideRangePDC : HidePDC
    {
        public HideRangePDC(string param, int pos, int min, int max, bool invert) : base(param, pos, min, max, invert)
        {
            Type = ModifierType.HideRange;
        }
    }
}
