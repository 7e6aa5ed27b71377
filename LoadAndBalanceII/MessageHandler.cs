/*
 * Contract for a handler bound to a named port that processes read and write response arrays and
 * flags whether a read is required.
 */
namespace LoadAndBalanceII
{
    interface MessageHandler
    {
        string PortName { get; set; }
        bool ReadRequired { get; set; }
        bool ProcessReadResponse(string[] responses);
        void ProcessWriteResponse(string[] responses);
    }
}
