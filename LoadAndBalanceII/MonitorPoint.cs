/*
 * Base class for a display point that reads one controller value, scales it and shows it on its
 * own Label. Each point is identified by parameter and position, and that pair builds both the
 * read message and the hash key used to find the point's DataPoint entry in a shared Hashtable.
 * When setPointTable has supplied that table and it holds the key, Data reads and writes the table
 * entry; otherwise it uses a local field. Hide conditions attached with addPointCondition decide,
 * through isActive, whether the point currently counts as active.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LoadAndBalanceII
{
    class MonitorPoint : OBDAVIOPoint
    {
        private String displayText;
        private String param;
        private String unit;
        private int pos;
        private int min;
        private int max;
        private double sMin;
        private double sMax;
        private int dec;
        private Label dataLabel;
        private double data;
        private String posString;

        private ArrayList hideList;

        public event DataChangeEvent DataChanged;

        private Boolean ovrdActive;
        /// <summary>
        /// Shared with subclasses; while it is null, Data falls back to the local field and
        /// isActive returns false.
        /// </summary>
        protected Hashtable pointTable;

        public MonitorPoint() :
            this("", 1, "Unknown Point")
        { }

        /// <summary>
        /// Defaults: no units, raw and scale ranges both 0 to 255, and no decimals.
        /// </summary>
        public MonitorPoint(String parameter, int position, String text) :
            this(parameter, position, text, "", 0, 255, 0)
        { }

        public MonitorPoint(String parameter, int position, String text, String units, int scaleMin, int scaleMax, int decimals) :
            this(parameter, position, text, units, 0, 255, scaleMin, scaleMax, decimals)
        { }

        public MonitorPoint(String parameter, int position, String text, String units) :
            this(parameter, position, text, units, 0, 255, 0)
        { }

        
        public MonitorPoint(String parameter, int position, String text, String units, int rawMin, int rawMax, 
            int scaleMin, int scaleMax, int decimals)
        {
            dataLabel = new Label();
            param = parameter;
            pos = position;
            displayText = text;
            unit = units;
            sMin= scaleMin;
            sMax =scaleMax;
            min = rawMin;
            max = rawMax;
            dec = decimals;
            pointTable = null;
            data = 0;
            ovrdActive = false;

            // Built once in the constructor as a hex bit mask of the position, padded to four
            // digits: position 3 gives 8, then "0008".
            posString = ((int)(1 << position)).ToString("X");
            while (posString.Length < 4)
                posString = "0" + posString;
            hideList = new ArrayList();
            setLabelData("1234567 A ");
        }

        public virtual void setPointTable(Hashtable pTable)
        {
            pointTable = pTable;
        }

        protected Hashtable getPointTable()
        {
            return pointTable;
        }

        public virtual void addPointCondition(PointModifier modPDC)
        {
            // Only Hide modifiers are kept; any other type is dropped.
            if (modPDC.Type == ModifierType.Hide)
                hideList.Add(modPDC);
        }

        public virtual PointModifier[] getHidePoints()
        {
            // ToArray returns a new array, so changing it does not change the stored list.
            return ((PointModifier[])hideList.ToArray(typeof(PointModifier)));
        }


        public Label getDataLabel()
        {
            return (dataLabel);
        }

        
        public virtual double getData()
        {
            return Data;
        }

        public void setLabelData(String data)
        {
            dataLabel.Text = data;
        }

        /// <summary>
        /// Subclasses such as CFMSetpoint read this to switch to a stored override value; the base
        /// class itself only stores the flag.
        /// </summary>
        public virtual Boolean IsOverridden
        {
            get
            {
                return (ovrdActive);
            }
            set
            {
                ovrdActive = value;
            }
        }

        public bool isActive()
        {
            int val = 0;

            if (pointTable != null)
            {
                // Each condition's own hash code is the table key. A value from Min to Max
                // inclusive counts only for a condition that is not inverted, so a range of 1 to 1
                // whose entry reads 1 makes the point inactive, and an inverted condition never
                // does.
                foreach (HidePDC myPdc in hideList)
                {
                    DataPoint tmpPnt = (DataPoint)pointTable[myPdc.GetHashCode()];

                    if (tmpPnt.Data >= myPdc.Min && tmpPnt.Data <= myPdc.Max)
                    {
                        if (!myPdc.isInverted())
                        {
                            val++;
                        }
                    }
                }

            }
            else
            {
                return (false);
            }
            if (val > 0)
            {
                return (false);
            }
            else
            {
                return true;
            }
        }


        public virtual double Data
        {
            get
            {
                // Reads come from the table entry whenever one exists under this point's key, so
                // changes made to that entry elsewhere show up here.
                if (pointTable != null && pointTable.ContainsKey(GetHashCode()))
                    return (((DataPoint)pointTable[GetHashCode()]).Data);
                else
                return (data);
            }
            set
            {
                // The event fires only when the new value differs from the local field, and before
                // either the field or the table entry is written, so handlers reading Data still
                // see the old value.
                if (data != value)
                {
                    if (DataChanged != null)
                        DataChanged(this,null);
                }
                data = value;

                if(pointTable != null && pointTable.ContainsKey(GetHashCode()))
                    ((DataPoint)pointTable[GetHashCode()]).Data = value;
            }
        }

        public String DisplayText
        {
            get
            {
                return (displayText);
            }

            set
            {
                displayText = value;
            }
        }

        public String Parameter
        {
            get
            {
                return (param);
            }
            set
            {
                param = value;
            }
        }

        public int Position
        {
            get
            {
                return (pos);
            }
            set
            {
                pos = value;
            }
        }

        public virtual String Units
        {
            get
            {
                return(unit);
            }
            set
            {
                unit = value;
            }
        }

        public virtual int Min
        {
            get
            {
                return (min);
            }
            set
            {
                min = value;
            }
        }

        public virtual int Max
        {
            get
            {
                return (max);
            }
            set
            {
                max = value;
            }
        }

        public virtual double ScaleMin
        {
            get
            {
                return (sMin);
            }

            set
            {
                sMin = value;
            }
        }

        public virtual double ScaleMax
        {
            get
            {
                return (sMax);
            }
            set
            {
                sMax = value;
            }
        }

        public virtual int Decimals
        {
            get
            {
                return (dec);
            }
            set
            {
                dec = value;
            }
        }


        public virtual Boolean processReadResponse(String response)
        {
            double rawNumber;
            double realVal;

            // Only an exact empty string is rejected here, while subclasses such as DigitalPoint
            // trim first.
            if (response.Equals(""))
                return (false);

            rawNumber = (double)Format.obdavioStringToInt(response);
            // Hands the raw integer, this point's raw range, scale range and decimals to
            // Format.DecimalScale, then parses the text it returns.
            response = Format.DecimalScale(rawNumber.ToString(),Min,Max,ScaleMin,ScaleMax,Decimals,false,false);
            
            
            // perform rounding again for possible comparisons later
            if( Double.TryParse(response,out realVal))
                {
                    realVal = Math.Round(realVal,Decimals);
                    Data = realVal; //has points table
                    data = realVal; //non specific point data
                    setLabelData(realVal.ToString() + " " + Units);
                }
                else
                {
                    // A parse failure shows a message box and returns false, leaving Data and the
                    // label unchanged.
                    MessageBox.Show("Could not parse response " + response);
                    return (false);
                }
            
            return (true);
        }


        public virtual String getOBDAVIOReadMsg()
        {
            // Example: parameter "ai" at position 3 gives "AI0008".
            return (Parameter.ToUpper() + posString);
        }

        public override int GetHashCode()
        {
            // Uses the same text formula as DataPoint.GetHashCode, so this is the key Data uses in
            // the point table; setting Parameter or Position changes the key.
            return ((param + pos.ToString()).GetHashCode());
        }


        public override String ToString()
        {
            return (param + pos.ToString() + " " + displayText);
        }
    }
}
