/*
 * Presents several alternative monitor points as one, delegating to the first one whose isActive()
 * returns true and falling back to a default point when none is. Display properties, the read
 * request and response parsing all scan the alternatives in insertion order, so priority follows
 * the order of addPoint calls. A point table given to this object is passed on to the default and
 * every alternative, so their conditions are checked against the same table. ForceSpan ties the
 * default point's scale to a controller's AO1 span for later reads.
 */
using System.Collections;

namespace LoadAndBalanceII
{
    class MultiPoint : MonitorPoint
    {
        /// <summary>
        /// Supplies units, limits, read message and parsing whenever no alternative is active.
        /// </summary>
        private MonitorPoint defPoint;
        /// <summary>
        /// Holds MonitorPoint entries only; the earliest active entry takes precedence over later
        /// ones.
        /// </summary>
        private ArrayList monTable;
        /// <summary>
        /// Set only through ForceSpan; stays null until then, which skips the span adjustment.
        /// </summary>
        private SZ1025B m_controller;
        private bool m_IsAO1;

        public MultiPoint(MonitorPoint defMonitorPoint)
            : base(defMonitorPoint.Parameter, defMonitorPoint.Position, defMonitorPoint.DisplayText)
        {
            defPoint = defMonitorPoint;
            // The wrapped point shares the table this object holds at construction.
            defPoint.setPointTable(this.getPointTable());
            this.monTable = new ArrayList();
        }

        public MultiPoint(string parameter, int position, string text, string units, int scaleMin, int scaleMax, int decimals)
            : base(parameter, position, text)
        {
            defPoint = new MonitorPoint(parameter, position, text, units, scaleMin, scaleMax, decimals);
            this.monTable = new ArrayList();
        }

        /// <summary>
        /// The hide condition is attached and the current table given, so the point's activity can
        /// be judged against the shared table right away.
        /// </summary>
        public void addPoint(HidePDC pointHideCondition, MonitorPoint point)
        {
            point.addPointCondition(pointHideCondition);
            monTable.Add(point);
            point.setPointTable(this.getPointTable());
        }

        /// <summary>
        /// No condition or table is attached here; the point receives a table only at the next
        /// setPointTable call.
        /// </summary>
        public void addPoint(MonitorPoint p)
        {
            monTable.Add(p);
        }

        public override void setPointTable(Hashtable pTable)
        {
            base.setPointTable(pTable);
            defPoint.setPointTable(pTable);
            foreach (MonitorPoint points in monTable)
            {
                points.setPointTable(pTable);
            }
        }

        /// <summary>
        /// The getter reads from the active or default point, never from the base value the setter
        /// writes; Min, Max, ScaleMin, ScaleMax and Decimals below follow the same pattern.
        /// </summary>
        public override string Units
        {
            get
            {
                foreach (MonitorPoint mon in monTable)
                {
                    if (mon.isActive())
                        return mon.Units;
                }
                return defPoint.Units;
            }
            set
            {
                base.Units = value;
            }
        }

        public override int Min
        {
            get
            {
                foreach (MonitorPoint mon in monTable)
                {
                    if (mon.isActive())
                        return mon.Min;
                }
                return defPoint.Min;
            }
            set
            {
                base.Min = value;
            }
        }

        public override int Max
        {
            get
            {
                foreach (MonitorPoint mon in monTable)
                {
                    if (mon.isActive())
                        return mon.Max;
                }
                return defPoint.Max;
            }
            set
            {
                base.Max = value;
            }
        }
        public override double ScaleMin
        {
            get
            {
                foreach (MonitorPoint mon in monTable)
                {
                    if (mon.isActive())
                        return mon.ScaleMin;
                }
                return defPoint.ScaleMin;
            }
            set
            {
                base.ScaleMin = value;
            }
        }
        public override double ScaleMax
        {
            get
            {
                foreach (MonitorPoint mon in monTable)
                {
                    if (mon.isActive())
                        return mon.ScaleMax;
                }
                return defPoint.ScaleMax;
            }
            set
            {
                base.ScaleMax = value;
            }
        }
        public override int Decimals
        {
            get
            {
                foreach (MonitorPoint mon in monTable)
                {
                    if (mon.isActive())
                        return mon.Decimals;
                }
                return defPoint.Decimals;
            }
            set
            {
                base.Decimals = value;
            }
        }

        /// <summary>
        /// Builds the request from the same point choice the properties use.
        /// </summary>
        public override string getOBDAVIOReadMsg()
        {
            foreach (MonitorPoint mon in monTable)
            {
                if (mon.isActive())
                    return mon.getOBDAVIOReadMsg();
            }
            return defPoint.getOBDAVIOReadMsg();
        }

        public void ForceSpan(SZ1025B cont,bool is_Ao1)
        {
            this.m_controller = cont;
            this.m_IsAO1 = is_Ao1;
        }

        /// <summary>
        /// An active alternative parses the response and its result is returned even when false,
        /// without trying the default; on success its label text is copied onto this point's label.
        /// </summary>
        public override bool processReadResponse(string response)
        {
            foreach (MonitorPoint mon in monTable)
            {
                if (mon.isActive())
                {
                    bool operationSuccessful = mon.processReadResponse(response);
                    if (operationSuccessful)
                    {
                        this.setLabelData(mon.getDataLabel().Text);
                    }
                    return operationSuccessful;
                }
            }

            // Reached only when no alternative is active. For example, an AO1 span of exactly 16.0
            // sets the default scale to 40 to 200, and any other span sets it to 0 to 200.
            if (m_controller != null && m_IsAO1)
            {
                if (m_controller.getAO1Span() == 16.0)
                {
                    defPoint.ScaleMax = 200.0;
                    defPoint.ScaleMin = 40.0;
                }
                else
                {
                    defPoint.ScaleMax = 200.0;
                    defPoint.ScaleMin = 0.0;
                }
            }
            // Parsing runs after the scale update, so this response already uses the new range.
            bool dfltSuccessful = defPoint.processReadResponse(response);
            if (dfltSuccessful)
            {
                this.setLabelData(defPoint.getDataLabel().Text);
            }
            return dfltSuccessful;
        }

    }
}
