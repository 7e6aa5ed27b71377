using System;
using System.Collections;

namespace LoadAndBalanceII
{
    /// <summary>
    /// A point that overrides any control values
    /// </summary>
    class Setpoint : MonitorPoint
    {
        private Boolean ovrdActive;
        private double ovrdValue;
        private MonitorPoint defPoint;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="defaultPoint">The point to override</param>
        public Setpoint(MonitorPoint defaultPoint) 
            : base(defaultPoint.Parameter, defaultPoint.Position, defaultPoint.DisplayText, defaultPoint.Units, defaultPoint.Min, defaultPoint.Max, (int)defaultPoint.ScaleMin, (int)defaultPoint.ScaleMax, defaultPoint.Decimals)
        {
            ovrdActive = false;
            ovrdValue = 0.0;
            defPoint = defaultPoint;
        }

        // deal with extra bookkeepping parameters passed in from the controller
        public override void setPointTable(Hashtable pTable)
        {
            // set this point's own hashkeys
            base.setPointTable(pTable);
            // The wrapped point gets the same table, so reads keep updating it even while the
            // override is shown.
            defPoint.setPointTable(pTable);
        }

        /// <summary>
        /// Whether or not the override is active
        /// </summary>
        public override bool IsOverridden
        {
            get
            {
                return ovrdActive;
            }
            set
            {
                ovrdActive = value;
            }
        }

        /// <summary>
        /// The data value. If there is an active override, returns the overriden value, otherwise returns the value based on the wcd register
        /// </summary>
        public override double Data
        {
            get
            {
                // While an override is active, reads return the typed value and ignore the
                // controller register.
                if (ovrdActive)
                {
                    return ovrdValue;
                }
                return defPoint.Data;
            }
            set
            {
                if (ovrdActive)
                {
                    // While overridden, writes change only the override value and the label.
                    // defPoint keeps the last value read from the controller.
                    ovrdValue = value;
                    setLabelData((ovrdValue).ToString() + " " + defPoint.Units);
                    return;
                }
                defPoint.Data = value;
            }
        }

        /// <summary>
        /// The minimum bounds of the shown data
        /// </summary>
        public override double ScaleMin
        {
            get
            {
                return defPoint.ScaleMin;
            }
            set
            {
                defPoint.ScaleMin = value;
            }
        }

        /// <summary>
        /// The maximum bounds of the shown data
        /// </summary>
        public override double ScaleMax
        {
            get
            {
                return defPoint.ScaleMax;
            }
            set
            {
                defPoint.ScaleMax = value;
            }
        }

        /// <summary>
        /// The number of decimals for the displayed state
        /// </summary>
        public override int Decimals
        {
            get
            {
                return defPoint.Decimals;
            }
            set
            {
                defPoint.Decimals = value;
            }
        }

        /// <summary>
        /// Processes the modbus response, if there's not an active override
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public override bool processReadResponse(string response)
        {
            // While overridden the response is ignored, and the label keeps showing the override
            // value.
            if (ovrdActive)
            {
                setLabelData((ovrdValue).ToString() + " "+Units);
                return true;
            }
            else
            {
                // defPoint parses the response, and its label text is copied here so both show the
                // same reading.
                bool success = defPoint.processReadResponse(response);
                setLabelData(defPoint.getDataLabel().Text);
                if (!success)
                {
                    // On a failed parse, Data is reset from defPoint's current value. With no
                    // override active, that writes defPoint's own value back into it.
                    Data = defPoint.Data;
                }
                return success;
            }
        }
    }
}
