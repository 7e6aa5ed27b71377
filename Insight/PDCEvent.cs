/*
 * Callback signature carrying a control's name, hash code, data string and redraw flag.
 */
namespace Insight
{
    public delegate void PDCEvent(string name, int hashCode,
    	string data, bool redraw);
}
