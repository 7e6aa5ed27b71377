namespace LoadAndBalanceII
{
    /// <summary>
    /// The SZ2182 input type setting of AI4 (S10): Volts makes AI4 a pressure input.
    /// </summary>
    static class DualInputType
    {
        public const int Volts = 0;
    }
}
