/*
 * Classifies messages as ReadMessage, WriteMessage or BadComMsg.
 */
namespace LoadAndBalanceII
{
    internal enum MessageType {ReadMessage,WriteMessage,BadComMsg}
}
