/*
 * Selects whether an analog output acts Direct or Reverse.
 */
namespace LoadAndBalanceII
{
    internal enum AnalogOutputAction { Direct, Reverse };
}
