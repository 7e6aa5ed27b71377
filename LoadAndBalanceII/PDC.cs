using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LoadAndBalanceII
{
    /// <summary>
    /// A program display control: one parameter and position of a controller, shown on a program
    /// tab, that reads and writes its value in the ASCII protocol. The hide modifiers added to it
    /// decide when the controller shows it.
    /// </summary>
    abstract class PDC : Panel, OBDAVIOPoint
    {
        private ArrayList hidePoints = new ArrayList();
        private bool isVisible = true;

        public event DataChangeEvent DataChanged;

        /// <summary>
        /// Raises DataChanged, which the controller uses to store the value and apply modifiers.
        /// </summary>
        protected void pdcDataChanged(object sender, EventArgs e)
        {
            if (DataChanged != null)
                DataChanged(sender, e);
        }

        /// <summary>
        /// The number of columns this PDC occupies on its tab.
        /// </summary>
        public int ColumnSpan { get; set; }

        public string Parameter { get; set; }

        public int Position { get; set; }

        /// <summary>
        /// True for PDCs that exchange a value with the controller.
        /// </summary>
        public bool HasData { get; protected set; }

        /// <summary>
        /// True if the tab redraws after the modifiers have been applied to a change of this PDC.
        /// </summary>
        public bool CauseRefresh { get; set; }

        /// <summary>
        /// Set by the controller's hide modifiers; a hidden PDC is not shown and not written.
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                Visible = value;
            }
        }

        public virtual PDCType Type
        {
            get { return PDCType.Unknown; }
        }

        /// <summary>
        /// Marks a value that is out of range or not a number.
        /// </summary>
        public void HighLight(bool on)
        {
            BackColor = on ? Color.Orange : Color.Empty;
        }

        /// <summary>
        /// The value, or double.MaxValue when there is no number.
        /// </summary>
        public virtual double getData()
        {
            return double.MaxValue;
        }

        public virtual void setData(double data)
        {
        }

        public virtual bool hasRange()
        {
            return false;
        }

        /// <summary>
        /// Keeps the hide modifiers; other modifiers are for the PDCs that use them.
        /// </summary>
        public virtual void addModifier(PointModifier modPDC)
        {
            if (modPDC.Type == ModifierType.Hide)
                hidePoints.Add(modPDC);
        }

        public HidePDC[] getHidePoints()
        {
            return (HidePDC[])hidePoints.ToArray(typeof(HidePDC));
        }

        public virtual void refresh()
        {
        }

        public virtual void processOBDAVIOReadData(string readData)
        {
        }

        public virtual void processOBDAVIOWriteData(string writeData)
        {
        }

        /// <summary>
        /// The read message without address and checksum; empty for a PDC without data.
        /// </summary>
        public virtual string getOBDAVIOReadMsg()
        {
            return "";
        }

        public virtual string getOBDAVIOWriteMsg()
        {
            return "";
        }

        /// <summary>
        /// The same key as the controller's DataPoint for this parameter and position.
        /// </summary>
        public override int GetHashCode()
        {
            return (Parameter + Position).GetHashCode();
        }
    }
}
