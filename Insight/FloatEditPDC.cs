/*
 * A row of label, text box and units for a floating-point value, built from a definition string.
 * Values arrive as hex text and are shown as decimal text through ValueFmtr.ConvertHexToSingle;
 * the write message turns the box text back into hex with ConvertSingleToHex, after a
 * parameter-and-position prefix. Each text change calls the PDCEvent given to setEventHandle with
 * the key "param:pos", its hash, the current data and the redraw flag. hasRange() returns false,
 * so a ContainerPDC passes no range calls to it, and addInfo acts only on HidePDC lines.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace Insight
{
    /// <summary>
    /// Implements an Edit Box for floating point values
    /// </summary>
    class FloatEditPDC: TableLayoutPanel, PDC
    {
        private string param;
        private string pos;
        private int colSpan;
        private TextBox textbox;
        private Label label;
        private Label units;
        private ValueFmtr format;
        
        private bool hasHidePDC;
        private PDCEvent controlEvent;
        private ArrayList hidePoints;
        private bool causeRedraw;
        private string currData;
        
        public FloatEditPDC(string input)
        {
            // Example: text ending in (2,"P","3","Flow","cfm") splits into (2, "P", "3", "Flow"
            // and "cfm"); the fields are then read as span, parameter, position, label and units.
            string[] temp = input.Substring(input.LastIndexOf("(")).Split(new char[]{','});
            controlEvent = null;
            format = new ValueFmtr();
            hidePoints = new ArrayList();
            
            textbox = new TextBox();
            label = new Label();
            units = new Label();
            
            // The handler is attached before any text is set, so every later change to the box,
            // including one made by setData, raises the event once a PDCEvent is set.
            textbox.TextChanged += new EventHandler(Edit_Event);
            
            this.ColumnCount = 3;
            this.RowCount = 1;

            this.textbox.Width = 50;
            this.Controls.Add(label, 0, 0);
            this.Controls.Add(textbox, 1, 0);
            this.Controls.Add(units, 2, 0);
            
            causeRedraw = false;
            
            try
            {
                // Any exception in this block, such as fewer than five fields or a span that is
                // not a number, shows the input text; fields assigned after the failing step,
                // including param and pos, keep their defaults.
                colSpan = int.Parse(temp[0].Substring(1));
                temp[3] = temp[3].Trim(new char[]{'\"'});
                label.Text = temp[3].Trim();
                // Trim and Substring(1) remove the opening quote, and the next line cuts at the
                // last quote, so "cfm") becomes cfm.
                temp[4] = temp[4].Trim().Substring(1);
                temp[4] = temp[4].Substring(0,temp[4].LastIndexOf('\"'));
                units.Text=((string)(temp[4].Trim(new char[]{')'}))).Trim(new char[]{'\"'});
                
                label.Font = new Font(label.Font.Name, 10);
                units.Font = new Font(units.Font.Name, 10);
                
                label.AutoSize = true;
                units.AutoSize = true;
                textbox.Height = label.Height;
                this.AutoSize = true;
                
                this.param = temp[1].Trim(new char[]{'\"'});
                this.pos = temp[2].Trim(new char[]{'\"'});
                // An optional sixth field containing "true" anywhere, for example true), makes
                // each change ask for a page redraw.
                if (temp.Length == 6)
                {
                    if (temp[5].Contains("true")) {
                        causeRedraw = true;
                    }
                }
            }
            
            catch(Exception)
            {
                MessageBox.Show(input);
            }
        }
        
        /// <summary>
        /// Return this PDCType enum
        /// </summary>
        public PDCType Type 
        { 
            get { return PDCType.FloatEditPDC; }
        }
        
        private void Edit_Event(object sender, EventArgs e)
        {
            if (controlEvent != null)
            {
                controlEvent(this.ToString(), this.ToString().GetHashCode(), this.getData(), causeRedraw);
            }
        }
        
        /// <summary>
        /// set the PDCEvent for this pdc
        /// </summary>
        /// <param name="ParentEvent"></param>
        public void setEventHandle(PDCEvent ParentEvent)
        {
            this.controlEvent = ParentEvent;
        }
        
        /// <summary>
        /// Returns the the starting column that this PDC controls
        /// </summary>
        public int getSpan()
        {
            return colSpan;
        }
        
        /// <summary>
        /// Get the data from the EditPDC
        /// </summary>
        /// <returns></returns>
        public string getData()
        {
            if(!textbox.Text.Equals(""))
            {
                return textbox.Text;
            }
            // An empty box reads as "0", so callers always get text that parses as a number when
            // the box is empty.
            return "0";
        }
        
        /// <summary>
        /// return the hideRelations of points in this PDC
        /// </summary>
        /// <returns></returns>
        public ArrayList getHideRelations()
        {
            return this.hidePoints;
        }
        
        /// <summary>
        /// check is this PDC has HidePDC
        /// </summary>
        /// <returns></returns>
        public bool hasHideRelation()
        {
            // The answer comes from the list itself, so it is true once any HidePDC line has been
            // processed.
            return hidePoints.Count!=0;
        }
        
        /// <summary>
        /// check if this PDC has usable data
        /// </summary>
        /// <returns></returns>
        public bool hasData()
        {
            return true;
        }
        
        /// <summary>
        /// Is there a valid range?
        /// </summary>
        public bool hasRange()
        {
            // Always false, which keeps ContainerPDC from casting this class to txtBoxPDC, an
            // interface it does not implement.
            return false;
        }
        
        /// <summary>
        /// refreshes the screen
        /// </summary>
        public void refresh()
        {
            ;
        }
        
        /// <summary>
        /// set the data of the textbox
        /// </summary>
        /// <param name="data"></param>
        public void setTxtBoxData(string data)
        {
            textbox.Text = data;
        }
        
        public void setData(string data)
        {
            // Setting Text raises TextChanged, so an incoming value is also reported through
            // controlEvent when one is set.
            textbox.Text = format.ConvertHexToSingle(data);
        }
        
        public void setData(int data)
        {
            textbox.Text = data.ToString();
        }
        
        public void setVisible(bool visible)
        {
            this.Enabled = visible;
        }
        
        public bool isVisible()
        {
            return this.Enabled;
        }
        
        public void addInfo(string info)
        {
            if (info.Contains("new HidePDC"))
            {
                processHidePDC(info);
            }
        }
        
        /// <summary>
        /// Read the line of input for the HidePDC entries
        /// /// <param name="info">input from mimic file</param>
        /// </summary>
        private void processHidePDC(string info)
        {
            // The text after the last '(' is split on commas; more than five fields selects the
            // seven-argument HidePoint, with ')' trimmed from the seventh field, and any other
            // count uses the five-argument form.
            string[] temp = info.Substring(info.LastIndexOf("(")).Trim().Split(new char[]{','});
            HidePoint point;
            if (temp.Length > 5)
            {
                point = new HidePoint(((string)(temp[0].Substring(1).Trim(new char[]{'\"'}))), ((string)(temp[1])), ((string)(temp[2])), ((string)(temp[3])), ((string)(temp[4])), ((string)(temp[5])), ((string)(temp[6].Trim(new char[]{')'}))));
            }
            else
            {
                point = new HidePoint(((string)(temp[0].Substring(1).Trim(new char[]{'\"'}))), ((string)(temp[1])), ((string)(temp[2])), ((string)(temp[3])), ((string)(temp[4])));
            }
            this.hasHidePDC = true;
            hidePoints.Add(point);
        }
        
        public bool redraw()
        {
            return causeRedraw;
        }
        
        public string getReadMsg()
        {
            // Read and write messages both drop the first two characters of format.getValue(pos);
            // the read message uses param in lower case, and the write message keeps it as parsed.
            return param.ToLower() + format.getValue(pos).Substring(2);
        }
        
        public string getWriteMsg()
        {
            return param + format.getValue(pos).Substring(2) + format.ConvertSingleToHex(textbox.Text);
        }
        
        public override string ToString()
        {
            // This "param:pos" key is what the change event sends and what the hash is built from,
            // so two instances with the same parameter and position have equal hashes.
            return param.Trim() + ":" + pos.Trim();
        }
        
        public override int GetHashCode() 
        {
            return ToString().GetHashCode(); 
        }
    }
}
