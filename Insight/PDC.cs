using System.Collections;

namespace Insight
{
    /// <summary>
    /// A minimal interface for process data control to use to manage display.
    /// </summary>
    internal interface PDC
    {
        /// <summary>
        /// Gets the data associated with the point.
        /// </summary>
        /// <returns>Coded value in <0xx></returns>
        string getData();

        /// <summary>
        /// The correct sequence of bytes to read a point.
        /// </summary>
        /// <returns>The BACNET read sequence of bytes</returns>
        string getReadMsg();

        /// <summary>
        /// The correct sequence of bytes to write a new value for a point.
        /// </summary>
        /// <returns>The BACNET write sequence of bytes</returns>
        string getWriteMsg();

        /// <summary>
        /// Points whose visibility depends on this one.
        /// </summary>
        ArrayList getHideRelations();

        bool hasHideRelation();

        bool hasData();

        bool hasRange();

        /// <summary>
        /// Tells the Display to refresh. 
        /// </summary>
        bool redraw();

        /// <summary>
        /// Gets the type information for the PDC
        /// </summary>
        PDCType Type { get; }

        /// <summary>
        /// Attempts to redraw the display with old Properties.
        /// </summary>
        void refresh();

        /// <summary>
        /// Sets the display based on the hex digits in the string.
        /// </summary>
        /// <param name="data">Coded value in <0xx></param>
        void setData(string data);

        /// <summary>
        /// Sets the display based on the hex digits
        /// </summary>
        /// <param name="data">Coded value in <0xx> equivalent to 0x0000ff</param>
        void setData(int data);

        /// <summary>
        /// Shows or hides the control.
        /// </summary>
        void setVisible(bool visible);

        bool isVisible();

        void addInfo(string info);

        /// <summary>
        /// Registers the callback used to report changes to the parent display.
        /// </summary>
        void setEventHandle(PDCEvent ParentEvent);
    }
}
