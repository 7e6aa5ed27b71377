/*
 * Scaled analog point that only forwards to MonitorPoint; the shorter constructor fixes the raw
 * range at 0 to 255 and takes only the scale range and decimals.
 */
namespace LoadAndBalanceII
{
    class AnalogPoint : MonitorPoint
    {
        public AnalogPoint(string parameter, int position, string text, string units, int rawMin, int rawMax, int scaleMin, int scaleMax, int decimals)  :
            base(parameter,position,text,units,rawMin,rawMax,scaleMin,scaleMax,decimals)
        {

        }

        public AnalogPoint(string parameter, int position, string text, string units, int scaleMin, int scaleMax, int decimals) :
            this(parameter,position,text,units,0,255,scaleMin,scaleMax,decimals)
        {

        }
    }
}
