namespace LoadAndBalanceII
{
    /// <summary>
    /// For when you insert just text into the popup window; changed to be a column, so it doesn't look strange.
    /// </summary>
    class TextPDC : PointNamePDC
    {
        /// <summary>
        /// For when you insert just text into the popup window; changed to be a column, so it doesn't look strange.
        /// </summary>
        /// <param name="columnSpan">text column span</param>
        /// <param name="bold">bold indicator</param>
        /// <param name="text">text</param>
        public TextPDC(int columnSpan, bool bold, string text) : base(columnSpan, bold, text)
        {
        }
    }
}
