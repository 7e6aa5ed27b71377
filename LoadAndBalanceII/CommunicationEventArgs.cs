// CommnicationEventArgs.cs

using System;
using System.Collections.Generic;

namespace LoadAndBalanceII
{
    /// <summary>
    /// These handlers share the standard sender and EventArgs signature, so one method can serve
    /// several events.
    /// </summary>
    public delegate void CancelClicked(object sender, EventArgs e);
    public delegate void CheckChangedEvent(object sender, EventArgs e);
    public delegate void ClosePress(object sender, EventArgs e);
    public delegate void ControlTypeChanged(object sender, EventArgs e);
    public delegate void ControllerClosed(object sender, EventArgs e);
    /// <summary>
    ///	Arguments for data change event.
    /// </summary>
    public delegate void DataChangeEvent(object sender, EventArgs e);
    /// <summary>
    ///	K-Factor changed event handler
    /// </summary>
    public delegate void KFactorChange(object sender, EventArgs e);
    /// <summary>
    ///	Arguments for message handling
    /// </summary>
    public delegate void HandleMessageReady(object instigator,
                                            string[] responses,
                                            int messageId);
    /// <summary>
    ///	Arguments for Mouse down event objects.
    /// </summary>
    public delegate void MouseButtonDown(object sender,
                                         System.Windows.Forms.MouseEventArgs e);
    /// <summary>
    ///	Arguments for Mouse up event objects.
    /// </summary>
    public delegate void MouseButtonUp(object sender,
                                       System.Windows.Forms.MouseEventArgs e);
    /// <summary>
    ///	Event handler for OkClicked
    /// </summary>
    /// <param name="sender">object that invoked the event</param>
    /// <param name="text">item that was clicked</param>
    public delegate void OkClicked(object sender, string text);
    /// <summary>
    /// The map is a string-to-string dictionary and may be empty.
    /// </summary>
    public delegate void PortsMapped(Dictionary<string, string> map);
    /// <summary>
    ///	Arguments for program clicked event.
    /// </summary>
    public delegate void ProgramClick(object sender, EventArgs e);
    /// <summary>
    ///	Arguments for message request.
    /// </summary>
    public delegate void ReadMessageRequestReady(object sender, string[] msgList);
    /// <summary>
    ///	Arguments for read request.
    /// </summary>
    public delegate void ReadRequest(object sender, EventArgs e);
    /// <summary>
    ///	Event handler for reader responses.
    /// </summary>
    public delegate void ResponseListReady(object instigator,
                                           string[] responses, int MessageId);
    /// <summary>
    ///	Arguments for Set Response List
    /// </summary>
    public delegate void SetResponseList(string[] responses);
    /// <summary>
    ///	Arguments for traffic event objects.
    /// </summary>
    public delegate void ShowActivity(int msgIndex, int totalMessages);
    /// <summary>
    ///	Arguments for status change event objects.
    /// </summary>
    public delegate void StatusChanged(object sender, EventArgs e);
    /// <summary>
    ///	Arguments for message request.
    /// </summary>
    public delegate void WriteMessageRequestReady(object sender, string[] msgList);
    /// <summary>
    ///	Arguments for write request.
    /// </summary>
    public delegate void WriteRequest(object sender, EventArgs e);
}
