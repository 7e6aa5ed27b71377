/*
 * Override choices None, InputSetpoint or Percent; None is the zero default.
 */
namespace LoadAndBalanceII
{
    public enum Override1143Type {None,InputSetpoint,Percent};
}
