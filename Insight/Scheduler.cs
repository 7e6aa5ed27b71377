/*
 * Turns a device's schedule type string into the matching Schedule form for a serial port and
 * device address, or into no schedule at all. The constructor does all the work once. hasSchedule
 * and getSchedule only report what it built, so callers should test hasSchedule first: schedule
 * stays null for the none, override and any unrecognised type. Multi-channel types build a titled
 * host Schedule holding a docked TabControl, with one Schedule page per channel, all sharing the
 * same port and address.
 */
using System;
using System.Windows.Forms;

namespace Insight
{
    class Scheduler
    {
        /// <summary>
        /// Null unless one of the recognised type branches in the constructor assigns it.
        /// </summary>
        private Schedule schedule;
        /// <summary>
        /// Set to true alongside every assignment of schedule, so it is false exactly when schedule
        /// is null.
        /// </summary>
        private bool exists;

        public Scheduler(string address, System.IO.Ports.SerialPort port, string type)
        {
            // A qualified name such as "this.SCH_7DAY" is cut to the text after its first dot,
            // giving "SCH_7DAY", before the comparisons below.
            if (type.Contains("this."))
            {
                type = type.Substring(type.IndexOf(".") + 1);
            }
            // The comparisons are exact and case-sensitive, so surrounding whitespace has to be
            // removed first.
            type = type.Trim();
            if (type.Equals("SZ2141"))
            {
                // SZ2141 uses the two-argument Schedule constructor, with port first and address
                // second.
                schedule = new Schedule(port, address);

                exists = true;
            }
            else if (type.Equals("SCH_NONE") || type.Equals("SCH_OVR"))
            {
            }
            else if (type.Equals("SCH_7DAY"))
            {
                string[] parms = { "E", "D" };
                string mode = "H";
                // The single-channel weekly form; the 365-day branch below differs only in passing
                // true as the seventh argument and then calling showHolidayEnable.
                schedule = new Schedule("Schedules", port, address, parms, mode, 0, false, true);

                exists = true;
            }
            else if (type.Equals("SCH_365DAY"))
            {
                string[] parms = { "E", "D" };
                string mode = "H";

                schedule = new Schedule("Schedules", port, address, parms, mode, 0, true, true);

                exists = true;
                schedule.showHolidayEnable();
            }
            else if (type.Equals("SCH_2CHAN"))
            {
                // The outer Schedule is only a titled host; the per-channel Schedule objects
                // become TabControl pages rather than being stored in the field, so getSchedule
                // returns the host.
                schedule = new Schedule();
                schedule.Text = "Channel Schedules";
                TabControl tcSchedule = new TabControl();
                schedule.Controls.Add(tcSchedule);
                tcSchedule.Dock = DockStyle.Fill;
                string[] parms = { "E", "D" };
                string mode = "H";
                // Channel pages alternate the numeric argument between 0 and 3, and each channel
                // pair uses its own parameter and mode codes; only Channel 1 passes true as the
                // last argument.
                Schedule sch1 = new Schedule("Channel 1", port, address, parms, mode, 0, false, true);
                tcSchedule.Controls.Add(sch1);
                string[] parms2 = { "W", "V" };
                string mode2 = "H";
                Schedule sch2 = new Schedule("Channel 2", port, address, parms2, mode2, 3, false, false);
                tcSchedule.Controls.Add(sch2);
                exists = true;
            }
            else if (type.Equals("SCH_8CHAN"))
            {
                schedule = new Schedule();
                schedule.Text = "Channel Schedules";
                TabControl tcSchedule = new TabControl();
                schedule.Controls.Add(tcSchedule);
                tcSchedule.Dock = DockStyle.Fill;
                string[] parms1 = { "E", "D" };
                string mode1 = "H";
                Schedule sch1 = new Schedule("Channel 1", port, address, parms1, mode1, 0, false, true);
                tcSchedule.Controls.Add(sch1);
                string[] parms2 = { "W", "V" };
                string mode2 = "H";
                Schedule sch2 = new Schedule("Channel 2", port, address, parms2, mode2, 3, false, false);
                tcSchedule.Controls.Add(sch2);
                // Channels 3 and 4 repeat the codes of channels 1 and 2 with a "|" prefix, and
                // channels 5 to 8 use other prefixed codes.
                string[] parms3 = { "|E", "|D" };
                string mode3 = "|H";
                Schedule sch3 = new Schedule("Channel 3", port, address, parms3, mode3, 0, false, false);
                tcSchedule.Controls.Add(sch3);
                string[] parms4 = { "|W", "|V" };
                string mode4 = "|H";
                Schedule sch4 = new Schedule("Channel 4", port, address, parms4, mode4, 3, false, false);
                tcSchedule.Controls.Add(sch4);
                string[] parms5 = { "|B", "|A" };
                string mode5 = "|C";
                Schedule sch5 = new Schedule("Channel 5", port, address, parms5, mode5, 0, false, false);
                tcSchedule.Controls.Add(sch5);
                string[] parms6 = { "|G", "|F" };
                string mode6 = "|C";
                Schedule sch6 = new Schedule("Channel 6", port, address, parms6, mode6, 3, false, false);
                tcSchedule.Controls.Add(sch6);
                string[] parms7 = { "|Q", "|P" };
                string mode7 = "|Y";
                Schedule sch7 = new Schedule("Channel 7", port, address, parms7, mode7, 0, false, false);
                tcSchedule.Controls.Add(sch7);
                string[] parms8 = { "|U", "|T" };
                string mode8 = "|Y";
                Schedule sch8 = new Schedule("Channel 8", port, address, parms8, mode8, 3, false, false);
                tcSchedule.Controls.Add(sch8);
                exists = true;
            }
            else if (type.Equals("SCH_5CHAN"))
            {
                // Identical to the first five pages of the 8-channel branch.
                schedule = new Schedule();
                schedule.Text = "Channel Schedules";
                TabControl tcSchedule = new TabControl();
                schedule.Controls.Add(tcSchedule);
                tcSchedule.Dock = DockStyle.Fill;
                string[] parms1 = { "E", "D" };
                string mode1 = "H";
                Schedule sch1 = new Schedule("Channel 1", port, address, parms1, mode1, 0, false, true);
                tcSchedule.Controls.Add(sch1);
                string[] parms2 = { "W", "V" };
                string mode2 = "H";
                Schedule sch2 = new Schedule("Channel 2", port, address, parms2, mode2, 3, false, false);
                tcSchedule.Controls.Add(sch2);
                string[] parms3 = { "|E", "|D" };
                string mode3 = "|H";
                Schedule sch3 = new Schedule("Channel 3", port, address, parms3, mode3, 0, false, false);
                tcSchedule.Controls.Add(sch3);
                string[] parms4 = { "|W", "|V" };
                string mode4 = "|H";
                Schedule sch4 = new Schedule("Channel 4", port, address, parms4, mode4, 3, false, false);
                tcSchedule.Controls.Add(sch4);
                string[] parms5 = { "|B", "|A" };
                string mode5 = "|C";
                Schedule sch5 = new Schedule("Channel 5", port, address, parms5, mode5, 0, false, false);
                tcSchedule.Controls.Add(sch5);
                exists = true;
            }
            else if (type.Equals("SCH_7DAY4"))
            {
                // The four-argument constructor takes the same two trailing flags as the named
                // form: false and true here, and true and true for the 365-day variant.
                schedule = new Schedule(port, address, false, true);

                exists = true;
            }
            else if (type.Equals("SCH_365DAY4"))
            {
                schedule = new Schedule(port, address, true, true);

                exists = true;
                schedule.showHolidayEnable();
            }
        }

        public bool hasSchedule()
        {
            return exists;
        }

        public Schedule getSchedule()
        {
            return schedule;
        }
    }
}
