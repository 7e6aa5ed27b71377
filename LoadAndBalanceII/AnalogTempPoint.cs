/*
 * Analog point whose units are always "°F"; the shorter constructor fixes the raw range at 0 to
 * 255, while the longer one takes the raw range as min and max.
 */
namespace LoadAndBalanceII
{
    class AnalogTempPoint : AnalogPoint
    {
        public AnalogTempPoint(string parameter, int position, string text, int scaleMin, int scaleMax, int decimals) :
            base(parameter,position,text,"°F", 0,255,scaleMin,scaleMax,decimals)
        {

        }
        public AnalogTempPoint(string parameter, int position, string text, int min, int max, int scaleMin, int scaleMax, int decimals) :
            base(parameter, position, text, "°F", min, max, scaleMin, scaleMax, decimals)
        {

        }


    }
}
