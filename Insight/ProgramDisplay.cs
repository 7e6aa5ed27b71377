/*
 * Turns a queued list of control description strings into a grid of controls on one tab page, and
 * tracks which controls carry data. addPDC only stores strings. drawDisplay then walks them once,
 * in order, building the matching control for each and placing it left to right in a
 * TableLayoutPanel that wraps at the configured column count. Range and hide descriptions are
 * attached to the most recently built control. Each built control is recorded in up to four lists:
 * hide candidates, data items, top-level data items, and containers. A vertical scroll bar moves
 * the grid by changing its Top, and the read state combines the beenRead flag with the Read
 * button's Enabled state.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Insight
{
    internal class ProgramDisplay : TabPage
    {
        //goes through the list of position objects to determine
        //construct tables based on the descriptions of the pd's and pdc's
        //handles various messages received to the various objects

        private int numTblCols;
        /// <summary>
        /// Raw description strings in the order addPDC received them; drawDisplay reads them in
        /// that order.
        /// </summary>
        private ArrayList pdList;
        private TableLayoutPanel grid;
        private VScrollBar vsb;
        /// <summary>
        /// One past the last grid row drawDisplay used. It is 0 until then, and stays 0 if no
        /// descriptions were added.
        /// </summary>
        private int lastRow;
        /// <summary>
        /// Holds the data-bearing controls, the containers, and one BitPDCHandler per bit group.
        /// The individual bit controls are not in it.
        /// </summary>
        private ArrayList PDCList;
        /// <summary>
        /// The same as PDCList minus the controls placed inside a container, because the container
        /// stands for them. Bit handlers are added here even when their bits sit in a container.
        /// </summary>
        private ArrayList activePDCList;
        /// <summary>
        /// Holds every built control except PointValuePDC and SeparatorPDC, including containers
        /// and individual bit controls.
        /// </summary>
        private ArrayList hidePDCList;
        private ArrayList containerList;
        /// <summary>
        /// Target for the range and hide descriptions that follow a control; drawDisplay resets it
        /// to null when it starts.
        /// </summary>
        private PDC currPDC;
        private bool beenRead;
        /// <summary>
        /// Starts as an unattached placeholder button, which is Enabled by default, until
        /// addComponent receives a button whose text contains "Read".
        /// </summary>
        private Button myReadBtn;

        public ProgramDisplay(string name, string width)
        {
            PDCList = new ArrayList();
            activePDCList = new ArrayList();
            hidePDCList = new ArrayList();
            containerList = new ArrayList();
            myReadBtn = new Button();

            // The scroll bar joins the page here, while the grid joins only at the end of
            // drawDisplay.
            vsb = new VScrollBar();
            vsb.Dock = DockStyle.Right;
            vsb.LargeChange = 250;
            vsb.ValueChanged += vsb_ValueChanged;
            Controls.Add(vsb);

            Name = name;
            Text = name;
            // If the width isn't an integer, int.Parse throws and construction fails.
            numTblCols = int.Parse(width);
            grid = new TableLayoutPanel();
            pdList = new ArrayList();
            //Set up the grid to house the actual display data
            grid.ColumnCount = numTblCols;
            grid.Visible = true;
            // AddRows lets the grid create rows beyond its initial count as drawDisplay places
            // controls on later rows.
            grid.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
            grid.Dock = DockStyle.Fill;
            grid.Paint += grid_Paint;
            
        }

        private void grid_Paint(object sender, PaintEventArgs e)
        {
            // This handler acts only once AutoSize is off, which getContainerList switches. It
            // then grows the grid, never shrinking it. For example, a Read button with Top 400 and
            // Height 30 raises a 420-pixel grid to 450, and any child whose right edge passes the
            // grid's width widens it to that edge plus 20.
            if (!grid.AutoSize)
            {
                if (grid.Height < myReadBtn.Top + myReadBtn.Height)
                {
                    grid.Height = myReadBtn.Top + myReadBtn.Height+20;
                }
                foreach (Control c in grid.Controls)
                {
                    if (c.Left + c.Width > grid.Width)
                    {
                        grid.Width = c.Left + c.Width+20;
                    }
                }
            }
        }

        public TableLayoutPanel getGrid()
        {
            return grid;
        }

       

        public VScrollBar getVSB()
        {
            return vsb;
        }

        /// <summary>
        /// Adds a PD to this table
        /// </summary>
        /// <param name="dispString">Contains the description of the table to construct</param>
        public void addPDC(string dispString)
        {
            // Nothing is built until drawDisplay runs, so all descriptions must be added before it
            // is called.
            pdList.Add(dispString);
        }

        /// <summary>
        /// Draws the display for the program display
        /// </summary>
        public void drawDisplay()
        {
            //whenever adding to grid always set the return value, so next one doesn't overlap
            currPDC = null;
            int column = 0; //current column to be displayed at une second
            int row = 0;//current row to be displayed at une second
            int i = 0; //Counter to track which Array entry is being accessed
            // Groups bit controls by the joined text of their second and third comma fields. The
            // table key is the hash code of that text, and each group gets one BitPDCHandler.
            Hashtable htBitPDCPoints = new Hashtable();
            // While this is true, built controls go into cPDC instead of the grid and don't
            // advance the column.
            bool inContainer = false;
            ContainerPDC cPDC = null;
            while (i < pdList.Count)
            {
                string pdDescription = (string) pdList[i];
                // The checks are substring tests made in this order. Names such as "new
                // BitCheckPDC" or "new FloatEditPDC" don't contain "new CheckPDC" or "new
                // EditPDC", so each control type reaches only its own branch.
                if (pdDescription.Contains("new ContainerPDCStart"))
                {
                    cPDC = new ContainerPDC(pdDescription);
                    containerList.Add(cPDC);
                    inContainer = true;
                    
                    //this is so it can be treated as a entire pdc
                    PDCList.Add(cPDC);
                    activePDCList.Add(cPDC);
                    hidePDCList.Add(cPDC);

                    
                    // The container itself takes up grid cells, and its span advances the column
                    // like any other control.
                    grid.Controls.Add(cPDC, column, row);
                    grid.SetColumnSpan(cPDC, cPDC.getSpan());
                    column += cPDC.getSpan();
                }
                else if (pdDescription.Contains("new ContainerPDCEnd()"))
                {
                    // Later descriptions go back to the grid. A second start without an end would
                    // simply switch cPDC to the new container.
                    inContainer = false;
                    cPDC = null;
                }
                else if (pdDescription.Contains("new TextPDC"))
                {
                    TextPDC temp = new TextPDC(pdDescription);
                    temp.Anchor = AnchorStyles.Top | AnchorStyles.Left; //so that text is left aligned
                    currPDC = temp;

                    hidePDCList.Add(temp);
                    if (inContainer)
                    {
                        cPDC.addPDC(temp);
                    }
                    else
                    {

                        grid.Controls.Add(temp, column, row);
                        grid.SetColumnSpan(temp, temp.getSpan());
                        column += temp.getSpan();
                    }
                }
                else if (pdDescription.Contains("new PointValuePDC"))
                {
                    // Point value labels are layout only. They go into the grid even while a
                    // container is open, join none of the lists, and don't become currPDC.
                    PointValuePDC temp = new PointValuePDC(pdDescription);
                    grid.Controls.Add(temp, column, row);
                    grid.SetColumnSpan(temp, temp.getSpan());
                    temp.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    column += temp.getSpan();
                }
                //Gives read only versions of the titles
                else if (pdDescription.Contains("new PointNamePDC"))
                {
                    PointNamePDC temp = new PointNamePDC(pdDescription);
                    temp.Anchor = AnchorStyles.Top | AnchorStyles.Left; //so that text is left aligned
                    // Setting currPDC lets a following HidePDC description reach this label's
                    // addInfo.
                    currPDC = temp;


                    hidePDCList.Add(temp);
                    if (inContainer)
                    {
                        cPDC.addPDC(temp);
                    }
                    else
                    {

                        grid.Controls.Add(temp, column, row);
                        grid.SetColumnSpan(temp, temp.getSpan());
                        column += temp.getSpan();
                    }
                }
                //A readable or writeable option.
                //Checkbox
                else if (pdDescription.Contains("new CheckPDC"))
                {
                    CheckPDC temp = new CheckPDC(pdDescription);
                    temp.Anchor = AnchorStyles.Top | AnchorStyles.Left; //so that text is left aligned
                    hidePDCList.Add(temp);
                    currPDC = temp;
                    // Check controls always count as data items. Only those outside a container
                    // are also active, because the container represents its children.
                    PDCList.Add(temp);



                    if (inContainer)
                    {
                        cPDC.addPDC(temp);
                    }
                    else
                    {
                        activePDCList.Add(temp);
                        grid.Controls.Add(temp, column, row);
                        grid.SetColumnSpan(temp, temp.getSpan());
                        column += temp.getSpan();
                    }
                }
                else if (pdDescription.Contains("new BitCheckPDC"))
                {
                    BitCheckPDC temp = new BitCheckPDC(pdDescription);
                    temp.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    string[] fields = pdDescription.Split(','); //Field 1 and 2 ID and MSG
                    // Two bit controls whose second and third fields read, for example, A and B
                    // share the key AB and therefore share one handler.
                    string hashKey = fields[1] + fields[2];
                    hidePDCList.Add(temp);
                    if (inContainer)
                    {
                        cPDC.addPDC(temp);
                    }
                    else
                    {
                        grid.Controls.Add(temp, column, row);
                        grid.SetColumnSpan(temp, temp.getSpan());
                        column += temp.getSpan();
                    }
                    // The first bit of a group creates the handler and registers it in PDCList and
                    // activePDCList. Later bits are added to that handler, so each group appears
                    // in those lists only once.
                    if (!htBitPDCPoints.ContainsKey(hashKey.GetHashCode()))
                    {
                        BitPDCHandler hashPDC = new BitPDCHandler(hashKey);
                        hashPDC.addBitPDC(temp);
                        htBitPDCPoints.Add(hashKey.GetHashCode(), hashPDC);
                        PDCList.Add(hashPDC);
                        activePDCList.Add(hashPDC);
                    }
                    else
                    {
                        // If the cast or add fails, a message box is shown and the bit joins no
                        // handler, though it stays in the grid or container.
                        try
                        {
                            ((BitPDCHandler) htBitPDCPoints[hashKey.GetHashCode()]).addBitPDC(temp);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show("BitCheckPDC Problem");
                        }
                    }
                    // currPDC is set to the bit control itself, not the handler, so range or hide
                    // info that follows goes to this control.
                    currPDC = temp;
                }
                else if (pdDescription.Contains("new SelectPDC"))
                {
                    SelectPDC temp = new SelectPDC(pdDescription);
                    temp.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    PDCList.Add(temp);
                    currPDC = temp;
                    hidePDCList.Add(temp);
                    if (inContainer)
                    {
                        cPDC.addPDC(temp);
                    }
                    else
                    {
                        activePDCList.Add(temp);
                        grid.Controls.Add(temp, column, row);
                        grid.SetColumnSpan(temp, temp.getSpan());
                        column += temp.getSpan();
                    }
                }
                else if (pdDescription.Contains("new BitSelectPDC"))
                {
                    BitSelectPDC temp = new BitSelectPDC(pdDescription);
                    temp.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    // Bit select controls share the grouping table with bit check and bit edit
                    // controls. Any mix of them with the same key text ends up in one handler.
                    string[] fields = pdDescription.Split(','); //Field 1 and 2 ID and MSG
                    string hashKey = fields[1] + fields[2];
                    hidePDCList.Add(temp);
                    if (inContainer)
                    {
                        cPDC.addPDC(temp);
                    }
                    else
                    {
                        grid.Controls.Add(temp, column, row);
                        grid.SetColumnSpan(temp, temp.getSpan());
                        column += temp.getSpan();
                    }
                    if (!htBitPDCPoints.ContainsKey(hashKey.GetHashCode()))
                    {
                        BitPDCHandler hashPDC = new BitPDCHandler(hashKey);
                        hashPDC.addBitPDC(temp);
                        htBitPDCPoints.Add(hashKey.GetHashCode(), hashPDC);
                        PDCList.Add(hashPDC);
                        activePDCList.Add(hashPDC);
                    }
                    else
                    {
                        try
                        {
                            ((BitPDCHandler) htBitPDCPoints[hashKey.GetHashCode()]).addBitPDC(temp);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show("BitSelectPDC Problem");
                        }
                    }
                    currPDC = temp;
                }
                else if (pdDescription.Contains("new BitEditPDC"))
                {
                    BitEditPDC temp = new BitEditPDC(pdDescription);
                    temp.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    string[] fields = pdDescription.Split(','); //Field 1 and 2 ID and MSG
                    // Same grouping key as the other bit controls: the second and third comma
                    // fields joined together.
                    string hashKey = fields[1] + fields[2];
                    hidePDCList.Add(temp);
                    if (inContainer)
                    {
                        cPDC.addPDC(temp);
                    }
                    else
                    {
                        grid.Controls.Add(temp, column, row);
                        grid.SetColumnSpan(temp, temp.getSpan());
                        column += temp.getSpan();
                    }
                    if (!htBitPDCPoints.ContainsKey(hashKey.GetHashCode()))
                    {
                        BitPDCHandler hashPDC = new BitPDCHandler(hashKey);
                        hashPDC.addBitPDC(temp);
                        htBitPDCPoints.Add(hashKey.GetHashCode(), hashPDC);
                        PDCList.Add(hashPDC);
                        activePDCList.Add(hashPDC); ;
                    }
                    else
                    {
                        try
                        {
                            ((BitPDCHandler) htBitPDCPoints[hashKey.GetHashCode()]).addBitPDC(temp);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show("BitEditPDC Problem");
                        }
                    }
                    currPDC = temp;
                }
                else if (pdDescription.Contains("new TempPDC"))
                {
                    TempPDC temp = new TempPDC(pdDescription);
                    // TempPDC is the only control given AutoSize here; the others keep their own
                    // sizing.
                    temp.AutoSize = true;
                    temp.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    PDCList.Add(temp);
                    currPDC = temp;
                    hidePDCList.Add(temp);
                    if (inContainer)
                    {
                        cPDC.addPDC(temp);
                    }
                    else
                    {
                        activePDCList.Add(temp);
                        grid.Controls.Add(temp, column, row);
                        grid.SetColumnSpan(temp, temp.getSpan());
                        column += temp.getSpan();
                    }
                }
                else if (pdDescription.Contains("new EditPDC"))
                {
                    // Edit, time and float edit controls follow the same pattern as check
                    // controls: they are always data items, and active only outside a container.
                    EditPDC temp = new EditPDC(pdDescription);
                    temp.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    PDCList.Add(temp);
                    currPDC = temp;
                    hidePDCList.Add(temp);
                    if (inContainer)
                    {
                        cPDC.addPDC(temp);
                    }
                    else
                    {
                        activePDCList.Add(temp);
                        grid.Controls.Add(temp, column, row);
                        grid.SetColumnSpan(temp, temp.getSpan());
                        column += temp.getSpan();
                    }
                }
                else if (pdDescription.Contains("new TimePDC"))
                {
                    TimePDC temp = new TimePDC(pdDescription);
                    temp.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    PDCList.Add(temp);
                    currPDC = temp;
                    hidePDCList.Add(temp);
                    if (inContainer)
                    {
                        cPDC.addPDC(temp);
                    }
                    else
                    {
                        activePDCList.Add(temp);
                        grid.Controls.Add(temp, column, row);
                        grid.SetColumnSpan(temp, temp.getSpan());
                        column += temp.getSpan();
                    }
                }
                else if (pdDescription.Contains("new FloatEditPDC"))
                {
                    FloatEditPDC temp = new FloatEditPDC(pdDescription);
                    temp.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    PDCList.Add(temp);
                    currPDC = temp;
                    hidePDCList.Add(temp);
                    if (inContainer)
                    {
                        cPDC.addPDC(temp);
                    }
                    else
                    {
                        activePDCList.Add(temp);
                        grid.Controls.Add(temp, column, row);
                        grid.SetColumnSpan(temp, temp.getSpan());
                        column += temp.getSpan();
                    }
                }
                else if (pdDescription.Contains("new SeparatorPDC"))
                {
                    //these don't need to passed along to anything its simply part of the layout
                    SeparatorPDC temp = new SeparatorPDC(pdDescription);
                    // Separators never go into a container or a list. setWidth receives the grid's
                    // width as it is now, before the grid has been added to the page.
                    grid.Controls.Add(temp, column, row);
                    grid.SetColumnSpan(temp, temp.getSpan());
                    temp.setWidth(grid.Width);
                    temp.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                    column += temp.getSpan();
                }
                else if (pdDescription.Contains("new VarRangePDC") || pdDescription.Contains("new HidePDC") ||
                    pdDescription.Contains("new VarRangePDC") || pdDescription.Contains("new RangePDC") || pdDescription.Contains("new HideRangePDC")||
                    pdDescription.Contains("new CFMRangePDC") || pdDescription.Contains("new AdvVarRangePDC"))
                {
                    // Range and hide lines attach to the most recent control that set currPDC.
                    // Containers, point values and separators don't set it, so lines after them go
                    // to the control before, and lines that come before any such control are
                    // dropped.
                    if (currPDC != null)
                    {
                        currPDC.addInfo(pdDescription);
                    }
                }
                i++;
                // The wrap check runs after every description, including range and hide lines that
                // don't move the column. With 4 columns, spans of 2, 1 and 1 bring the column to
                // 4, so the next control starts at row 1, column 0. A span that overshoots, such
                // as 2 at column 3, also wraps.
                if (column >= grid.ColumnCount)
                {
                    column = 0;
                    row++;
                }
            }
            if (pdList.Count > 0)
            {
                i++;
                // If the final control filled its row exactly, row has already advanced. For
                // example, four span-1 controls in 4 columns end at row 1, giving lastRow 2.
                lastRow = row + 1;
            }
            
            // The grid joins the page only now, after every control has been placed in it.
            Controls.Add(grid);
            grid.Top = 10; 
            //Needed for a rounding error that happens when scroll bar is not present 
            //beyond paramter probably goes bottom.
            grid.AutoSize = true;
            AutoScroll = true;
            // Assigning Anchor replaces the Fill docking set in the constructor, which lets the
            // scroll bar handler move the grid's Top.
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left ;
            // The 10 matches the grid's top offset, so the scroll range covers the grid's full
            // height below it.
            vsb.Maximum = 10+grid.Height;
        }

        public void addComponent(Button b, int row, int col)
        {
            if (b.Text.Contains("Read"))
            {
                // Any button whose text contains "Read" becomes the one isBeingRead watches, and a
                // later such button replaces it.
                myReadBtn = b;
            }
            grid.Controls.Add(b, col, row);
        }

        public bool isBeingRead()
        {
            // Before the first read the page reports true; afterwards it reports true only while
            // the Read button is disabled. With no Read button added, the placeholder stays
            // enabled, so the result is false once beenRead is set.
            if (!beenRead)
            {
                return true;
            }

            return !myReadBtn.Enabled;
        }
        private void vsb_ValueChanged(object sender, System.EventArgs e)
        {
            // Example: a scroll value of 120 puts the grid's top at -110, shifting the content up
            // past the page's top edge.
            grid.Top = 10 - this.vsb.Value;
        }

        /// <summary>
        /// Sets if this program display has been read already or not
        /// </summary>
        /// <param name="yn"></param>
        public void hasBeenRead(bool yn)
        {
            beenRead = yn;
        }

        /// <summary>
        /// Returns if this program display has been read
        /// </summary>
        /// <returns></returns>
        public bool hasBeenRead()
        {
            return beenRead;
        }

        public int getLastRow()
        {
            return lastRow;
        }

        public int getColCount()
        {
            return numTblCols;
        }

        public ArrayList getHidePDCList()
        {
            return hidePDCList;
        }

        public ArrayList getPDCList()
        {
            return PDCList;
        }

        public ArrayList getContainerList()
        {
            // Side effect: turning AutoSize off here is what lets grid_Paint start growing the
            // grid by hand.
            grid.AutoSize = false;
            return this.containerList;
        }

        public ArrayList getActivePDCList()
        {
            // Returns a shallow copy, so callers can add or remove entries without changing this
            // page's list, though the items themselves are shared. The other list getters return
            // the live lists.
            return (ArrayList) this.activePDCList.Clone();
        }
    }
}
