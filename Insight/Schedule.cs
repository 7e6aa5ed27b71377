/*
 * Lets a user read and write a serial-attached controller's weekly on/off schedules, holiday
 * tables and clock from a set of tabbed pages. Every read or write button carries a mode number in
 * its Name; rwBtn_Click hands it to read_Schedules, which fills msgList with framed commands and
 * starts schedTimer. Each timer tick sends one command, waits for a carriage-return-terminated
 * reply and gives a valid reply to processResponse. processResponse uses the shared SerialMode to
 * decide whether the reply fills the field at the same list index, advances the write progress bar
 * or sets the clock controls. SerialMode, msgList and msgCount are shared by these methods, and
 * each new request clears the lists and the counter.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.IO.Ports;

namespace Insight
{
	internal class Schedule : TabPage
	{
		/// <summary>
		/// Framed outgoing commands for the current exchange; position i holds the command for
		/// entry i of the field list being read, so a reply can be matched back by index.
		/// </summary>
		private ArrayList msgList = new ArrayList();
		private ArrayList rspList = new ArrayList();
	
		/// <summary>
		/// Jagged [day][parameter] arrays holding the same TimeField objects that are in
		/// timeFieldList; copyBox_IndexChanged uses them to copy one day's row to other days.
		/// </summary>
		private TimeField[][] onTimes;
		private TimeField[][] offTimes;	
		private string[] days;
		/// <summary>
		/// One entry per schedule column; its length sets the number of columns and must not exceed
		/// the four entries of schLabels, which is indexed with the same counter.
		/// </summary>
		private string[] Parameters;
		private string HParam;
		/// <summary>
		/// Ordered day by day and, within a day, on field then off field for each parameter; this
		/// order decides both the send order and which field each reply is written into.
		/// </summary>
		private ArrayList timeFieldList;
		/// <summary>
		/// Each holiday list holds one on/off TimeField pair per parameter, followed by twelve rows
		/// of three HTextBoxes (month, day, number of days) in that order.
		/// </summary>
		private ArrayList holiday1List;
		private ArrayList holiday2List;
		/// <summary>
		/// Overlay holding the progress strip; it is shown during writes and re-parented to
		/// whichever page is writing by adding it to that page's controls.
		/// </summary>
		readonly Panel writingPanel = new Panel();
		readonly StatusStrip statusStrip = new StatusStrip();
		readonly ToolStripStatusLabel progressLabel = new ToolStripStatusLabel();
		readonly ToolStripProgressBar writeProgress = new ToolStripProgressBar(); 
		private TabControl Tabs;
		private string address;
		private ValueFmtr format;
		private SerialPort Serial_Port;
		/// <summary>
		/// Drives the exchange one message per tick; its interval is half of timeDelay, so the
		/// default 150 gives 75 ms.
		/// </summary>
		private Timer schedTimer;
		private bool has2Holidays = true;
		private bool showTime = true;
		/// <summary>
		/// Index of the next message in msgList to send.
		/// </summary>
		private int msgCount;
		/// <summary>
		/// Mode of the current exchange, taken from the button Name: 0/1 read/write schedules, 2/3
		/// and 4/5 read/write holiday lists one and two, 6/7 read/write the clock, 8/9 read/write
		/// the holiday-enable flag.
		/// </summary>
		private int SerialMode;
		private Button readBtn;
		private Button writeBtn;
		private Button readHSchedBtn;
		private Button writeHSchedBtn;
		private Button readHSchedBtn2;
		private Button writeHSchedBtn2;
		private TabPage schedulePage;
		private TabPage holiday1Page;
		private TabPage holiday2Page;
		private TabPage timePanel;
		/// <summary>
		/// First-visit flags used by page_Enter: index 0 Schedules, 1 Holidays, 2 Holiday 2, 3
		/// Holiday 1.
		/// </summary>
		private bool[] hasBeenRead = new bool[4];
		private int HParamStartPos;
		private TextBox Date;
		private ComboBox Day;
		private TextBox currTime;
		private bool hasHolidays;
		private Label DateLbl;
		private Button toPCTimeBtn;
        private CheckBox holidayEn;
        private bool hasHolidayEn;
		/// <summary>
		/// Set by Schedule_Enter so the clock is read only the first time the whole tab is entered.
		/// </summary>
		private bool statRead;
		/// <summary>
		/// Kept as a field so processResponse can detach and reattach the same handler while it
		/// sets the checkbox from a reply.
		/// </summary>
		private EventHandler holidayEnChange;

        /// <summary>
        /// Read when the timer interval and the port read timeout are set during construction; the
        /// four-argument-plus constructor uses twice this value (300 ms by default) as the read
        /// timeout.
        /// </summary>
        private int timeDelay = 150;
        /// <summary>
        /// Set by setTimeDate from the length of a clock reply; getTimeDate sends the date messages
        /// only while it is true.
        /// </summary>
        bool FullTime = true;

        string[] schLabels = { "Schedule A", "Schedule B", "Schedule C", "Schedule D" };

		/// <summary>
		/// Leaves every field at its default; no controls, timer or port are set up.
		/// </summary>
		public Schedule()
		{
		}

		/// <summary>
		/// Builds only the clock page, with no schedule or holiday controls, so only the clock
		/// modes 6 and 7 and the PC-time button have controls to trigger them; the port is not
		/// opened here, and read_Schedules reopens it when needed.
		/// </summary>
		public Schedule(SerialPort port, string contAddress)
		{
			Tabs = new TabControl();
			Tabs.Dock = DockStyle.Fill;
			this.Controls.Add(Tabs);
			this.Text = "Date and Time";
			format = new ValueFmtr();
			Serial_Port = port;
			drawDateTimePanel("Clock");
			schedTimer = new Timer();
            schedTimer.Interval = timeDelay / 2;
			schedTimer.Tick += new EventHandler(schdTimer_Tick);
			address = contAddress;
		}

		public Schedule(SerialPort port, string contAddress, bool holidays, bool ShowTimePane)
		{
            // Four fixed schedule columns are used here; the other constructor lets the caller
            // supply them.
            Parameters = new string[] { "E", "D", "W", "V" };
            days = new string[] { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
			timeFieldList = new ArrayList();
			address = contAddress;
			format = new ValueFmtr();
			this.Text = "Schedule";
			hasHolidays = holidays;
			showTime = ShowTimePane;
			// Without holidays HParam stays null and no holiday pages are drawn.
			if(hasHolidays)
			{
				HParam = "H";
			}
			// A failure to open the port is reported but construction goes on, so the controls
			// still exist and read_Schedules retries the port later.
			try
			{
				Serial_Port = port;
				if(!Serial_Port.IsOpen)
				{
					Serial_Port.Open();
				}
				Serial_Port.ReadTimeout = 200;
				Serial_Port.DiscardInBuffer();
				Serial_Port.DiscardOutBuffer();
			}
            catch (Exception) { MessageBox.Show("Problem opening SerialPort"); }
			// drawComponents must run before the Enter handlers are attached, because it creates
			// the pages they are attached to.
			drawComponents();
			schedulePage.Enter += new EventHandler(page_Enter);
			if(holidays)
			{
				holiday1Page.Enter += new EventHandler(page_Enter);
				holiday2Page.Enter += new EventHandler(page_Enter);
				// Entering this tab reads the clock once, and only when holidays are enabled in
				// this constructor.
				this.Enter +=new EventHandler(Schedule_Enter);
			}
			timePanel.Enter += new EventHandler(page_Enter);
		}

		/// <summary>
		/// Runs a single clock read (mode 6) on the first entry; statRead stops later entries from
		/// repeating it.
		/// </summary>
		private void Schedule_Enter(object sender, EventArgs e)
		{
			if(!statRead)
			{
				statRead = true;
				SerialMode = 6;
				read_Schedules(SerialMode);
			}
		}

		/// <summary>
		/// Holiday support is always on here; the caller supplies the column parameters, the
		/// holiday parameter, the bit position used for the holiday text boxes and whether a second
		/// holiday page is shown.
		/// </summary>
		public Schedule(string name, SerialPort port, string contAddress, string[] Params, string HolidayParameter, int HolidayParamStartPosition, bool Has2Holidays, bool ShowTimePane)
		{
            Parameters = Params;
			address = contAddress;
			timeFieldList = new ArrayList();
            days = new string[] { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
			format = new ValueFmtr();
			this.Text = name;
			Serial_Port = port;
			hasHolidays = true;
			HParam = HolidayParameter;
			has2Holidays = Has2Holidays;
			HParamStartPos = HolidayParamStartPosition;
			showTime = ShowTimePane;
			try
			{
				if(!Serial_Port.IsOpen)
				{
					Serial_Port.Open();
				}
				// With the default timeDelay of 150 this gives a 300 ms timeout, which bounds each
				// ReadChar in schdTimer_Tick.
				Serial_Port.ReadTimeout = timeDelay * 2;
				Serial_Port.DiscardInBuffer();
				Serial_Port.DiscardOutBuffer();
			}
			catch(Exception) { MessageBox.Show("Problem opening SerialPort"); }
			drawComponents();
			schedulePage.Enter += new EventHandler(page_Enter);
			holiday1Page.Enter += new EventHandler(page_Enter);
			// holiday2Page is always created by drawHolidayPanels, but it is only hooked up when
			// it is actually added to the tab control.
			if(has2Holidays)
			{
				holiday2Page.Enter += new EventHandler(page_Enter);
			}
			timePanel.Enter += new EventHandler(page_Enter);
		}

		/// <summary>
		/// Queues a mode 8 read of the holiday-enable flag; setTimeDate calls it after a clock
		/// reply so the flag is read straight after the clock.
		/// </summary>
		private void readHolidayEnable()
		{
			if(hasHolidayEn)
			{
				SerialMode = 8;
				read_Schedules(SerialMode);
			}
		}

		/// <summary>
		/// Must be called after construction, since it adds to timePanel; Checked is set before the
		/// handler is attached, so the initial setting sends nothing.
		/// </summary>
		public void showHolidayEnable()
		{
			hasHolidayEn = true;
			holidayEn = new CheckBox();
			holidayEn.Text = "Standalone Holidays";
			holidayEn.Checked = true;
			holidayEn.AutoSize = true;
			holidayEn.Location = new Point(323, 300);
			holidayEnChange = new EventHandler(holidayEn_CheckStateChanged);
			holidayEn.CheckStateChanged += holidayEnChange; 
			timePanel.Controls.Add(holidayEn);
		}

		/// <summary>
		/// Any user change sends a mode 9 write carrying the checkbox's new state.
		/// </summary>
		private void holidayEn_CheckStateChanged(object sender, EventArgs e)
		{
			CheckBox enabled = (CheckBox) sender;
			SerialMode = 9;
			read_Schedules(SerialMode);
		}

		/// <summary>
		/// draws all the components
		/// </summary>
		private void drawComponents()
		{
			// The timer is created here for the schedule constructors; the clock-only constructor
			// creates its own instead of calling this method.
			schedTimer = new Timer();
            schedTimer.Interval = timeDelay / 2;
			schedTimer.Tick += new EventHandler(schdTimer_Tick);
			hasBeenRead[0] = hasBeenRead[1] = hasBeenRead[2] = hasBeenRead[3] = false;
			Tabs = new TabControl();
			Tabs.Dock = DockStyle.Fill;
			this.Controls.Add(Tabs);
			// The clock page is created first, so when it is shown it is the first tab.
			drawDateTimePanel("Date and Time");
			drawSchedulePanel();
			if(hasHolidays)
			{
				drawHolidayPanels();
			}
		}

		/// <summary>
		/// draws date and time panel
		/// </summary>
		private void drawDateTimePanel(string label)
		{
			// The page is always created so its controls exist for getTimeDate and setTimeDate,
			// but it is added to the tabs only when showTime is set.
			timePanel = new TabPage();
			timePanel.Dock = DockStyle.Fill;
			timePanel.Text = label;
			if(showTime)
			{
				Tabs.Controls.Add(timePanel);
			}
			Label tLabel = new Label();
			tLabel.AutoSize = true;
			tLabel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			tLabel.Location = new Point(285, 133);
			tLabel.Name = "TimeHeader";
			tLabel.Size = new Size(159, 20);
			tLabel.TabIndex = 24;
			tLabel.Text = "Set Date and Time";
			timePanel.Controls.Add(tLabel);
			currTime = new TextBox();
			currTime.Location = new Point(326, 238);
			currTime.Name = "currTime";
			currTime.Size = new Size(69, 20);
			currTime.TabIndex = 17;
			currTime.Text = "00:00:00";
			timePanel.Controls.Add(currTime);
			Date = new TextBox();
			Date.Location = new Point(206, 239);
			Date.Name = "Date";
			Date.Size = new Size(64, 20);
			Date.TabIndex = 16;
			Date.Text = "01-01-01";
			timePanel.Controls.Add(Date);
			Label TimeLbl = new Label();
			TimeLbl.AutoSize = true;
			TimeLbl.Location = new Point(323, 204);
			TimeLbl.Name = "TimeLbl";
			TimeLbl.Size = new Size(30, 13);
			TimeLbl.TabIndex = 22;
			TimeLbl.Text = "Time";
			timePanel.Controls.Add(TimeLbl);
			toPCTimeBtn = new Button();
			toPCTimeBtn.Location = new Point(323, 260);
			toPCTimeBtn.AutoSize = true;
			toPCTimeBtn.Text = "To PC Time";
			toPCTimeBtn.Click += new EventHandler(toPCTimeBtn_Click);
			timePanel.Controls.Add(toPCTimeBtn);
			DateLbl = new Label();
			DateLbl.AutoSize = true;
			DateLbl.Location = new Point(203, 204);
			DateLbl.Name = "DateLbl";
			DateLbl.Size = new Size(30, 13);
			DateLbl.TabIndex = 21;
			DateLbl.Text = "Date";
			timePanel.Controls.Add(DateLbl);
			Label DayLbl = new Label();
			DayLbl.AutoSize = true;
			DayLbl.Location = new Point(452, 204);
			DayLbl.Name = "DayLbl";
			DayLbl.Size = new Size(26, 13);
			DayLbl.TabIndex = 23;
			DayLbl.Text = "Day";
			timePanel.Controls.Add(DayLbl);
			Day = new ComboBox();
			Day.FormattingEnabled = true;
			Day.Items.AddRange(new object[] { "Monday","Tuesday ","Wednesday","Thursday","Friday","Saturday ","Sunday "});
			Day.Location = new Point(455, 238);
			Day.Name = "Day";
			Day.Size = new Size(109, 21);
			Day.TabIndex = 20;
			timePanel.Controls.Add(Day);
			// A local button, not the writeBtn field, so schedule reads that disable the field
			// buttons leave the clock buttons alone; its Name "7" is the clock-write mode.
			Button writeBtn = new Button();
			writeBtn.Location = new Point(385, 335);
			writeBtn.Name = "7";
			writeBtn.Size = new Size(75, 23);
			writeBtn.TabIndex = 19;
			writeBtn.Text = "Write";
			writeBtn.UseVisualStyleBackColor = true;
			writeBtn.Click += new EventHandler(rwBtn_Click);
			timePanel.Controls.Add(writeBtn);
			Button readBtn = new Button();
			readBtn.Location = new Point(258, 335);
			// Name "6" makes rwBtn_Click start a clock read.
			readBtn.Name = "6";
			readBtn.Size = new Size(75, 23);
			readBtn.TabIndex = 18;
			readBtn.Text = "Read";
			readBtn.UseVisualStyleBackColor = true;
			readBtn.Click += new EventHandler(rwBtn_Click);
			timePanel.Controls.Add(readBtn);
		}

		/// <summary>
		/// draws schedule panel
		/// </summary>
		private void drawSchedulePanel()
		{

			// The overlay stays hidden until a write with no parse errors starts.
			writingPanel.Dock = DockStyle.Fill;
			this.writingPanel.Controls.Add(this.statusStrip);

			this.statusStrip.Dock = DockStyle.None;
			this.statusStrip.Items.AddRange(new ToolStripItem[] {
            this.progressLabel,
            this.writeProgress});

			this.statusStrip.Location = new Point(212, 196);
			writingPanel.Visible = false;
			this.statusStrip.Location = new Point(208, 196);
			this.statusStrip.Size = new Size(301, 22);
			this.statusStrip.SizingGrip = false;

			this.progressLabel.Name = "progressLabel";
			this.progressLabel.Size = new Size(151, 17);
			this.progressLabel.Text = "Writing Schedules... Please Wait";

			int x = 100;
			int y = 40;
            // Starting maximum is seven days times an on and off field per parameter;
            // processResponse replaces it with the real message count on the first reply.
            writeProgress.Maximum = Parameters.Length * 14;
            schedulePage = new TabPage();
			schedulePage.Text = "Schedules";
			Tabs.Controls.Add(schedulePage);
			// Day labels sit 60 px left of the first column, one row every 50 px.
			for(int i = 0; i < days.Length; i++)
			{
				Label daysLabel = new Label();
				daysLabel.AutoSize = true;
				daysLabel.Text = days[i];
				daysLabel.Top = y;
				daysLabel.Left = x - 60;
				schedulePage.Controls.Add(daysLabel);
				y += 50;
			}
			y = 40;
			int maxPos = 0;
			onTimes = new TimeField[days.Length][];
			offTimes = new TimeField[days.Length][];
			// For each day j the on field gets index 2j and the off field 2j+1, shared by every
			// parameter column; for example Wednesday (j = 2) uses "4" and "5", and the parameter
			// letter tells the columns apart.
			for(int j = 0; j < 7; j++)
			{
				int k = 0;
			    k = j * 2;
				onTimes[j] = new TimeField[Parameters.Length];
				offTimes[j] = new TimeField[Parameters.Length];
				for(int i = 0; i < Parameters.Length; i++)
				{
					// Column headings are placed once, above the first day's row.
					if(j == 0)
					{
						Label label = new Label();
                        label.Text = schLabels[i];
						label.Left = x + 25;
						label.Top = y - 30;
						schedulePage.Controls.Add(label);
					}
					TimeField onField, offField;
                    onField = new TimeField("",Parameters[i], k.ToString() + "");
                    offField = new TimeField("",Parameters[i], (k+1).ToString() + "");
					onField.Top = y;
					offField.Top = y;
					onField.Left = x;
					offField.Left = x + 55;
					schedulePage.Controls.Add(onField);
					schedulePage.Controls.Add(offField);
					x += 130;
					timeFieldList.Add(onField);
					timeFieldList.Add(offField);
					onTimes[j][i] = onField;
					offTimes[j][i] = offField;
					// Ends as the left edge after the last column: with four parameters 100 + 4 ×
					// 130 = 620, where the copy-to boxes are placed.
					maxPos = x;
				}
				x = 100;
				y += 50;
			}
			y = 40;
			x = maxPos;
			ComboBox[] page1ComboBox = new ComboBox[7];
			Label copyToLbl = new Label();
			copyToLbl.Text = "Copy to:";
			copyToLbl.Left = x;
			copyToLbl.Top = y - 30;
			schedulePage.Controls.Add(copyToLbl);
			// One copy box per day, listing the other six days plus Weekdays and Weekend; the
			// box's Name is its own day index, which copyBox_IndexChanged uses to find the source
			// row.
			for(int i = 0; i < page1ComboBox.Length; i++)
			{
				page1ComboBox[i] = new ComboBox();
				page1ComboBox[i].SelectedIndexChanged += new EventHandler(copyBox_IndexChanged);
                for (int j = 0; j < days.Length; j++)
                {
                    if(j != i)
                    {
                        page1ComboBox[i].Items.Add(days[j]);
                    }
					else if(j == i)
					{
						page1ComboBox[i].Name = j.ToString();
					}
                }
                page1ComboBox[i].Items.Add("Weekdays");
                page1ComboBox[i].Items.Add("Weekend");
				page1ComboBox[i].Left = x;
				page1ComboBox[i].Top = y;
				page1ComboBox[i].Width = 85;
				schedulePage.Controls.Add(page1ComboBox[i]);			
				y += 50;
			}
			// Names "0" and "1" are the schedule read and write modes; with maxPos 620 the buttons
			// sit at 310 and 410.
			readBtn = new Button();
			readBtn.Text = "Read Schedules";
			readBtn.Name = "0";
			readBtn.Left = maxPos / 2;
			readBtn.Top = y;
			readBtn.Height = 36;
			readBtn.Click += new EventHandler(rwBtn_Click);
			schedulePage.Controls.Add(readBtn);
			writeBtn = new Button();
			writeBtn.Text = "Write Schedules";
			writeBtn.Name = "1";
			writeBtn.Left = maxPos/2 + 100;
			writeBtn.Top = y;
			writeBtn.Height = 36;
			writeBtn.Click += new EventHandler(rwBtn_Click);
			schedulePage.Controls.Add(writeBtn);
		}

		/// <summary>
		/// draws holiday panel
		/// </summary>
		private void drawHolidayPanels()
		{
			// Both holiday pages and both lists are always built; has2Holidays only decides
			// whether the second page is shown and what the first page is called.
			int x = 100;
			int y = 80;
			holiday1List = new ArrayList();
			holiday2List = new ArrayList();
			holiday1Page = new TabPage();
			holiday1Page.Text = "Holidays";
			Tabs.Controls.Add(holiday1Page);
			holiday2Page = new TabPage();
			holiday2Page.Text = "Holiday 2";
			if(has2Holidays)
			{
				Tabs.Controls.Add(holiday2Page);
				holiday1Page.Text = "Holiday 1";
			}
			int max = 200;
			int j = 1;
			int yBase = 100;
			int spacing = 55;
			// With two columns the fields start further right (x = 200) instead of at 100.
			if(Parameters.Length == 2)
			{
				x = max;
			}
			TimeField[] tempField = new TimeField[Parameters.Length];
			TimeField[] tempField1 = new TimeField[Parameters.Length];
			TimeField[] tempField2 = new TimeField[Parameters.Length];
			TimeField[] tempField3 = new TimeField[Parameters.Length];
			for(int i = 0; i < Parameters.Length; i++)
			{
				//label for holiday tabs
				Label sLabel = new Label();
                sLabel.Text = schLabels[i];
				sLabel.Left = x + 25;
				sLabel.Top = y - 50;
				holiday1Page.Controls.Add(sLabel);
				Label sLabel2 = new Label();
                sLabel2.Text = schLabels[i];
				sLabel2.Left = x + 25;
				sLabel2.Top = y - 50;
				holiday2Page.Controls.Add(sLabel2);

				//on and off time for page 1
				Label onLabel = new Label();
				onLabel.Text = "On Time";
				onLabel.AutoSize = true;
				onLabel.Left = x + 5;
				onLabel.Top = y - 20;
				holiday1Page.Controls.Add(onLabel);
				Label onLabel2 = new Label();
				onLabel2.Text = "On Time";
				onLabel2.AutoSize = true;
				onLabel2.Left = x + 5;
				onLabel2.Top = y - 20;
				holiday2Page.Controls.Add(onLabel2);
				Label offLabel = new Label();
				offLabel.Text  = "Off Time";
				offLabel.AutoSize = true;
				offLabel.Left = x + 65;
				offLabel.Top = y - 20;
				holiday1Page.Controls.Add(offLabel);
				Label offLabel2 = new Label();
				offLabel2.Text  = "Off Time";
				offLabel2.AutoSize = true;
				offLabel2.Left = x + 65;
				offLabel2.Top = y - 20;
				holiday2Page.Controls.Add(offLabel2);

                // Holiday-one fields use the column's own parameter with indexes "14" and "15",
                // right after the weekly indexes 0 to 13.
                tempField[i] = new TimeField("", Parameters[i], "14");
                tempField1[i] = new TimeField("", Parameters[i], "15");
				tempField[i].Top = y;
				tempField[i].Left = x;
				holiday1Page.Controls.Add(tempField[i]);
				holiday1List.Add(tempField[i]);
				tempField1[i].Top = y;
				tempField1[i].Left = x + 60;
				holiday1Page.Controls.Add(tempField1[i]);
				holiday1List.Add(tempField1[i]);
				// Second-page fields are created empty and given their parameter and index in the
				// next loop.
				tempField2[i] = new TimeField("");
				tempField3[i] = new TimeField("");
				tempField2[i].Top = y;
				tempField2[i].Left = x;
				holiday2Page.Controls.Add(tempField2[i]);
				holiday2List.Add(tempField2[i]);
				tempField3[i].Top = y;
				tempField3[i].Left = x + 60;
				holiday2Page.Controls.Add(tempField3[i]);
				holiday2List.Add(tempField3[i]);
				x += 130;
			}
			// Second-page fields all use HParam, with index 2i+6 for on and 2i+7 for off: column 0
			// gets "6" and "7", column 1 gets "8" and "9".
			for(int i = 0; i < Parameters.Length; i++)
			{
				tempField2[i].setInfo("", HParam, ((i* 2)+6).ToString() + "");
				tempField3[i].setInfo("", HParam, ((i * 2)+7).ToString() + "");
			}
			// Twelve holiday rows, each keyed by its number in hex ("1" to "9", then "A", "B",
			// "C"). Page-one boxes get bit strings from getPostion for HParamStartPos, +1 and +2;
			// for example a start of 3 gives "08", "10" and "20". Page-two boxes use "08", "10"
			// and "20" directly.
			for(int i = 1; i < 13; i++)
			{
				HTextBox month = new HTextBox(HParam,i.ToString("X"), getPostion(HParamStartPos));
				HTextBox day = new HTextBox(HParam,i.ToString("X"), getPostion(HParamStartPos + 1));
				HTextBox days = new HTextBox(HParam,i.ToString("X"), getPostion(HParamStartPos + 2));
				Label label1 = new Label();
				holiday1List.Add(month);
				holiday1List.Add(day);
				holiday1List.Add(days);
			 	label1.Text = i.ToString() + "";
				HTextBox month1 = new HTextBox(HParam,i.ToString("X"), "08");
				HTextBox day1 = new HTextBox(HParam,i.ToString("X"), "10");
				HTextBox days1 = new HTextBox(HParam,i.ToString("X"), "20");
				Label label2 = new Label();
				holiday2List.Add(month1);
				holiday2List.Add(day1);
				holiday2List.Add(days1);
				label2.Text = i.ToString() + "";
				// Column headings for both row groups are added once, on the first row.
				if(i == 1)
				{
					Label m = new Label();
					m.Text = "MM";
					m.AutoSize = true;
					m.Left = max;
					m.Top = 20 + yBase;
					holiday1Page.Controls.Add(m);
					Label m1 = new Label();
					m1.Text = "MM";
					m1.AutoSize = true;
					m1.Left = max;
					m1.Top = 20 + yBase;
					holiday2Page.Controls.Add(m1);

					Label d = new Label();
					d.Text = "DD";
					d.AutoSize = true;
					d.Left = max + spacing;
					d.Top = 20 + yBase;
					holiday1Page.Controls.Add(d);
					Label d1 = new Label();
					d1.Text = "DD";
					d1.AutoSize = true;
					d1.Left = max + spacing;
					d1.Top = 20 + yBase;
					holiday2Page.Controls.Add(d1);
					
					Label days2 = new Label();
					days2.Text = "#Days";
					days2.AutoSize = true;
					days2.Left = max + (spacing*2);
					days2.Top = 20 + yBase;
					holiday1Page.Controls.Add(days2);
					Label days3 = new Label();
					days3.Text = "#Days";
					days3.AutoSize = true;
					days3.Left = max + (spacing *2);
					days3.Top = 20 + yBase;
					holiday2Page.Controls.Add(days3);

					m = new Label();
					m.Text = "MM";
					m.AutoSize = true;
					m.Left = max * 2;
					m.Top = 20 + yBase;
					holiday1Page.Controls.Add(m);
					m1 = new Label();
					m1.Text = "MM";
					m1.AutoSize = true;
					m1.Left = max * 2;
					m1.Top = 20 + yBase;
					holiday2Page.Controls.Add(m1);

					d = new Label();
					d.Text = "DD";
					d.AutoSize = true;
					d.Left = max * 2 + spacing;
					d.Top = 20 + yBase;
					holiday1Page.Controls.Add(d);
					d1 = new Label();
					d1.Text = "DD";
					d1.AutoSize = true;
					d1.Left = max * 2 + spacing;
					d1.Top = 20 + yBase;
					holiday2Page.Controls.Add(d1);
					
					days2 = new Label();
					days2.Left = max * 2 + spacing*2;
					days2.Text = "#Days";
					days2.AutoSize = true;
					days2.Top = 20 + yBase;
					holiday1Page.Controls.Add(days2);
					days3 = new Label();
					days3.Left = max * 2 + spacing*2;
					days3.Text = "#Days";
					days3.AutoSize = true;
					days3.Top = 20 + yBase;
					holiday2Page.Controls.Add(days3);
				}
				// Rows 1 to 6 go in the first group at top 40i + 100; rows 7 to 12 use the second
				// group, whose left edge doubles once (200 to 400), with j counting their rows 1
				// to 6.
				if(i < 7)
				{
					month.Left = max;
					month.Top = (40 * i) + yBase;
					day.Left = max + spacing;
					day.Top = (40 * i) + yBase;
					days.Left = max + spacing*2;
					days.Top = (40 * i) + yBase;
					label1.Left = max - 20;
					label1.Top = (40 * i) + yBase;
					month1.Left = max;
					month1.Top = (40 * i) + yBase;
					day1.Left = max + spacing;
					day1.Top = (40 * i) + yBase;
					days1.Left = max + spacing*2;
					days1.Top = (40 * i) + yBase;
					label2.Left = max - 20;
					label2.Top = (40 * i) + yBase;
				}
				else
				{
					if(i == 7)
					{
						max *= 2;
					}
					month.Left = max;
					month.Top = (40 * j) + yBase;
					day.Left = max + spacing;
					day.Top = (40 * j) + yBase;
					days.Left = max + spacing*2;
					days.Top = (40 * j) + yBase;
					label1.Left = max - 20;
					label1.Top = (40 * j) + yBase;
					month1.Left = max;
					month1.Top = (40 * j) + yBase;
					day1.Left = max + spacing;
					day1.Top = (40 * j) + yBase;
					days1.Left = max + spacing*2;
					days1.Top = (40 * j) + yBase;
					label2.Left = max - 20;
					label2.Top = (40 * j) + yBase;
					j++;
				}
				holiday1Page.Controls.Add(month);
				holiday1Page.Controls.Add(day);
				holiday1Page.Controls.Add(days);
				holiday1Page.Controls.Add(label1);
				holiday2Page.Controls.Add(month1);
				holiday2Page.Controls.Add(day1);
				holiday2Page.Controls.Add(days1);
				holiday2Page.Controls.Add(label2);
			}
			// After the loop j is 7, so the buttons sit at 40 × 7 + 100 = 380; with four columns x
			// is 620 and the buttons start at 310. Names "2" to "5" are the holiday read and write
			// modes.
			readHSchedBtn = new Button();
			readHSchedBtn.Text = "Read Holidays";
			readHSchedBtn.Name = "2";
			readHSchedBtn.Left = x/2;
			readHSchedBtn.Top = (40 * j) + yBase;
			readHSchedBtn.Height = 36;
			readHSchedBtn.Click += new EventHandler(rwBtn_Click);
			holiday1Page.Controls.Add(readHSchedBtn);
			writeHSchedBtn = new Button();
			writeHSchedBtn.Text = "Write Holidays";
			writeHSchedBtn.Name = "3";
			writeHSchedBtn.Left = x/2 + 150;
			writeHSchedBtn.Top = (40 * j) + yBase;
			writeHSchedBtn.Height = 36;
			writeHSchedBtn.Click += new EventHandler(rwBtn_Click);
			holiday1Page.Controls.Add(writeHSchedBtn);
			readHSchedBtn2 = new Button();
			readHSchedBtn2.Text = "Read Holidays";
			readHSchedBtn2.Name = "4";
			readHSchedBtn2.Left = x/2;
			readHSchedBtn2.Top = (40 * j) + yBase;
			readHSchedBtn2.Height = 36;
			readHSchedBtn2.Click += new EventHandler(rwBtn_Click);
			holiday2Page.Controls.Add(readHSchedBtn2);
			writeHSchedBtn2 = new Button();
			writeHSchedBtn2.Text = "Write Holidays";
			writeHSchedBtn2.Name = "5";
			writeHSchedBtn2.Left = x/2 + 150;
			writeHSchedBtn2.Top = (40 * j) + yBase;
			writeHSchedBtn2.Height = 36;
			writeHSchedBtn2.Click += new EventHandler(rwBtn_Click);
			holiday2Page.Controls.Add(writeHSchedBtn2);
		}

		/// <summary>
		/// event handler for read and write buttons
		/// </summary>
		private void rwBtn_Click(object sender, EventArgs e)
		{
			// The button's Name must parse as an integer mode; it becomes the shared SerialMode
			// that processResponse later reads.
			SerialMode = int.Parse(((Button)sender).Name);
			read_Schedules(SerialMode);
		}

		/// <summary>
		/// read schedules from serial port
		/// </summary>
		private void read_Schedules(int mode)
		{
            // Resets the exchange state, makes sure the port is open, builds msgList for the mode
            // and then enables the timer, which does the sending.
            bool parseError = false;
			msgList.Clear();
			rspList.Clear();
			msgCount = 0;
			Boolean reopen;
			if(Serial_Port.IsOpen)
			{
				Serial_Port.DiscardInBuffer();
				Serial_Port.DiscardOutBuffer();
			}
            else
            {
                // reopen is true while reopening has not succeeded; up to 100 attempts are made,
                // and the request is dropped if none of them succeeds.
                reopen = false;
                if (!Serial_Port.IsOpen)
                {
                    for (int i = 0; i < 100; i++)
                    {
                        reopen = !IForm.reOpenPortSuccess(Serial_Port, 10);
                        if (!reopen)
                        {
                            break;
                        }
                    }
                if (reopen)
                    {
                        return;
                    }
                }
            }
            switch(mode)
			{
				// Clears each field and queues one read command per field in list order. Every
				// command is ">" + address + field message + a checksum computed over address +
				// message, without the ">".
				case 0:
					foreach(TimeField tf in timeFieldList)
					{
						tf.setData("");
						string temp = address;
						temp += tf.getReadMsg();
						temp += format.getCheckSum(temp);
						msgList.Add(">"+ temp);
					}
					// The schedule buttons stay disabled until schdTimer_Tick reaches the end of
					// the list or hits a serial error.
					if(writeBtn != null)
					{
						writeBtn.Enabled = false;
					}
					if(readBtn != null)
					{
						readBtn.Enabled = false;
					}
					schedTimer.Enabled = true;
					break;
				// Writes stop at the first field with no write message: that field turns orange
				// and the timer is not started, so nothing is sent.
				case 1:	//write
                    schedulePage.Controls.Add(writingPanel);
					writingPanel.BringToFront();
					for(int i = 0; i < timeFieldList.Count; i++)
					{
						TimeField tf = (TimeField)timeFieldList[i];
						string temp = address;
						if(!tf.getWriteMsg().Equals(""))
						{
							temp += tf.getWriteMsg();
							temp += format.getCheckSum(temp);
							msgList.Add(">"+ temp);
						}
						else
						{
							tf.BackColor = Color.Orange;
							i = timeFieldList.Count;
							parseError = true;
							break;
						}
					}
					if(!parseError)
					{
						schedTimer.Enabled = true;
						writingPanel.Visible = true;
					}
					break;
				// Same pattern as mode 0, applied to holiday list one.
				case 2:
					foreach(InputField inpF in holiday1List)
					{
						inpF.setData("");
						string temp = address;
						temp += inpF.getReadMsg();
						temp += format.getCheckSum(temp);	
						msgList.Add(">"+ temp);
					}
					schedTimer.Enabled = true;
					break;
				// Validity is checked with getData rather than getWriteMsg, and the first empty
				// field stops the write with a message box.
				case 3:
					holiday1Page.Controls.Add(writingPanel);
					writingPanel.BringToFront();
					for(int i = 0; i < holiday1List.Count; i++)
					{
						InputField inpF = (InputField)holiday1List[i];
						string temp = address;
						if(!inpF.getData().Equals(""))
						{
							temp += inpF.getWriteMsg();
							temp += format.getCheckSum(temp);
							msgList.Add(">" + temp);
						}
						else
						{
							inpF.setColor(Color.Orange);
							MessageBox.Show("Error in holiday field!");
							i = timeFieldList.Count;
							parseError = true;
							break;
						}
					}
					if(!parseError)
					{
						schedTimer.Enabled = true;
						writingPanel.Visible = true;
					}
					break;
				case 4:
					foreach(InputField inpF in holiday2List)
					{
						inpF.setData("");
						string temp = address;
						temp += inpF.getReadMsg();
						temp += format.getCheckSum(temp);
						msgList.Add(">"+ temp);
					}
					schedTimer.Enabled = true;
					break;
				// Same pattern as mode 3 for holiday list two; any empty field keeps the timer
				// from starting.
				case 5:
					holiday2Page.Controls.Add(writingPanel);
					writingPanel.BringToFront();
					for(int i = 0; i < holiday2List.Count; i++)
					{
						InputField inpF = (InputField)holiday2List[i];
						string temp = address;
						if(!inpF.getData().Equals(""))
						{
							temp += inpF.getWriteMsg();
							temp += format.getCheckSum(temp);
							msgList.Add(">" + temp);
						}
						else
						{
							inpF.setColor(Color.Orange);
							MessageBox.Show("Error in holiday field!");
							i = timeFieldList.Count;
							parseError = true;
						}
					}
					if(!parseError)
					{
						schedTimer.Enabled = true;
						writingPanel.Visible = true;
					}
					break;
				// A single clock query; its reply is handed to setTimeDate.
				case 6:
					string temp1 = address + "p007F";
					temp1 = ">" + temp1 + format.getCheckSum(temp1);
					msgList.Add(temp1);
					schedTimer.Enabled = true;
					break;
				// If getTimeDate rejects the input it returns an empty list, so the first tick
				// finds nothing to send and stops the timer.
				case 7:
					foreach(string s in getTimeDate())
					{
						string temp = address + s;
						temp += format.getCheckSum(temp);
						msgList.Add(">" + temp);
					}
					schedTimer.Enabled = true;
					break;
				case 8:
					string temp2 = address + "u0001";
					temp2 = ">" + temp2 + format.getCheckSum(temp2);
					msgList.Add(temp2);
					schedTimer.Enabled = true;
					break;
				// The final character carries the checkbox state, "1" when checked and "0"
				// otherwise.
				case 9:
					string temp3 = address + "U0001800";
					if(holidayEn.Checked)
					{
						temp3 += "1";
					}
					else
					{
						temp3 += "0";
					}
					temp3 = ">" + temp3 + format.getCheckSum(temp3);
					msgList.Add(temp3);
					schedTimer.Enabled = true;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// fired when Timer gets ticked
		/// </summary>
		private void schdTimer_Tick(object sender, EventArgs e)
		{
			string s = "";
			string tx = "";
			// A closed port ends the exchange and re-enables the schedule buttons so the user can
			// retry.
			if(!Serial_Port.IsOpen)
			{
				schedTimer.Enabled = false;
				MessageBox.Show("Serial Port Not Open\r\n Click Read again");
				if(writeBtn != null)
				{  
					writeBtn.Enabled = true;
				}
				if(readBtn != null)
				{
					readBtn.Enabled = true;
				}
			}
			if(msgCount < msgList.Count && Serial_Port.IsOpen)
			{
				schedTimer.Enabled = false;
				try
				{
					tx = (string)msgList[msgCount];
					// When ExtCmndSpecialFix.ShouldRestoreExtendedChar(tx, 3) is true, the leading
					// ">" and the trailing two checksum characters are removed, the body is
					// restored, and the frame is rebuilt with a fresh checksum.
					if(ExtCmndSpecialFix.ShouldRestoreExtendedChar(tx, 3))
					{
						int txLength = tx.Length;
						string newTx = tx.Substring(1, txLength - 3);
						newTx = ExtCmndSpecialFix.RestoreExtendedChar(newTx, 2);
						newTx = ">" + newTx + format.getCheckSum(newTx);
						tx = newTx;
					}
					Serial_Port.Write(tx);
					Serial_Port.Write("\r");
					char c = (char)0;
					// Reads until character 13 (carriage return); a ReadChar that exceeds
					// ReadTimeout throws and lands in the catch.
					while(c != 13)
					{
						c = (char)Serial_Port.ReadChar();
						s += c;
					}
				}                
				catch (Exception) 
				{
                    MessageBox.Show("Error reading serial port\r\n Click Read again");
					// Setting msgCount to the list length ends the exchange, so the remaining
					// messages are abandoned.
					msgCount = msgList.Count;
					if(writeBtn != null)
					{
						writeBtn.Enabled = true;
					}
					if(readBtn != null)
					{
						readBtn.Enabled = true;
					}
					if(writingPanel != null)
					{
						writingPanel.Visible = false;
					}
					return;
				} 
				msgCount++;
			}
			// For replies of 10 or more characters the first four are dropped, except in mode 6,
			// where setTimeDate needs the full reply; msgCount - 1 is the index of the message
			// just sent.
			if(format.isValid(s))
			{
				if(s.Length >= 10 && SerialMode != 6)
				{
					s = s.Substring(4);
				}
				processResponse(s, msgCount - 1);
				schedTimer.Enabled = true;
			}
			// Once every message has been sent, the exchange ends and its state is reset for the
			// next request.
			if(msgCount >= msgList.Count)
			{
                schedTimer.Enabled = false;
				if(writeBtn != null)
				{
					writeBtn.Enabled = true;
				}
				if(readBtn != null)
				{
					readBtn.Enabled = true;
				}
				msgList.Clear();
				msgCount = 0;
			}
		}

		/// <summary>
		/// process responses
		/// </summary>
		private void processResponse(string input, int count)
		{
			if(count == 0)
			{
				// From the first reply on, the progress maximum equals the number of queued
				// messages.
				writeProgress.Maximum = msgList.Count;
			}
			switch(SerialMode)
			{
				case 0:
					try
					{
						((TimeField)timeFieldList[count]).setData(input.Trim().Substring(1,input.Length - 4));
					}
                    catch (Exception) { MessageBox.Show("Error setting data"); }
					break;
				case 1:
					// The last reply (count = Maximum - 1) resets and hides the overlay; for 4
					// columns × 14 fields = 56 messages that happens at count 55.
					if(count >= writeProgress.Maximum - 1)
					{
						writeProgress.Value = 0;
						writingPanel.Visible = false;
					}
					else if(writeProgress.Value < writeProgress.Maximum)
					{
						writeProgress.Value++;
					}
					break;
				case 2:
					try
					{
						((InputField)holiday1List[count]).setData(input.Trim().Substring(1,input.Length - 4));
					}
					catch(Exception h) 
					{
						MessageBox.Show("Error setting data in holiday 1 tab");
						Console.Write(h);
					}
					break;
				case 3:
					if(count >= writeProgress.Maximum -1)
					{
						writeProgress.Value = 0;
						writingPanel.Visible = false;
					}
					else if(writeProgress.Value < writeProgress.Maximum)
					{
						writeProgress.Value++;
					}
					break;
				case 4:
					try
					{
						((InputField)holiday2List[count]).setData(input.Substring(1,input.Length - 4));
					}
					catch(Exception k)
					{
						MessageBox.Show("Error setting data in holiday 2 tab");
						Console.Write(k);
					}
					break;
				case 5:
					if(count >= writeProgress.Maximum - 1)
					{
						writeProgress.Value = 0;
						writingPanel.Visible = false;
					}
					else if(writeProgress.Value < writeProgress.Maximum - 1)
					{
						writeProgress.Value++;
					}
					break;
				// setTimeDate may queue a further mode 8 read, which replaces msgList for the next
				// tick.
				case 6:
					setTimeDate(input);
					break;
				case 7:
					break;
				case 8:
					// The handler is detached while Checked is set from the reply, so reading the
					// flag does not send a mode 9 write; a value of "8001" means enabled.
					if(input.Length > 5)
					{
						input = input.Trim().Substring(1,input.Length - 4);
						holidayEn.CheckStateChanged -= holidayEnChange;
						if(input.Trim().Equals("8001"))
						{
							holidayEn.Checked = true;
						}
						else
						{
							holidayEn.Checked = false;
						}
						holidayEn.CheckStateChanged += holidayEnChange;
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// gets the postion in character form
		/// </summary>
		private string getPostion(int num)
		{
			switch(num)
			{
				case 0:
					return "01";
				case 1:
					return "02";
				case 2:
					return "04";
				case 3:
					return "08";
				case 4:
					return "10";
				case 5:
					return "20";
				case 6:
					return "40";
				case 7:
					return "80";
				default:
					break;
			}
			return "";
		}

		/// <summary>
		/// sets the time and data from input 
		/// </summary>
		private void setTimeDate(string input)
		{
			int dayVal = 0;
			if(input.Length < 28 && !input.Contains("N00"))
            {
                FullTime = false;
            }
			else
			{
                FullTime = true;
            }
			try
			{
				if(FullTime)
				{
					Date.Visible = true;
                    DateLbl.Visible = true;
                    string[] s = new string[7];
					for(int i = 0; i < s.Length; i++)
					{
						// Each value has 32768 subtracted and is padded to two digits; for example
						// "800D" gives 32781 - 32768 = 13.
						s[i] = ((int.Parse(input.Substring((i * 4) + 1, 4), System.Globalization.NumberStyles.HexNumber)) - 32768).ToString() + "";
						if(s[i].ToString().Length < 2)
						{
							s[i] = "0" + s[i];
						}
					}
					Date.Text = s[1] + "-" + s[2] + "-" + s[0];
					currTime.Text = s[4] + ":" + s[5] + ":" + s[6];
					dayVal = int.Parse(s[3]);
				}
				else
				{
					string[] s = new string[4];
					Date.Visible = false;
                    DateLbl.Visible = false;
					for(int i = 0; i < s.Length; i++)
					{
						s[i] = ((int.Parse(input.Substring((i * 4) + 1, 4), System.Globalization.NumberStyles.HexNumber)) - 32768).ToString() + "";
						if(s[i].ToString().Length < 2)
						{
							s[i] = "0" + s[i];
						}
					}
					currTime.Text = s[1] + ":" + s[2] + ":" + s[3];
					dayVal = int.Parse(s[0]);
				}
				// Weekday index 0 is Monday and 6 is Sunday, the same order as dayToMessage; other
				// values leave Day unchanged.
				switch(dayVal)
				{
					case 0:
						Day.Text = "Monday";
						break;
					case 1:
						Day.Text = "Tuesday";
						break;
					case 2:
						Day.Text = "Wednesday";
						break;
					case 3:
						Day.Text = "Thursday";
						break;
					case 4:
						Day.Text = "Friday";
						break;
					case 5:
						Day.Text = "Saturday";
						break;
					case 6:
						Day.Text = "Sunday";
						break;
					default:
						break;
				}
				// Chains the holiday-enable read after a successful clock reply.
				if(hasHolidayEn)
				{
					readHolidayEnable();
				}
			}
            catch (Exception) { MessageBox.Show("Error getting time please try again"); }
		}

		/// <summary>
		/// gets the time and data to be set
		/// </summary>
		private ArrayList getTimeDate()
		{
			try
			{
				ArrayList returnList = new ArrayList();
				if(!Date.Text.Contains("-"))
				{
					MessageBox.Show("Error date must be in the format MM-DD-YY");
					return returnList;
				}
				if(!currTime.Text.Contains(":"))
				{
					MessageBox.Show("Error time must be in the format HH:MM:SS");
					return returnList;
				}
				string[] dateString = Date.Text.Split(new Char[] { '-' });
				string[] timeString = currTime.Text.Split(new Char[] { ':' });
				// Both texts must split into three parts, since the loop converts the date parts
				// at the same indexes as the time parts; for example "13:05:09" becomes "800D",
				// "8005" and "8009".
				for(int i = 0; i < timeString.Length; i++)
				{
					dateString[i] = (int.Parse(dateString[i]) + 32768).ToString("X");
					timeString[i] = (int.Parse(timeString[i]) + 32768).ToString("X");
				}
				// Some Day items carry trailing spaces, so the text is trimmed to match
				// dayToMessage's names.
				Day.Text = Day.Text.Trim();
				returnList.Add(dayToMessage(Day.Text));
				if(FullTime)
				{
                    returnList.Add("P0004" + timeString[0]);
					returnList.Add("P0002" + timeString[1]);
					returnList.Add("P0001" + timeString[2]);
					returnList.Add("P0040" + dateString[2]);
					returnList.Add("P0020" + dateString[0]);
					returnList.Add("P0010" + dateString[1]);
				}
				else
				{
					returnList.Add("P0004" + timeString[0]);
					returnList.Add("P0002" + timeString[1]);
					returnList.Add("P0001" + timeString[2]);
				}
				return returnList;
			}
			catch(Exception) 
			{
				MessageBox.Show("Error getting Time and data, Time must be HH:MM:SS data must be MM-DD-YY");
			}
			return new ArrayList();
		}

		/// <summary>
		/// fires when value is chaged
		/// </summary>
		private void copyBox_IndexChanged(object sender, EventArgs e)
		{
			ComboBox comboBox = (ComboBox)sender;
			string data = comboBox.SelectedItem.ToString();
			int day = 8;
			TimeField[] tfOn = (TimeField[])onTimes[int.Parse(comboBox.Name)];
			TimeField[] tfOff = (TimeField[])offTimes[int.Parse(comboBox.Name)];
			
			if(data.Equals("Weekdays"))
			{
				for(int i = 0; i < 5; i++)
				{
					TimeField[] tfTempOn = (TimeField[])onTimes[i];
					TimeField[] tfTempOff = (TimeField[])offTimes[i];
					for(int j = 0; j < tfTempOn.Length; j++)
					{
						// addColons is applied to the source before copying, so the targets
						// receive colon-separated text.
						if(!tfOn[j].getText().Contains(":"))
						{
							tfOn[j].addColons();
						}
						if(!tfOff[j].getText().Contains(":"))
						{
							tfOff[j].addColons();
						}
						tfTempOn[j].setText(tfOn[j].getText());
                        tfTempOff[j].setText(tfOff[j].getText());
					}
				}
			}
			else if(data.Equals("Weekend"))
			{
				for(int i = 5; i < 7; i++)
				{
					TimeField[] tfTempOn = (TimeField[])onTimes[i];
					TimeField[] tfTempOff = (TimeField[])offTimes[i];
					for(int j = 0; j < tfTempOn.Length; j++)
					{
						tfOn[j].addColons();
                        tfOff[j].addColons();
						tfTempOn[j].setText(tfOn[j].getText());
                        tfTempOff[j].setText(tfOff[j].getText());
					}
				}
			}
			else if(!data.Equals("Weekend") && !data.Equals("Weekdays"))
			{
				for(int i = 0; i < days.Length; i++)
				{
					if(data.Equals(days[i].ToString()))
					{
						day = i;
					}
				}
			}
			if(day != 8)
			{
				TimeField[] tfTempOn = (TimeField[])onTimes[day];
				TimeField[] tfTempOff = (TimeField[])offTimes[day];
				for(int j = 0; j < tfOn.Length; j++)
				{
					tfOn[j].addColons();
					tfOff[j].addColons();
					// For a single day only source fields that contain a colon after addColons are
					// copied.
					if(tfOn[j].getText().Contains(":"))
					{
						tfTempOn[j].setText(tfOn[j].getText());
					}
					if(tfOff[j].getText().Contains(":"))
					{
					    tfTempOff[j].setText(tfOff[j].getText());
					}
				}
			}
		}

		/// <summary>
		/// sets Date and Time to current pc time
		/// </summary>
		private void toPCTimeBtn_Click(object sender, EventArgs e)
		{
			schedTimer.Enabled = false;
			msgList.Clear();
			msgCount = 0;
            DateTime temp = DateTime.Now;
            Day.Text = temp.DayOfWeek.ToString();
            // These parts are not zero-padded, so 9:05:03 is shown as "9:5:3".
            currTime.Text = temp.Hour.ToString() + ":" + temp.Minute.ToString() + ":" + temp.Second.ToString();
            string hour = (temp.Hour + 32768).ToString("X");
            msgList.Add("P0004" + hour);
            string min = (temp.Minute + 32768).ToString("X");
            msgList.Add("P0002" + min);
            string sec = (temp.Second + 32768).ToString("X");
            msgList.Add("P0001" + sec);
            // The date is formatted invariantly as month/day/year with a four-digit year, then
            // split on '/'.
            string[] tDate = temp.Date.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture).Split(new char[] {'/'});
            // Only the last two digits of the year are kept; the parts are then encoded like the
            // others, for example month 7 becomes 32775, which is "8007".
            tDate[2] = tDate[2].Substring(2);
            Date.Text = tDate[0] + "-" + tDate[1] + "-" + tDate[2];
			for(int i = 0; i < tDate.Length; i++)
			{
				tDate[i] = (int.Parse(tDate[i]) + 32768).ToString("X");
			}
			msgList.Add("P0040" + tDate[2]);
			msgList.Add("P0020" + tDate[0]);
			msgList.Add("P0010" + tDate[1]);
			// DayOfWeek.ToString gives the English day names that dayToMessage matches.
			msgList.Add(dayToMessage(temp.DayOfWeek.ToString()));
			// Each queued message is framed in place with the address, ">" and a checksum before
			// mode 7 starts.
			for(int i = 0; i < msgList.Count; i++)
			{
				string message = (string)msgList[i];
				message = address + message;
				message = ">" + message + format.getCheckSum(message);
				msgList[i] = message;
			}
			SerialMode = 7;
			schedTimer.Enabled = true;
		}

		/// <summary>
		/// fired when a new page is entered
		/// </summary>
		private void page_Enter(object sender, EventArgs e)
		{
			writingPanel.Visible = false;
			msgList.Clear();
			rspList.Clear();
			msgCount = 0;
			try
			{
				Serial_Port.DiscardInBuffer();
				Serial_Port.DiscardOutBuffer();
			}
            catch (Exception)
            {
            }
            TabPage tempPage = (TabPage)sender;
			if(tempPage.Text.Equals("Schedules") && !hasBeenRead[0])
			{
				hasBeenRead[0] = true;
				SerialMode = 0;
				read_Schedules(0);
			}
			else if(tempPage.Text.Equals("Holidays") && !hasBeenRead[1])
			{
				hasBeenRead[1] = true;
				SerialMode = 2;
				read_Schedules(2);
			}
			else if(tempPage.Text.Equals("Holiday 2") && !hasBeenRead[2])
			{
				hasBeenRead[2] = true;
				SerialMode = 4;
				read_Schedules(4);
			}
			else if(tempPage.Text.Equals("Holiday 1") && !hasBeenRead[3])
			{
				hasBeenRead[3] = true;
				SerialMode = 2;
				read_Schedules(2);
			}
		}

		/// <summary>
		/// converts string day to set day message 
		/// </summary>
		private string dayToMessage(string day)
		{
			if(day.Equals("Monday"))
				return "P00088000";
			else if(day.Equals("Tuesday"))
				return "P00088001";
			else if(day.Equals("Wednesday"))
				return "P00088002";
			else if(day.Equals("Thursday"))
				return "P00088003";
			else if(day.Equals("Friday"))
				return "P00088004";
			else if(day.Equals("Saturday"))
				return "P00088005";
			else if(day.Equals("Sunday"))
				return "P00088006";
			return "";
		}

        /// <summary>
        /// Stores the new delay; the timer interval and read timeout are derived from timeDelay
        /// only when they are set during construction.
        /// </summary>
        public void SetMessageSpeed(int Speed)
        {
            this.timeDelay = Speed;
        }

        /// <summary>
        /// Commands built after this call use the new address; messages already in msgList keep the
        /// old one.
        /// </summary>
        public void setAddress(string hexAddress)
        {
            this.address = hexAddress;
        }
    }
}
