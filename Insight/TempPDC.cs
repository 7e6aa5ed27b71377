/*
 * A one-row panel that shows a caption, an editable number and a °F label. It is built from a
 * textual definition and driven by a list of scaling ranges. Range definitions arrive through
 * addInfo and become the current range. setPDCRange swaps ranges and remembers the previous one,
 * so refresh can convert the shown value from the old scale to the new. Incoming hex readings are
 * decoded and scaled through the current range, and any change to the box's text raises the
 * parent's PDCEvent.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace Insight
{
    class TempPDC : TableLayoutPanel, PDC, txtBoxPDC
    {
        private String pos;
        private int colSpan;
        private TextBox textbox;
        private Label label;
        private Label deg;
        private String param;
        private String min;
        private String max;
        private String Smin;
        private String Smax;
        private ValueFmtr format;
        private int dec;
        private ArrayList hidePoints;
        private PDCEvent controlEvent;
        /// <summary>
        /// Passed along with every change event; set from the fifth definition field.
        /// </summary>
        private Boolean causeRedraw;
        private Boolean hasHidePDC;
        private ArrayList rangeList;
        private PDCRange currRange;
        private PDCRange prevRange;
        private PDCRange defRange;
        /// <summary>
        /// Set by the first refresh that finds non-empty text, so the default range is recomputed
        /// only once.
        /// </summary>
        private Boolean hasValidDefRange;
        private System.EventHandler eHandler;

        public TempPDC(String input)
        {
            this.textbox = new TextBox();
            this.label = new Label();

            this.deg = new Label();
            this.deg.Text = "˚F";
            this.deg.AutoSize = true;

            this.ColumnCount = 3;
            this.RowCount = 1;



            this.textbox.Width = 50;
            this.format = new ValueFmtr();
            this.dec = 0;
            this.hidePoints = new ArrayList();
            this.rangeList = new ArrayList();
            this.controlEvent = null;

            // Kept in a field so refresh can detach and reattach the same delegate.
            this.eHandler = new System.EventHandler(this.temp_event);
            this.textbox.TextChanged += this.eHandler;

            this.Controls.Add(this.label, 0, 0);
            
            this.textbox.Dock = DockStyle.Top;
            this.Controls.Add(this.textbox, 1, 0); 
            
            this.Controls.Add(this.deg, 2, 0);

            // Fields after the last '(' are split on commas. For example, (2,"TEMP",5,"Room",true)
            // gives span 2, parameter TEMP, position 5, label Room and redraw on. Quoted fields
            // keep only the text between their first two quotes.
            String[] data = input.Substring(input.LastIndexOf("(") + 1).Split(',');

            try
            {
                // A span that is not an integer falls back to 1, and the exception is written only
                // to the console.
                this.colSpan = int.Parse(data[0]);
            }
            catch (Exception e)
            {
                this.colSpan = 1;
                Console.Write(e);
            }

            this.param = data[1].Substring(data[1].IndexOf('"') + 1);
            this.param = this.param.Substring(0, this.param.IndexOf('"'));
            this.pos = data[2];

            this.label.Text = data[3].Substring(data[3].IndexOf('"') + 1);
            this.label.Text = this.label.Text.Substring(0, this.label.Text.IndexOf('"'));

            this.causeRedraw = false;

            if (data[4].Contains("true"))
            {
                this.causeRedraw = true;
            }

            this.AutoSize = true;
            this.label.AutoSize = true;
            this.label.Font = new Font(this.label.Font.Name, 10);
            this.Height = label.Height;
            this.Width = label.Width + this.textbox.Width;
        }

        public PDCType Type
        {
            get
            {
                return PDCType.TempPDC;
            }
        }

        public int getSpan()
        {
            return this.colSpan;
        }

        public void setTxtBoxData(String data)
        {
            this.textbox.Text = data;
        }

        public void setRealData(double data)
        {
            double fdata = 0;

            // Converts a raw value to display units with the current range, so currRange must be
            // set before any data arrives.
            fdata = format.realScale(data, this.currRange.getScaleMin(), this.currRange.getScaleMax(), this.currRange.getMin(), this.currRange.getMax(), this.currRange.getDecPlaces(), true, currRange.isDiff());

            this.textbox.Text = fdata.ToString();
        }

        public void setData(String data)
        {
            // Decodes the hex word: bit 15 set means positive, with the remaining bits as the
            // magnitude; bit 15 clear means negative. For example, "8010" gives 16 and "0010"
            // gives -16.
            int idata = int.Parse(data, System.Globalization.NumberStyles.HexNumber);
            if ((idata & 0x8000) == 0x8000)
            {
                idata -= 0x8000;
            }
            else
            {
                idata = -idata;
            }

            try
            {
                double fdata = format.realScale(idata, this.currRange.getScaleMin(), this.currRange.getScaleMax(), this.currRange.getMin(), this.currRange.getMax(), this.currRange.getDecPlaces(), true, currRange.isDiff());

                //!< Only change the values if a difference is detected, preserves user input decimal places if they change since differences are not calculated with displayed value but unscaled resolution's precision
                double shown;
                // The box is rewritten only when the new value differs from the shown one by more
                // than half a unit in the last displayed place. For example, 1 decimal place gives
                // 5 / 10^2 = 0.05.
                if (this.textbox.Text != "" && double.TryParse(this.textbox.Text, out shown))
                {
                    fdata -= shown;
                    fdata = Math.Abs(fdata);
                    double precision = (5 / Math.Pow(10, this.currRange.getDecPlaces() + 1));
                    if (fdata > precision)
                        this.setRealData((float)idata);
                }
                else
                {
                    this.setRealData(idata);
                }
            }
            catch (Exception e)
            {
                // Any failure, such as no current range yet, replaces the current range with one
                // built from the min and max fields and the literals "0" and "100". The value is
                // then shown through the string scaler.
                MessageBox.Show("Error in TempPDC setData");
                this.currRange = new PDCRange(this.min, this.max, "0", "100");
                this.textbox.Text = this.format.scale(idata.ToString(), this.currRange.getScaleMin(), this.currRange.getScaleMax(), this.currRange.getMin(), this.currRange.getMax(), false);
            }
        } 

        public void setData(int intData)
        {
            // Scales an integer with the current range; unlike the string overload, there is no
            // hex decoding and no error fallback.
            this.textbox.Text = this.format.scale(intData, this.currRange.getScaleMin(), this.currRange.getScaleMax(), this.currRange.getMin(), this.currRange.getMax());
        }

        public void refresh()
        {
            // An empty box has nothing to rescale, and returning here also postpones the
            // default-range check below.
            if (this.textbox.Text.Trim() == "")
                return;

            if ((this.currRange != null) && (this.prevRange != null))
            {
                // Rescales only when the scaled bounds changed. Calling setPDCRange twice with the
                // same range makes prevRange equal currRange, so this step is skipped.
                if ((this.currRange.getScaleMax() != this.prevRange.getScaleMax()) || (this.currRange.getScaleMin() != this.prevRange.getScaleMin()))
                {
                    try
                    {
                        double data = double.Parse(this.textbox.Text);

                        //Descale current data (new range) to raw data
                        data = format.realScale(data, this.prevRange.getMin(), this.prevRange.getMax(), this.prevRange.getScaleMin(), this.prevRange.getScaleMax(), this.prevRange.getDecPlaces(), true, this.prevRange.isDiff());
                        // Detached so that writing the converted value does not raise the parent's
                        // change event as if the user had edited the box.
                        this.textbox.TextChanged -= this.eHandler;
                        this.setRealData(data);
                        this.textbox.TextChanged += this.eHandler;
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.ToString());
                    }
                }
            }

            if (this.hasValidDefRange == false)
            {
                this.checkDefaultRange();
                this.hasValidDefRange = true;
            }
        }

        private void checkDefaultRange()
        {
            // The last range in the list without a hide relation wins; if every range has one,
            // defRange keeps its earlier value.
            foreach (PDCRange range in this.rangeList)
            {
                if (!range.hasHideRelation())
                {
                    this.defRange = range;
                }
            }
        }

        public void addInfo(String info)
        {
            // Only the first matching constructor name is handled, and info that matches none of
            // them is ignored.
            if (info.Contains("new AdvVarRangePDC"))
            {
                this.processAdvVarRangePDC(info);
            }
            else if (info.Contains("new VarRangePDC"))
            {
                this.processVarRangePDC(info);
            }
            else if (info.Contains("new HideRangePDC"))
            {
                this.processHideRangePDC(info);
            }
            else if (info.Contains("new RangePDC"))
            {
                this.processRangePDC(info);
            }
            else if (info.Contains("new HidePDC"))
            {
                this.processHidePDC(info);
            }
        }

        public string getData()
        {
            return this.textbox.Text;
        }

        public string getRawData()
        {
            // Converts the shown text back to raw by passing the range bounds in the reverse order
            // from display scaling; currRange is required.
            return this.format.scale(this.textbox.Text, this.currRange.getMin(), this.currRange.getMax(), this.currRange.getScaleMin(), this.currRange.getScaleMax(), true);
        }    

        public String getReadMsg()
        {
            // The parameter is lower-cased here but not in getWriteMsg, and quote characters are
            // trimmed from both ends of the joined string.
            return (this.param.ToLower() + this.format.getValue(this.pos)).Trim(new char[] { '"' });
        }

        public String getWriteMsg()
        {
            return this.param + this.format.getValue(this.pos) +
                this.format.scale(this.textbox.Text, this.currRange.getMin(), this.currRange.getMax(), this.currRange.getScaleMin(), this.currRange.getScaleMax(), true);
        }

        private void processRangePDC(String info)
        {
            PDCRange temp = new PDCRange(info);
            this.currRange = temp;
            this.rangeList.Add(temp);
            // A plain range always becomes both current and default, even when other ranges were
            // added before it.
            this.defRange = temp;
        }

        public void processAdvVarRangePDC(String info)
        {
            AdvVarPDCRange temp = new AdvVarPDCRange(info);
            this.currRange = temp;

            // Variable ranges become the default only when they are the first range added.
            if (this.rangeList.Count == 0)
            {
                this.defRange = temp;
            }

            this.rangeList.Add(temp);
        }

        public void processVarRangePDC(String info)
        {
            VarPDCRange temp = new VarPDCRange(info);
            this.currRange = temp;

            if (this.rangeList.Count == 0)
            {
                this.defRange = temp;
            }

            this.rangeList.Add(temp);
        }

        private void processHideRangePDC(String info)
        {
            try
            {
                // Attaches to whichever range is current, normally the one most recently added.
                // Failures, including having no range yet, are only shown in a message box.
                this.currRange.addHideRangePDC(info);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error adding HideRangePDC to TempPDC");
            }

            // Recomputes the default the same way checkDefaultRange does, since the new hide
            // relation may now exclude a range.
            foreach (PDCRange range in this.rangeList)
            {
                if (!range.hasHideRelation())
                {
                    this.defRange = range;
                }
            }
        }

        public Boolean hasRange()
        {
            return true;
        }

        public void processHidePDC(String info)
        {
            // The split keeps the '(' on the first field, and Substring(1) strips it before the
            // quotes are trimmed. More than five fields selects the seven-field form, so that form
            // needs at least seven fields.
            String[] data = info.Substring(info.LastIndexOf("(")).Trim().Split(',');
            HidePoint tempHide;

            if (data.Length > 5)
            {
                tempHide = new HidePoint(data[0].Substring(1).Trim(new char[] { '"' }), data[1], data[2], data[3], data[4], data[5], data[6].Trim(new char[] { ')' }));
            }
            else
            {
                tempHide = new HidePoint(data[0].Substring(1).Trim(new char[] { '"' }), data[1], data[2], data[3], data[4]);
            }

            this.hasHidePDC = true;
            this.hidePoints.Add(tempHide);
        }

        public void setPDCRange(PDCRange RangePDC)
        {
            // Remembered so refresh can convert the shown value from this old range to the new
            // one.
            this.prevRange = this.currRange;
            this.currRange = RangePDC;
        }

        public void setDefRange()
        {
            this.setPDCRange(this.defRange);
        }

        public ArrayList getRangeList()
        {
            return this.rangeList;
        }

        public Boolean hasData()
        {
            return true;
        }

        public ArrayList getHideRelations()
        {
            return this.hidePoints;
        }

        public Boolean hasHideRelation()
        {
            return this.hasHidePDC;
        }

        private void temp_event(object sender, EventArgs e)
        {
            if (this.controlEvent != null)
            {
                // The text form of this element serves as its identifier and is sent with its
                // hash, the current text and the redraw flag.
                this.controlEvent(this.ToString(), this.ToString().GetHashCode(), this.getData(), this.causeRedraw);
            }
        }

        public void setEventHandle(PDCEvent parentEvent)
        {
            this.controlEvent = parentEvent;
        }

        public String getLabel()
        {
            return this.label.Text;
        }

        public Boolean redraw()
        {
            return this.causeRedraw;
        }

        public bool isVisible()
        {
            // Visibility is modelled by Enabled, so a hidden element stays on screen but cannot be
            // edited.
            return this.Enabled;
        }

        public void setVisible(bool visible)
        {
            this.Enabled = visible;
        }

        public override string ToString()
        {
            // param:pos is the identity string, and GetHashCode below derives from it so the two
            // stay consistent.
            return (this.param + ":" + this.pos).Trim();
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }
    }
}
