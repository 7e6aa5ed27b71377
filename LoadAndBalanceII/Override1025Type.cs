/*
 * Override choices from None through MaxHeatCFM, mostly as min/max pairs.
 */
namespace LoadAndBalanceII
{
    public enum Override1025Type {None,MinAO,MaxAO,MinCoolCFM,MaxCoolCFM,MinHeatCFM,MaxHeatCFM};
}
