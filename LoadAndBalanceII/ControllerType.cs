/*
 * Identifies controller models; Base is zero, so an unset value reads Base.
 */
namespace LoadAndBalanceII
{
    public enum ControllerType { Base, SZ1025B, SZ1018, SZ1143B, SZ2182 };
}
