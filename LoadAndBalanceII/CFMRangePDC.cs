/*
 * Computes a fan's maximum airflow from live values kept in a shared point table, and reports that
 * airflow as the scale maximum of a range modifier. Each raw value (shape, diameter, length,
 * width, K and J factors) is read from or written to the table under an int key made by hashing a
 * command string joined with a position number. Until setPointTable supplies a table, or when a
 * key is missing, each raw getter returns -1. Area picks a circle or rectangle formula by Shape,
 * MaxCFM turns that area into airflow using the K factor, and ScaleMax returns MaxCFM instead of a
 * stored value.
 */
using System;
using System.Collections;

namespace LoadAndBalanceII {
    /// <summary>
    /// This class accepts static commands to use to find current values of the shape, diameter, and length/width, and uses those values 
    /// to calculate the maximum CFM for a fan. 
    /// </summary>
    class CFMRangePDC : RangePDC {
        /// <summary>
        /// Each position is paired with the command string of the same name to form a lookup key in
        /// the point table.
        /// </summary>
        private int shapePos, circLow, circHigh, diamPos, lenPos, widthPos, kPos, jPos;
        private string shapeCmnd, diamCmnd, lenCmnd, widthCmnd, kCmnd, jCmnd;
        private Hashtable pointTable;

        /// <summary>
        /// With no J command, the J key becomes the hash of "" plus "0", so JFactor only resolves
        /// if a point with that key exists.
        /// </summary>
        public CFMRangePDC(int rlow, int rhigh, string shapec, int shapep, int circl, int circh, string diamCmd, int diamPos, string lenc, int lenp, string widc, int widp, string kc, int kp) : this(rlow, rhigh, shapec, shapep, circl, circh, diamCmd, diamPos, lenc, lenp, widc, widp, kc, kp, "", 0) {
        }

        public CFMRangePDC(int rlow, int rhigh, string shapec, int shapep, int circl, int circh, string diamc, int diamp, string lenc, int lenp, string widc, int widp, string kc, int kp, string jc, int jp) {
            // Controller checks for the CFMRange type before handing this modifier its data table.
            Type = ModifierType.CFMRange;
            // Until a table is set, every raw getter returns -1 and MaxCFM falls to -1.
            pointTable = null;
            Min = rlow;
            Max = rhigh;
            this.shapeCmnd = shapec;
            this.shapePos = shapep;
            this.circLow = circl;
            this.circHigh = circh;
            this.diamCmnd = diamc;
            this.diamPos = diamp;
            this.lenCmnd = lenc;
            this.lenPos = lenp;
            this.widthCmnd = widc;
            this.widthPos = widp;
            this.kCmnd = kc;
            this.kPos = kp;
            this.jCmnd = jc;
            this.jPos = jp;
        }

        public override void setPointTable(Hashtable pTable) {
            // The table is held by reference, so values changed in it later are seen here, and
            // setters write into the same DataPoints.
            pointTable = pTable;
        }
        
        /* Raw Data Points */
        public int Shape {
            get {
                // The stored value is cast to int, dropping any fraction; -1 for a missing shape
                // makes Area use the rectangle formula.
                if (pointTable != null && pointTable.ContainsKey(ShapeCode))
                    return (int)((DataPoint)pointTable[ShapeCode]).Data;
                else
                    return -1;
            }
            set {
                if (pointTable != null && pointTable.ContainsKey(ShapeCode))
                    ((DataPoint)pointTable[ShapeCode]).Data = value;
            }
        }
        public double Diameter {
            get {
                if (pointTable != null && pointTable.ContainsKey(DiameterCode))
                    return ((DataPoint)pointTable[DiameterCode]).Data;
                else
                    return -1;
            }
            set {
                if (pointTable != null && pointTable.ContainsKey(DiameterCode))
                    ((DataPoint)pointTable[DiameterCode]).Data = value;
            }
        }
        public double Length {
            get {
                if (pointTable != null && pointTable.ContainsKey(LengthCode))
                    return ((DataPoint)pointTable[LengthCode]).Data;
                else
                    return -1;
            }
            set {
                if (pointTable != null && pointTable.ContainsKey(LengthCode))
                    ((DataPoint)pointTable[LengthCode]).Data = value;
            }
        }
        public double Width {
            get {
                if (pointTable != null && pointTable.ContainsKey(WidthCode))
                    return ((DataPoint)pointTable[WidthCode]).Data;
                else
                    return -1;
            }
            set {
                if (pointTable != null && pointTable.ContainsKey(WidthCode))
                    ((DataPoint)pointTable[WidthCode]).Data = value;
            }
        }
        public int JFactor {
            get {
                if (pointTable != null && pointTable.ContainsKey(JFactorCode)) {
                    return (int)((DataPoint)pointTable[JFactorCode]).Data;
                }
                else
                    return -1;
            }
            set {
                if (pointTable != null && pointTable.ContainsKey(JFactorCode))
                    ((DataPoint)pointTable[JFactorCode]).Data = value;
            }
        }
        public double KFactor {
            get {
                if (pointTable != null && pointTable.ContainsKey(KFactorCode)) {
                    double k = ((DataPoint)pointTable[KFactorCode]).Data;
                    // A J factor of 1 means the stored K is inverted before use, so a stored 4
                    // becomes 0.25.
                    if (JFactor == 1)
                        return 1 / k;
                    else
                        return k;
                }
                else
                    return -1;
            }
            set {
                if (pointTable != null && pointTable.ContainsKey(KFactorCode))
                    ((DataPoint)pointTable[KFactorCode]).Data = value;
            }
        }

        /* Calculated Points */
        public double Area {
            get {
                double area = -1;
                // Shape 0 uses the circle formula; any other value, -1 included, uses length times
                // width. A diameter of 12 gives about 113.1.
                if (Shape == 0) {
                    area = (Math.PI * Diameter * Diameter)/4;
                }
                else {
                    area = Length * Width;
                }
                return area;
            }
        }

        public double MaxCFM {
            get {
                double area = Area;
                // Tracing the circle example: 113.1 / 144 is about 0.785, times 4005 is about
                // 3146.
                double CFM = 4005 * (area / 144);
                // A K of 4 divides by 2, giving about 1573; a K of zero or below, including the -1
                // for a missing point, makes the result -1.
                if (KFactor > 0) {
                    CFM /= Math.Sqrt(KFactor);
                }
                else
                    CFM = -1;
                return CFM;
            }
        }
        /* Scale Overrides */
        public override double ScaleMax {
            get {
                // The getter ignores whatever the setter stored in the base class and always
                // recomputes from the table.
                return MaxCFM;
            }
            set {
                base.ScaleMax = value;
            }
        }

        /* Point Codes */
        public int ShapeCode {
            get {
                // The table is indexed by this int, so the command and position must reproduce the
                // key the point was stored under.
                return (shapeCmnd + shapePos.ToString()).GetHashCode();
            }
        }

        public int DiameterCode {
            get {
                return (diamCmnd + diamPos.ToString()).GetHashCode();
            }
        }

        public int LengthCode {
            get {
                return (lenCmnd + lenPos.ToString()).GetHashCode();
            }
        }

        public int WidthCode {
            get {
                return (widthCmnd + widthPos.ToString()).GetHashCode();
            }
        }

        public int JFactorCode {
            get {
                return (jCmnd + jPos.ToString()).GetHashCode();
            }
        }

        public int KFactorCode {
            get {
                return (kCmnd + kPos.ToString()).GetHashCode();
            }
        }

        public override string ToString() {
            // Values whose points are absent print as -1.
            return "Area: " + Area.ToString() +
                "\r\nLength: " + Length.ToString() +
                "\r\nWidth: " + Width.ToString() +
                "\r\nDiameter: " + Diameter.ToString() +
                "\r\nKFactor: " + KFactor.ToString() +
                "\r\nJFactor: " + JFactor.ToString() +
                "\r\nMaxCFM: " + MaxCFM.ToString();
        }
    }
}
