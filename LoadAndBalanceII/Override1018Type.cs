/*
 * Override choices None, Percent, Min or Max; None is the zero default.
 */
namespace LoadAndBalanceII
{
    public enum Override1018Type {None,Percent,Min,Max};
}
