/*
 * A checkbox control that mirrors a single on/off controller value, optionally inverted so that a
 * checked box means 0. Reads set the box from the returned integer, while getData and the write
 * message derive the value from the box. Both the read and write messages address the value by
 * parameter plus a four-digit hex bit mask of the position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LoadAndBalanceII
{
    class CheckPDC : PDC
    {
        CheckBox myCheck;
        String posString;
        bool inverted;

        public CheckPDC(int columnSpan, string parameter, int position, string text, bool invert) :
            this(columnSpan, parameter, position, text, invert, false)
        {

        }

        public CheckPDC(int columnSpan, string parameter, int position, string text, bool invert, bool causeRefresh) 
        {
            myCheck = new CheckBox();
            HasData = true;
            ColumnSpan = columnSpan;
            Position = position;
            Parameter = parameter;
            CauseRefresh = causeRefresh;
            myCheck.Text = text;
            inverted = invert;
            myCheck.AutoSize = true;
            myCheck.Font = new Font(myCheck.Font.Name, 10);

            Controls.Add(myCheck);

            AutoSize = true;
            // One bit per position in hex, zero-padded: position 2 gives 4 and then "0004";
            // positions above 15 give more than four digits.
            posString = ((int)(1 << position)).ToString("X");
            while (posString.Length < 4)
                posString = "0" + posString;

            myCheck.CheckStateChanged += new EventHandler(myCheck_CheckStateChanged);
        }

        void myCheck_CheckStateChanged(object sender, EventArgs e)
        {
            // Fires on user and programmatic changes alike. processOBDAVIOReadData also raises the
            // event itself, so one read can notify twice.
            pdcDataChanged(this, e);
        }

        public override PDCType Type
        {
            get { return (PDCType.CheckPDC); }
        }

        public bool IsInverted
        {
            get { return (inverted); }
        }

        public override double getData()
        {
            // Checked and inverted combine like exclusive or: checked and not inverted gives 1,
            // and unchecked and inverted also gives 1.
            if (myCheck.Checked)
            {
                if (inverted)
                    return (0);
                else
                    return (1);
            }
            else
            {
                if (inverted)
                    return (1);
                else
                    return (0);
            }

        }

        public override void processOBDAVIOReadData(string readData)
        {
            // A zero reading unchecks the box, or checks it when inverted; any nonzero reading
            // does the opposite.
            if ((Format.obdavioStringToInt(readData) == 0))
            {
                if (IsInverted)
                    myCheck.Checked = true;
                else
                    myCheck.Checked = false;
            }
            else
            {
                if (IsInverted)
                    myCheck.Checked = false;
                else
                    myCheck.Checked = true;
            }

            pdcDataChanged(this, new EventArgs());
        }
        public override string getOBDAVIOReadMsg()
        {
            // Read messages use the lowercased parameter, unlike MonitorPoint, which uppercases
            // it.
            return (Parameter.ToLower() + posString);
        }

        public override string getOBDAVIOWriteMsg()
        {
            String data;
            // The suffix is "8001" exactly when getData would return 1 and "8000" when it would
            // return 0, so inversion applies on writes as it does on reads.
            if (myCheck.Checked)
            {
                if (inverted)
                    data = "8000";
                else
                    data = "8001";
            }
            else
            {
                if (inverted)
                    data = "8001";
                else
                    data = "8000";
            }

            return (Parameter + posString + data);
        }

        public override String ToString()
        {
            return (myCheck.Text + " " + Parameter + Position.ToString());
        }
    }
}
