/*
 * Lists the three analog control modes: Heating, Cooling and HeatCool.
 */
namespace LoadAndBalanceII
{
    internal enum AnalogControlType { Heating, Cooling, HeatCool };
}
