/*
 * Computes a CFM setpoint from a scaled input reading by applying a proportional band around a
 * setpoint and mapping the result between minimum and maximum CFM. The deadband, setpoint, band,
 * limits, action and control type all come from DataPoint entries in the shared point table,
 * addressed by hash keys the constructors build from parameter and position. setPointTable must
 * run first so myPoints is set. While the point is overridden, reads leave the computed value
 * alone and Data reads and writes a separate override value instead.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LoadAndBalanceII
{
    class CFMSetpoint : MonitorPoint
    {
        double cfmSetpoint;
        double ovrdSetpoint;

        int deadBandKey;
        int setpointKey;
        int propBandKey;
        int actionKey;
        int controlKey;

        public Hashtable myPoints;

        int minKey;
        int maxKey;

        /// <summary>
        /// inMin and inMax reach the base as the scale range, with the raw range left at 0 to 255;
        /// the second constructor takes raw and scale ranges separately.
        /// </summary>
        public CFMSetpoint(string inputParam, int inputPos, int inMin, int inMax, int inDec, string setpointParam, int setPointPos, string dbParam, int dbPos, 
            string propParam, int propPos, string minParam, int minPos, 
            string maxParam, int maxPos, string actionParam, int actionPos, string controlParam, int controlPos) :
            base(inputParam, inputPos, "Setpoint", "CFM",inMin,inMax,inDec)
        {
            cfmSetpoint = 0;
            ovrdSetpoint = 0;

            deadBandKey = (dbParam + dbPos.ToString()).GetHashCode();
            setpointKey = (setpointParam + setPointPos.ToString()).GetHashCode();
            propBandKey = (propParam + propPos.ToString()).GetHashCode();
            actionKey = (actionParam + actionPos.ToString()).GetHashCode();
            controlKey = (controlParam + controlPos.ToString()).GetHashCode();
            minKey = (minParam + minPos.ToString()).GetHashCode();
            maxKey = (maxParam + maxPos.ToString()).GetHashCode();
        }

        public CFMSetpoint(string inputParam, int inputPos, int inMin, int inMax, int inSmin, int inSmax, int inDec, string setpointParam, int setPointPos, string dbParam, int dbPos,
            string propParam, int propPos, string minParam, int minPos,
            string maxParam, int maxPos, string actionParam, int actionPos, string controlParam, int controlPos) :
            base(inputParam, inputPos, "Setpoint", "CFM", inMin, inMax, inSmin, inSmax, inDec)
        {
            cfmSetpoint = 0;
            ovrdSetpoint = 0;

            deadBandKey = (dbParam + dbPos.ToString()).GetHashCode();
            setpointKey = (setpointParam + setPointPos.ToString()).GetHashCode();
            propBandKey = (propParam + propPos.ToString()).GetHashCode();
            actionKey = (actionParam + actionPos.ToString()).GetHashCode();
            controlKey = (controlParam + controlPos.ToString()).GetHashCode();
            minKey = (minParam + minPos.ToString()).GetHashCode();
            maxKey = (maxParam + maxPos.ToString()).GetHashCode();
        }

        public double MinCFM
        {
            get
            {
                return (double)((DataPoint)myPoints[minKey]).Data;
            }

        }
        public double MaxCFM
        {
            get
            {
                return (double)((DataPoint)myPoints[maxKey]).Data;
            }

        }


        public double Deadband
        {
            get
            {
                return ((double)((DataPoint)myPoints[deadBandKey]).Data);
            }
        }

        public double Setpoint
        {
            get
            {
                return (double)((DataPoint)myPoints[setpointKey]).Data;
            }
        }

        public double PropBand
        {
            get
            {
                return (double)((DataPoint)myPoints[propBandKey]).Data;
            }
        }

        public AnalogOutputAction ControlAction
        {
            get
            {
                return ((AnalogOutputAction)((DataPoint)myPoints[actionKey]).Data);
            }
        }

        public AnalogControlType ControlType
        {
            get
            {
                return ((AnalogControlType)((DataPoint)myPoints[controlKey]).Data);
            }
        }

        public override void setPointTable(System.Collections.Hashtable pTable)
        {
            base.setPointTable(pTable);
            myPoints = pTable;
        }

        /// <summary>
        /// Unlike the base property, this never touches the point table or raises DataChanged; it
        /// only switches between the two stored values by IsOverridden.
        /// </summary>
        public override double Data
        {
            get
            {
                if (IsOverridden)
                    return (ovrdSetpoint);
                else
                    return (cfmSetpoint);
            }
            set
            {
                if (IsOverridden)
                {
                    ovrdSetpoint = value;
                }
                else
                {
                    cfmSetpoint = value;
                }
            }
        }

        public override bool processReadResponse(string response)
        {
            double raw;

            if (response.Trim().Equals(""))
                return false;

            // When overridden the reading is not processed, yet the method still returns true, as
            // it also does when the scaled text fails to parse.
            if (!IsOverridden)
            {
                raw = (double)Format.obdavioStringToInt(response);

                response = Format.DecimalScale(raw.ToString(), Min, Max, ScaleMin, ScaleMax, Decimals, false, false);

                double value;

                if (Double.TryParse(response, out value))
                {
                    value = Math.Round(value, Decimals);

                    // A missing table entry or an unset table surfaces here as an exception, which
                    // is shown in a message box and leaves cfmSetpoint at whatever step it
                    // reached.
                    try
                    {
                        // Fraction of the band: heating with value 76, setpoint 72, deadband 1 and
                        // band 4 gives (76 − 73) / 4 = 0.75; any other control type uses the
                        // cooling form, where value 70 gives (72 − 71) / 4 = 0.25. A PropBand of 0
                        // throws nothing with doubles; a nonzero numerator gives infinity, which
                        // the clamps pin to a limit when MaxCFM exceeds MinCFM.
                        if (ControlType == AnalogControlType.Heating)
                        {
                            cfmSetpoint = (value - (Setpoint + Deadband)) / (PropBand);
                        }
                        else
                        {
                            cfmSetpoint = (Setpoint - (value + Deadband)) / (PropBand);
                        }

                        // With MinCFM 200 and MaxCFM 1000, fraction 0.25 becomes 0.25 × 800 + 200
                        // = 400. A reading inside the deadband gives a negative fraction and so
                        // clamps to MinCFM.
                        cfmSetpoint = cfmSetpoint * (MaxCFM - MinCFM) + MinCFM;

                        if (cfmSetpoint < MinCFM)
                            cfmSetpoint = MinCFM;

                        if (cfmSetpoint > MaxCFM)
                            cfmSetpoint = MaxCFM;

                        // The label shows the value rounded to a whole CFM, while cfmSetpoint
                        // keeps the unrounded value.
                        setLabelData(System.Math.Round(cfmSetpoint).ToString() + " CFM");
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("Exception in CFMSetpoint\r\n " + e.ToString());
                    }
                }
                else
                {
                    MessageBox.Show("Error Formatting data ");
                }
            }
            return true;
        }
    }
}
