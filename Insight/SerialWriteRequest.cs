/*
 * Delegate that hands a sender object and a message string to a subscribed handler.
 */
using System;

namespace Insight
{
    public delegate void SerialWriteRequest(object sender, String message);
}
