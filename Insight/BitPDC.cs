/*
 * Declares a display-control contract whose data is read as a string or through getDataLB and
 * getDataHB, is set from a string or an int, and can be shown or hidden.
 */
using Insight.Properties;
using System;
using System.Windows.Forms;
using static System.Collections.Specialized.BitVector32;

namespace Insight
{
    internal interface BitPDC
    {
        int getDataLB();
        int getDataHB();
        string getData();
        void setData(string data);
        void setData(int data);
        void setVisible(Boolean visible);
    }
}
