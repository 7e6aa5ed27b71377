using System;
using System.Windows.Forms;

namespace Insight
{
    class obdavioDigitalPoint : MonitorPoint
    {
        private string[] digitalNames = { "OFF", "ON" };

        /// <summary>
        /// Parses a digital definition; the off and on labels default to OFF and ON when not given.
        /// </summary>
        public obdavioDigitalPoint(String input)
        {
            //U_DIGIACT_
            //New DigitalInputMonitorPoint("U_DIGIACT1", "Digital Input 1", "LOW", "HIGH");
            //New DigitalInputMonitorPoint("U_DIGIACT12", "Digital Input 12", "OFF", "ON");
            String temp = input.Substring(input.IndexOf('(') + 1);
            temp = temp.Substring(0, temp.IndexOf(')'));
            String[] elements = temp.Split(',');

            //Element 0 is Read Message
            //Element 1 is text 
            //Element 2 is Off Message (optional)
            //Element 3 is On Message (optional)
            elements[0] = elements[0].Substring(elements[0].IndexOf('"') + 1);
            readMsg = elements[0].Substring(0, elements[0].IndexOf('"'));

            elements[1] = elements[1].Substring(elements[1].IndexOf('"') + 1);
            textString = elements[1].Substring(0, elements[1].IndexOf('"'));

            // Custom labels only when both are present.
            if (elements.Length == 4)
            {
                digitalNames[0] = elements[2].Substring(elements[2].IndexOf('"') + 1);
                digitalNames[0] = digitalNames[0].Substring(0, digitalNames[0].IndexOf('"'));
                digitalNames[1] = elements[3].Substring(elements[3].IndexOf('"') + 1);
                digitalNames[1] = digitalNames[1].Substring(0, digitalNames[1].IndexOf('"'));
            }

            //Some defaults for this point type.
            sMin = 0;
            sMax = 1;
            min = 0;
            max = 1;

            init();
        }

        public override void setRawData(String rawData)
        {
            base.setRawData(rawData);

            // A raw value of 2 or more leaves the label unchanged; a negative value would index
            // out of range.
            if (rawInt < digitalNames.Length)
            {
                this.Text = textString + ": " + digitalNames[rawInt];
            }
            

        }
    }
}
