/*
 * Values 0, 2, 4 and 8 each use a separate bit, so OR-ed combinations can still be tested with
 * bitwise AND.
 */
namespace LoadAndBalanceII
{
    public enum Override2182Type {None=0,Pressure=2,Fan=4,PercentOutput=8};
}
