namespace LoadAndBalanceII
{
    /// <summary>
    /// Qualifies the PDC added just before it: its range, or when it is hidden.
    /// </summary>
    class PointModifier
    {
        public ModifierType Type { get; protected set; }
    }
}
