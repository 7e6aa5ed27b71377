/*
 * Shows an on/off reading as text: a raw 0 shows the off text and any other value the on text,
 * which default to "On" and "Off".
 */
using System;

namespace LoadAndBalanceII
{
    class DigitalPoint : MonitorPoint
    {
        String onValue;
        String offValue;

        public DigitalPoint(String parameter, int position, String text) :
            base(parameter, position, text)
        {
            onValue = "On";
            offValue = "Off";
        }

        /// <summary>
        /// The off text comes before the on text in this argument list.
        /// </summary>
        public DigitalPoint(String parameter, int position, String text, String OffValue, String OnValue) :
            base(parameter, position, text)
        {
            onValue = OnValue;
            offValue = OffValue;
        }

        public override bool processReadResponse(string response)
        {
            int data;

            if (response.Trim().Equals(""))
                return (false);

            data = Format.obdavioStringToInt(response);

            if (data == 0)
                setLabelData(offValue);
            else
                setLabelData(onValue);
            // Data keeps the raw integer, not just 0 or 1.
            Data = data;
            return (true);
        }
    }
}
