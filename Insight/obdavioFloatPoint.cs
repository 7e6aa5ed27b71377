/*
 * Parses a float monitor point definition into a read message, a label and a unit. Incoming data
 * is shown as a number decoded from hex by the inherited format helper.
 */
using System;
using System.Windows.Forms;

namespace Insight
{
    class obdavioFloatPoint : MonitorPoint
    {
        public obdavioFloatPoint(String input)
        {
            //F_LOADED_
            //New FloatPoint("F_LOADED1", "Loaded 1", "CFM");
            String temp = input.Substring(input.IndexOf('(') + 1);
            temp = temp.Substring(0, temp.IndexOf(')'));
            String[] elements = temp.Split(',');

            //Element 0 is Read Message
            elements[0] = elements[0].Substring(elements[0].IndexOf('"') + 1);
            readMsg = elements[0].Substring(0, elements[0].IndexOf('"'));

            //Element 1 is Text String
            elements[1] = elements[1].Substring(elements[1].IndexOf('"') + 1);
            textString = elements[1].Substring(0, elements[1].IndexOf('"'));

            //Element 2 is Unit Name
            unitString = elements[2].Substring(elements[2].IndexOf('"') + 1);
            unitString = unitString.Substring(0, unitString.IndexOf('"'));

            init();
        }

        public override void setRawData(string rawData)
        {
            // The decoded text is shown as it comes back and also parsed into yData, so it must be
            // a number that double.Parse accepts in the current culture.
            string hex = format.ConvertHexToSingle(rawData); 
            this.Text = textString + ": " +  hex + " " + unitString;
            yData = double.Parse(hex);
        }
    
    }
}
