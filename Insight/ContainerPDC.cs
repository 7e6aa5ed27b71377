/*
 * A panel that holds a list of PDCs but shows only one of them at a time, the current PDC, and
 * passes every PDC and txtBoxPDC call on to it. addPDC shows the first PDC it is given, and
 * process() later shows the first visible PDC in the list, or the last one if none is visible.
 * Range and text-box calls reach the current PDC only when its hasRange() returns true, and they
 * cast it to txtBoxPDC; otherwise they do nothing or return an empty value. Calls that use currPDC
 * read it directly, so a PDC must be added before they are made.
 */
using System;
using System.Collections;
using System.Windows.Forms;


namespace Insight
{
    class ContainerPDC: Panel, PDC, txtBoxPDC
    {
        /// <summary>
        /// Column span read from the definition string; the parameterless constructor sets it to 0.
        /// </summary>
        private int colSpan;
        /// <summary>
        /// Every PDC added to the container, in the order it was added; process() searches it front
        /// to back.
        /// </summary>
        private ArrayList containerList;
        /// <summary>
        /// The PDC now placed on the panel, which receives all forwarded calls.
        /// </summary>
        private PDC currPDC;
        
        public ContainerPDC()
        {
            containerList = new ArrayList();
            colSpan = 0;
        }
        
        public ContainerPDC(string input)
        {
            // The span is the number inside the last parentheses; for example "new
            // ContainerPDC(2)" gives "2)", then "2", then 2.
            string temp = input.Substring(input.LastIndexOf("(") + 1);
            // temp already follows the last '(', so this search finds none and returns -1, and
            // Substring(0) leaves temp unchanged.
            temp = temp.Substring(temp.IndexOf("(") + 1);
            temp = temp.Substring(0, temp.IndexOf(")"));
            // There is no catch here, so text that is not an integer throws out of the
            // constructor.
            this.colSpan = int.Parse(temp);
            containerList = new ArrayList();
            currPDC = null;
        }
        
        public int getSpan()
        {
            return colSpan;
        }
        
        /// <summary>
        /// Return this PDCType enum
        /// </summary>
        public PDCType Type 
        { 
            get { return PDCType.ContainerPDC; }
        }
        
        public void addPDC(PDC pdc)
        {
            containerList.Add(pdc);
            // The panel holds no control until a PDC has been placed on it, so normally only the
            // first PDC added is shown and made current; later PDCs wait in the list for
            // process().
            if (this.Controls.Count == 0)
            {
                addPDCToForm(pdc);
                currPDC = pdc;
            }
        }
        
        public void process()
        {
            // process all PDC's in list for visibility
            bool foundOne = false;
            // Example: for the list [A hidden, B visible, C visible], B becomes current; if all
            // three are hidden, C is used. An empty list leaves currPDC as it was.
            for( int i=0; i < containerList.Count; i++)
            {
                PDC pdc = (PDC)containerList[i];
                if( pdc.isVisible() )
                {
                    foundOne = true;
                    currPDC = pdc;
                    break;
                }
            }
            
            if( !foundOne && containerList.Count > 0 )
            {
                //if none of the PDC's are visible, then use the last one
                currPDC = (PDC)containerList[containerList.Count-1];
                foundOne = true;
            }
            
            addPDCToForm(currPDC);
        }
        
        private void addPDCToForm(PDC pdc)
        {
            // Clearing first means the panel never holds more than one child, so switching PDCs
            // replaces the old control.
            this.Controls.Clear();
            
            // Each case casts to the concrete type so the PDC can be added as a control. Except
            // for nested containers, which auto-size, the panel takes the child's height and is 7
            // pixels wider than the child.
            switch (pdc.Type)
            {
                case PDCType.ContainerPDC:
                    this.Controls.Add((ContainerPDC)pdc);
                    this.AutoSize = true;
                    break;
                case PDCType.PDCHandler:
                    // In this case and in the default case nothing is added, so the panel stays
                    // empty after the message.
                    MessageBox.Show("Cannot add PDCHandler to Container");
                    break;
                case PDCType.CheckPDC:
                    this.Controls.Add((CheckPDC)pdc);
                    this.Height = ((CheckPDC)pdc).Height;
                    this.Width = ((CheckPDC)pdc).Width+7;
                    break;
                case PDCType.EditPDC:
                    this.Controls.Add((EditPDC)pdc);
                    this.Height = ((EditPDC)pdc).Height;
                    this.Width = ((EditPDC)pdc).Width+7;
                    break;
                case PDCType.SelectPDC:
                    this.Controls.Add((SelectPDC)pdc);
                    this.Height = ((SelectPDC)pdc).Height;
                    this.Width = ((SelectPDC)pdc).Width+7;
                    break;
                case PDCType.FloatEditPDC:
                    this.Controls.Add((FloatEditPDC)pdc);
                    this.Height = ((FloatEditPDC)pdc).Height;
                    this.Width = ((FloatEditPDC)pdc).Width+7;
                    break;
                case PDCType.PointNamePDC:
                    this.Controls.Add((PointNamePDC)pdc);
                    this.Height = ((PointNamePDC)pdc).Height;
                    this.Width = ((PointNamePDC)pdc).Width+7;
                    break;
                case PDCType.PointValuePDC:
                    this.Controls.Add((PointValuePDC)pdc);
                    this.Height = ((PointValuePDC)pdc).Height;
                    this.Width = ((PointValuePDC)pdc).Width+7;
                    break;
                case PDCType.SeparatorPDC:
                    this.Controls.Add((SeparatorPDC)pdc);
                    this.Height = ((SeparatorPDC)pdc).Height;
                    this.Width = ((SeparatorPDC)pdc).Width+7;
                    break;
                case PDCType.TempPDC:
                    this.Controls.Add((TempPDC)pdc);
                    this.Height = ((TempPDC)pdc).Height;
                    this.Width = ((TempPDC)pdc).Width+7;
                    break;
                case PDCType.TextPDC:
                    this.Controls.Add((TextPDC)pdc);
                    this.Height = ((TextPDC)pdc).Height;
                    this.Width = ((TextPDC)pdc).Width+7;
                    break;
                default:
                    MessageBox.Show("Error in ContainerPDC getting PDCType");
                    break;
            }
        }
        
        public ArrayList getRangeList()
        {
            // When the current PDC has no range, each call returns a new empty list, so changes to
            // it reach no PDC.
            if (currPDC.hasRange()) {
                return ((txtBoxPDC)currPDC).getRangeList();
            }
            return new ArrayList();
        }
        
        /// <summary>
        /// refreshes the screen
        /// </summary>
        public void refresh()
        {
            currPDC.refresh();
        }
        
        /// <summary>
        /// Sets the current PDCRange
        /// </summary>
        public void setPDCRange(PDCRange RangePDC)
        {
            if (currPDC.hasRange())
            {
                ((txtBoxPDC)currPDC).setPDCRange(RangePDC);
            }
        }
        
        /// <summary>
        /// Sets the PDCRange to the Default Range
        /// </summary>
        public void setDefRange()
        {
            if (currPDC.hasRange())
            {
                ((txtBoxPDC)currPDC).setDefRange();
            }
        }
        
        /// <summary>
        /// Returns the raw data of the current PDC
        /// </summary>
        public string getRawData()
        {
            // Returns an empty string, not null, when the current PDC has no range; getLabel does
            // the same.
            if (currPDC.hasRange())
            {
                return ((txtBoxPDC)currPDC).getRawData();
            }
            return "";
        }
        
        public void setTxtBoxData(string data)
        {
            if (currPDC.hasRange())
            {
                ((txtBoxPDC)currPDC).setTxtBoxData(data);
            }
        }
        
        /// <summary>
        /// Returns the label of the current PDC
        /// </summary>
        public string getLabel()
        {
            if (currPDC.hasRange())
            {
                return ((txtBoxPDC)currPDC).getLabel();
            }
            return "";
        }
        
        public string getData()
        {
            // The calls from here on are forwarded to the current PDC without checking its range,
            // so they follow whichever PDC process() last chose.
            return currPDC.getData();
        }
        
        public string getReadMsg()
        {
            return currPDC.getReadMsg();
        }
        
        public string getWriteMsg()
        {
            return currPDC.getWriteMsg();
        }
        
        public ArrayList getHideRelations()
        {
            return currPDC.getHideRelations();
        }
        
        public bool hasHideRelation()
        {
            return currPDC.hasHideRelation();
        }
        
        public bool hasData()
        {
            return currPDC.hasData();
        }
        
        public bool hasRange()
        {
            return currPDC.hasRange();
        }
        
        public bool redraw()
        {
            return currPDC.redraw();
        }
        
        public void setData(string data)
        {
            currPDC.setData(data);
        }
        
        public void setData(int data)
        {
            currPDC.setData(data);
        }
        
        public void setVisible(bool visible)
        {
            currPDC.setVisible(visible);
        }
        
        public bool isVisible()
        {
            return currPDC.isVisible();
        }
        
        public void addInfo(string info)
        {
            currPDC.addInfo(info);
        }
        
        /// <summary>
        /// set the PDCEvent for this pdc
        /// </summary>
        /// <param name="ParentEvent"></param>
        public void setEventHandle(PDCEvent ParentEvent)
        {
        }
        
        public override string ToString()
        {
            // The name and the hash follow the current PDC, so both can change each time process()
            // switches to another PDC.
            return currPDC.ToString();
        }
        
        public override int GetHashCode() 
        {
            return currPDC.GetHashCode();
        }
        
    }
}
