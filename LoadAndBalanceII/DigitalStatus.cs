/*
 * Two-state digital status; On is zero, so it is the default.
 */
namespace LoadAndBalanceII
{
    internal enum DigitalStatus { On, Off }
}
