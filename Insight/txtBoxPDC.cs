/*
 * Declares what an implementing text box must provide: range list and setters, refresh, raw and
 * regular data strings, and a label.
 */
using System.Collections;

namespace Insight
{
    interface txtBoxPDC
    {
        ArrayList getRangeList();
        void refresh();
        void setPDCRange(PDCRange RangePDC);
        void setDefRange();
        
        string getRawData();
        string getData();
        
        void setTxtBoxData(string data);

        string getLabel();
    }
}
