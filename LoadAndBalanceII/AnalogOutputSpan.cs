/*
 * Picks between two analog output spans, named _0_20 and _4_20.
 */
namespace LoadAndBalanceII
{
    internal enum AnalogOutputSpan { _0_20, _4_20 };
}
