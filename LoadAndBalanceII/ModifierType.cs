/*
 * Modifier kinds from None through Hide; None, being zero, is the default.
 */
namespace LoadAndBalanceII
{
    internal enum ModifierType{None,HideRange,Range,VarRange,AdvVarRange,CFMRange,Hide}
}
