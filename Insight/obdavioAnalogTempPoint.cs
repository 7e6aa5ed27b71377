using System;
using System.Windows.Forms;

namespace Insight
{
    class obdavioAnalogTempPoint : MonitorPoint
    {

        /// <summary>
        /// Parses an analog temperature definition; the unit is always fixed to degrees Fahrenheit
        /// whatever the definition holds.
        /// </summary>
        public obdavioAnalogTempPoint(String input)
        {
            //U_TEMPACT_
            //New AnalogTempMonitorPoint("U_TEMPACT1", "Analog Temp 1", "Analog Temp 1", 32, -10, 37, 0, 255, 70, 500);
            String temp = input.Substring(input.IndexOf('(') + 1);
            temp = temp.Substring(0, temp.IndexOf(')'));
            String[] elements = temp.Split(',');

            //Element 1 is Text (Either test or quoted text)
            if (elements[1].Contains("\""))
            {
                elements[1] = elements[1].Substring(elements[1].IndexOf('"') + 1);
                textString = elements[1].Substring(0, elements[1].IndexOf('"'));
            }
            else
            {
                textString = elements[1];
            }
            unitString = "°F";

            //Element 0 is Read Message
            elements[0] = elements[0].Substring(elements[0].IndexOf('"') + 1);
            readMsg = elements[0].Substring(0, elements[0].IndexOf('"'));

            // Only the eleven-element form carries raw min and max and the differential flag in
            // element 6.
            if (elements.Length == 11)
            {
                setMin(elements[9].Trim());
                setMax(elements[10].Trim());
                // isDiff is only ever set here, never cleared, so it stays false for every shorter
                // definition.
                if (elements[6].Contains("true")) //Then this is differential pressure Analog 8
                {
                    isDiff = true;
                }
            }
            else
            {
                min = 0;
                max = 255;
            }

            //Element 2 is rawValueLow     
            //Element 3 is rawvalueHigh
            setScaleMin(elements[2].Trim());
            setScaleMax(elements[3].Trim());
            //Element 4 is Number of Decimal Places.
            setDecimalPlace(elements[4]);

            init();
        }
    }
}
