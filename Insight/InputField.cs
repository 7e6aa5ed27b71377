using System.Drawing;

namespace Insight
{
    /// <summary>
    /// A minimal interface for process data control to use to manage display.
    /// </summary>
    internal interface InputField
    {
        /// <summary>
        /// Current displayed text.
        /// </summary>
        /// <returns>text displayed</returns>        
        string getText();

        /// <summary>
        /// Set display to string
        /// </summary>
        /// <param name="text">new text to display</param>
        void setText(string text);

        /// <summary>
        /// The correct sequence of bytes to read a point.
        /// </summary>
        string getReadMsg();

        /// <summary>
        /// The correct sequence of bytes to write a value to the controller
        /// </summary>
        /// <returns>The BACNET write sequence of bytes</returns>
        string getWriteMsg();

        /// <summary>
        /// Set the data associated with the point.
        /// </summary>
        void setData(string data);

        /// <summary>
        /// Get the data associated with the point
        /// </summary>
        string getData();

        /// <summary>
        /// Set the control'scolor
        /// </summary>
        void setColor(Color color);
    }
}
