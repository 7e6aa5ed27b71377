/*
 * Pressure control is either Independent or Dependent; Independent is the default.
 */
namespace LoadAndBalanceII
{
    internal enum PressureControlType { Independent, Dependent };
}
