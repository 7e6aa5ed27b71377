/*
 * Reports airflow in CFM computed from a pressure reading, using the K factor and area supplied by
 * a CFMRangePDC built from the shape, dimension and factor parameter keys. setPointTable hands the
 * shared table to that range object as well as to the base, so both have it before a read. Each
 * read scales the raw value and assigns it to Data, whose setter treats it as pressure and stores
 * the rounded CFM result.
 */
using System;

namespace LoadAndBalanceII
{
    class CFMPoint : MonitorPoint
    {
        CFMRangePDC myRange;
        double pressure;
        double cfm;

        public CFMPoint(String pParameter, int pPosition, String text,string units, 
            string shapeParam, int shapePos,
            string diamParam, int diamPos,
            string lenParam, int lenPos,
            string widParam, int widPos,
            string kParam, int kPos,
            string jParam, int jPos)
            : base(pParameter, pPosition, text)
        {
            myRange = new CFMRangePDC(0, 1023,
                shapeParam, shapePos,
                0, 0,
                diamParam, diamPos,
                lenParam, lenPos,
                widParam, widPos,
                kParam, kPos,
                jParam, jPos);
            Position = pPosition;
            Parameter = pParameter;
            // Both stay at -1 until the first Data assignment, so the getter returns -1 before any
            // read.
            pressure = -1;
            cfm = -1;
            setLabelData("4005 CFM ");
            Min = 0;
            Max = 1023;
            ScaleMin = 0.0;
            ScaleMax = 100.0;
            Decimals = 2;
        }

        public override void setPointTable(System.Collections.Hashtable pTable)
        {
            myRange.setPointTable(pTable);
            base.setPointTable(pTable);
        }

        public override double Data
        {
            get
            {
                return cfm;
            }
            set
            {
                pressure = value;
                // Example: pressure 0.25, K factor 1 and area 288 give 4005 × 0.5 × 2 = 4005 CFM,
                // which is then rounded to a whole number.
                cfm = 4005 * Math.Sqrt(pressure / myRange.KFactor) * (myRange.Area / 144.0);
                cfm = Math.Round(cfm);
                base.Data = cfm;
                setLabelData(cfm.ToString() + " CFM");
            }
        }
        public override bool processReadResponse(string response)
        {
            double raw;

            if (response.Trim().Equals(""))
                return false;
            Format.obdavioStringToInt(response);

            raw = (double)Format.obdavioStringToInt(response);

            raw = Format.intScale((int)raw, 0, 1, (int)Min, (int)Max);
            Data = raw;

            return (true);
        }

        public override int GetHashCode()
        {
            return ((Parameter + Position.ToString()).GetHashCode());
        }
    }
}
