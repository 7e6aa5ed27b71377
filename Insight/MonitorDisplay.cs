using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO.Ports;

namespace Insight
{
	/// <summary>
	/// Tab page that monitors controller points over a serial port.
	/// </summary>
	internal class MonitorDisplay : System.Windows.Forms.TabPage
	{
        /// <summary>
        /// Points that are polled and shown; index order matches each point's remove-menu Name, and
        /// msgCount walks this list.
        /// </summary>
        private ArrayList pointList;			//Regular point list
        /// <summary>
        /// Raw lines of the point file; drawDisplay parses these into pointList.
        /// </summary>
        private ArrayList pointLineList;		//List of all obdavio point lines
        /// <summary>
        /// Built once from readOnlyParams; entries are shared, so re-adding one puts the same
        /// control into pointList again.
        /// </summary>
        private ArrayList addPoints;			//List of additional points

        private ValueFmtr	format;			//ValueFmtr object for validation and communication
        private Timer monitorTimer;			//timer for scanning points
        private SerialPort Serial_Port;	//Serial Port
        private string contAddress;			//String of controller unit address ie:"AA"
        private int msgCount;				//Keeps track of the current monitoring poing
        private string contType;			//String of controller type: MSM, OBDAVIO, APT for help 
        private int contVersion;			//Int value of controller version
        private int SerialMode;			//Controls what mode of communication the controller is in.
        private int errorCount;			//Counts the ammount of errors recived
        private MonitorPoint currPoint;		//Current Monitor Point read/calculated by TimerControl
        private MonitorPoint monPoint;		//Current Monitor Point read/calculated by TimerControl
        private MonitorPoint cfmPoint;		
        /// <summary>
        /// Removed points; indexes here match the Name of each item under the "Removed Points:"
        /// menu.
        /// </summary>
        private ArrayList availPoints;		//Unused points available to be added
        private MenuItem removePointMenu;		//Menu Item for unused points
        private MenuItem monitorPtsMenu;		//MenuItem for Monitor Points not on controller points list

        private MonitorSerialMode msMode;
        private int row = 1;

        //Monitor variables
        private Boolean ComPortFail;
        private int TimeOutCount = 0;
        /// <summary>
        /// Poll interval in ms; setMessageSpeed makes the read timeout twice this, so 150 gives a
        /// 300 ms timeout.
        /// </summary>
        private int msgSpeed = 150;

        /// <summary>
        /// Leaves every list, the timer and the menus null, so nearly any later member call on this
        /// instance throws.
        /// </summary>
        public MonitorDisplay(ArrayList readOnlyParams, SerialPort port, string address)
		{
		}
        public MonitorDisplay(ArrayList readOnlyParams, SerialPort port, string address, string type)
		{
			msMode = MonitorSerialMode.calculation;
            pointLineList = new ArrayList();
            pointList = new ArrayList();
            availPoints = new ArrayList();
            addPoints = new ArrayList();
            msgCount = 0;
			Serial_Port = port;
			contAddress = address;
			contType = type;
			format = new ValueFmtr();
			
			this.Text = "Monitoring";
			this.Enter+=new EventHandler(MonitorDisplay_Enter);
			monitorTimer = new Timer();
			//context menu
			monitorPtsMenu = new MenuItem("Extra Points:");
			removePointMenu = new MenuItem("Removed Points:");
			ContextMenu addPointContext = new ContextMenu();
			MenuItem addPointItem = new MenuItem("Add Points");
			MenuItem rstGraphMenu = new MenuItem("Restart Graphs");
			rstGraphMenu.Click+=new EventHandler(rstGraphMenu_Click);
			addPointItem.MenuItems.Add(removePointMenu);
			addPointItem.MenuItems.Add(monitorPtsMenu);
			addPointContext.MenuItems.Add(rstGraphMenu);
			addPointContext.MenuItems.Add(addPointItem);
			this.ContextMenu = addPointContext;
			this.AutoScroll = true;
			// Must run before addAddlPointsToForm, which places the addPoints this fills.
			addAdditonalPoints(readOnlyParams);
			// monPoint is not set on this path, so the timer tick returns at once until a point is
			// made current elsewhere.
			addAddlPointsToForm();
			monitorTimer.Tick+=new EventHandler(monitorTimer_Tick);
			ComPortFail = false;
		}
        public MonitorDisplay(ArrayList obdavioPointList, SerialPort port, string address, string type, string version)
		{
			//controller type information
			msMode = MonitorSerialMode.calculation;
			pointLineList = obdavioPointList;
            pointList = new ArrayList();
            availPoints = new ArrayList();
            addPoints = new ArrayList();
			msgCount = 0;
			
			monitorTimer = new Timer();
			try
			{
			// Takes the text after the first '.', so "2.15" gives 15; with no '.' IndexOf is -1
			// and the whole string is parsed. A parse failure leaves contVersion at 0.
			contVersion = (int)double.Parse(version.Substring(version.IndexOf('.')+1));
			}
			catch(Exception)
			{
			}
			Serial_Port = port;
			contAddress = address;
			//Timer Control
			monitorTimer.Tick+=new EventHandler(monitorTimer_Tick);
			contType = type;
			format = new ValueFmtr();
			
			//self
			this.Text = "Monitoring";

			this.Enter+=new EventHandler(MonitorDisplay_Enter);
			
			//context menu
			monitorPtsMenu = new MenuItem("Extra Points:");
			removePointMenu = new MenuItem("Removed Points:");
			ContextMenu addPointContext = new ContextMenu();

			MenuItem addPointItem = new MenuItem("Add Points");
			addPointItem.MenuItems.Add(removePointMenu);
			addPointItem.MenuItems.Add(monitorPtsMenu);
            
			MenuItem rstGraphMenu = new MenuItem("Restart Graphs");
			addPointContext.MenuItems.Add(rstGraphMenu);
			rstGraphMenu.Click+=new EventHandler(rstGraphMenu_Click);
			
			addPointContext.MenuItems.Add(addPointItem);
			this.ContextMenu = addPointContext;

			// Needs pointLineList, Serial_Port and monitorTimer already set, since drawDisplay
			// uses all three.
			drawDisplay();
			this.AutoScroll = true;
			ComPortFail = false;
		}
		#region "Controls"
        /// <summary>
        /// Restarts monitoring when the tab page is entered
        /// </summary>
        private void MonitorDisplay_Enter(object sender, EventArgs e)
		{
			try
			{
				if( Serial_Port.IsOpen )	//If there is an open comport in the timer control
				{
					this.monitorTimer.Enabled = true;	//Allow timer to be enabled
					// Drops stale bytes so the first reply read belongs to the first message sent.
					this.Serial_Port.DiscardInBuffer();
					this.Serial_Port.DiscardOutBuffer();
					this.msgCount = 0;	//Restarts message timer
					// Polling restarts at the first point; with an empty list monPoint keeps its
					// old value.
					if(pointList.Count > 0)
						this.monPoint = (MonitorPoint)this.pointList[0];
					setMessageSpeed(msgSpeed);
	
				}
				else
				{
                    System.Windows.Forms.MessageBox.Show("Error Serial Port is not open!\n\n Trying to reopen serial port \n");
                    // Tries to reopen once; the timer is started either way, and each tick tries
                    // to reopen again.
                    if (!IForm.reOpenPortSuccess(Serial_Port, 1))
                    {
                        ComPortFail = true;
                    }
                    else
                    {
                        ComPortFail = false;
                        setMessageSpeed(msgSpeed);
                    }
					monitorTimer.Enabled = true;
					
				}
			}
			catch(Exception)
			{
				System.Windows.Forms.MessageBox.Show("Error clearing port buffer!");
			}
		}
        /// <summary>
        /// draws point controls in graphical layout for each point in file
        /// </summary>
        public void drawDisplay()
		{
			//Sets Default timer to 300ms interval
			this.monitorTimer.Interval = 300;	  
			this.Serial_Port.ReadTimeout = 200;

			// The first control gets left += 150 + width before being placed, so with a width of
			// 75 it lands at 85.
			int left = -140;	//Left location of controls
			int top = 30;		//Top loaction of controls
			int count = 0;		//Count of controls per row
			int cnt = 0;		//Count of total point in list
			//foreach line in the file, create a new monitor point
			for(int x=0;x<pointLineList.Count;x++)
			{
				string line = (string)(pointLineList[x]);
                if (!line.Trim().Equals(""))
                {
                  if (line.Contains("<AltRangePoint>"))
                  {
                      string rangeString = "";
                      // The loop pre-increments x, so a block with no closing tag reads past the
                      // end and throws. x is left on the closing tag, so the outer loop skips it.
                      while (x < pointLineList.Count)
                      {
                          line = (string)(pointLineList[++x]);
                          if (line.Contains("</AltRangePoint>"))
                              break;
                          rangeString = rangeString + "\r\n" + line.Trim();
                      }
                      // Lines were joined with "\r\n", so each piece after the split except the
                      // last still ends in '\r'.
                      string[] ranges = rangeString.Split(new char[] {'\n'});
                      // AlternateRange lines apply to the nearest obdavioAnalogMultiTempPoint above
                      // them; ones before any such point are dropped.
                      obdavioAnalogMultiTempPoint tPoint = null;
                      foreach (string range in ranges)
                      {
                          if (range.Contains("obdavioAnalogMultiTempPoint"))
                          {
                              tPoint = new obdavioAnalogMultiTempPoint(range);
                              tPoint.Left = left += (150 + tPoint.Width);
                              tPoint.Top = top;
                              count++;

                              tPoint.MouseDown += new MouseEventHandler(mouseDown);
                              tPoint.MouseUp += new MouseEventHandler(mouseUp);
                              MenuItem removeItem = tPoint.getRemoveMenu();
                              removeItem.Click += new EventHandler(removePnt_Click);
                              tPoint.setRemoveMenu(removeItem);
                              // The remove menu's Name holds the point's index in pointList;
                              // removePnt_Click reads it back.
                              removeItem.Name = "" + (cnt++);

                              this.Controls.Add(tPoint);
                              pointList.Add(tPoint);
                          }
                          else if (range.Contains("AlternateRange"))
                          {
                              if (tPoint != null)
                                  tPoint.addAlternateRange(range);
                          }
                      }
                  }
                  else if (line.Contains("<MultiPoint>"))
                  {
                      string addString = "";
                      while (x <= pointLineList.Count)
                      {
                          line = (string)(pointLineList[++x]);
                          if (line.Contains("</MultiPoint>"))
                              break;
                          addString = addString + "\n" + line.Trim();
                      }
                      string[] points = addString.Split(new char[]{'\n'});
                      // addPoint lines attach to the nearest obdavioMultiPoint above them; ones before
                      // any such point are ignored.
                      obdavioMultiPoint multiPoint = null;
                      foreach (string point in points)
                      {
                          if (point.Contains("obdavioMultiPoint"))
                          {
                              multiPoint = new obdavioMultiPoint(point);
                              multiPoint.Left = left += (150 + multiPoint.Width);
                              multiPoint.Top = top;
                              count++;
                              
                              multiPoint.MouseDown += new MouseEventHandler(mouseDown);
                              multiPoint.MouseUp += new MouseEventHandler(mouseUp);
                              MenuItem removeItem = multiPoint.getRemoveMenu();
                              removeItem.Click += new EventHandler(removePnt_Click);
                              multiPoint.setRemoveMenu(removeItem);
                              removeItem.Name = "" + (cnt++);

                              this.Controls.Add(multiPoint);
                              pointList.Add(multiPoint);
                          }
                          else if (point.Contains("addPoint"))
                          {
                              if (multiPoint != null)
                                  multiPoint.addPoint(point);
                          }
                      }
                  }
                  else
                  {
                      MonitorPoint newPoint = new MonitorPoint();
                      // Returns a subclass chosen by the text of the line, or a plain MonitorPoint
                      // when no type name matches.
                      newPoint = newPoint.getPointFromString(line);
                      newPoint.Left = left += (150 + newPoint.Width);
                      newPoint.Top = top;
                      count++;
                      newPoint.MouseDown += new MouseEventHandler(mouseDown);
                      newPoint.MouseUp += new MouseEventHandler(mouseUp);
                      MenuItem removeItem = newPoint.getRemoveMenu();
                      removeItem.Click += new EventHandler(removePnt_Click);
                      newPoint.setRemoveMenu(removeItem);
                      removeItem.Name = "" + (cnt++);

                      this.Controls.Add(newPoint);
                      pointList.Add(newPoint);
                  }
                  // Three controls per row, then 60 px down and back to the left start.
                  if (count >= 3)
                  {
                      top += 60;
                      left = -140;
                      count = 0;
                  }
                  if (pointList.Count > 0)
                      monPoint = (MonitorPoint)this.pointList[0];
                }
			}
		}
        #endregion
		#region "Menu Items and Buttons"
        /// <summary>
        /// Removes a point
        /// </summary>
        private void removePnt_Click(object sender, EventArgs e)
		{
			// Polling stops while the list shrinks, so the tick never indexes a removed slot.
			monitorTimer.Enabled = false;
			MenuItem item = (MenuItem)(sender);
			try
			{
				// The Name is the index in pointList, kept current by reOrderPointList after every
				// change.
				int selectPoint = int.Parse(item.Name);
				MonitorPoint point = (MonitorPoint)(pointList[selectPoint]);
				this.Controls.Remove(point);
				pointList.RemoveAt(selectPoint);
				// The point moves to availPoints so it can be put back from the "Removed Points:"
				// menu.
				pointList.TrimToSize();

				availPoints.Add(point);
				// The available list and pointList change together, so both menus are renumbered.
				reOrderAvailPoints();
				reOrderPointList();

			}
			catch(Exception)
			{
				MessageBox.Show("Error removing monitoring point");
			}
			monitorTimer.Enabled = true;
		}
        /// <summary>
        /// adds a point
        /// </summary>
        private void addPoint_Click(object sender, EventArgs e)
		{
			
			MenuItem mi = (MenuItem)sender;
			// The Name is the index in availPoints, set by reOrderAvailPoints.
			int selectPoint = int.Parse(mi.Name);
			MonitorPoint point = (MonitorPoint)availPoints[selectPoint];
			availPoints.Remove(point);
			pointList.Add(point);
			reOrderAvailPoints();
			reOrderPointList();
			// The point goes to the end of pointList, so its remove index is its new position.
			this.Controls.Add(point);
		}
        /// <summary>
        /// adds an additional monitor point
        /// </summary>
        private void addMonitorPnt_Click(object sender, EventArgs e)
		{
			MenuItem addMI = (MenuItem)sender;
			int addSelect = int.Parse(addMI.Name);
			// addPoints is not changed, so the same extra point can be picked again.
			MonitorPoint mp = (MonitorPoint)addPoints[addSelect];
			pointList.Add(mp);
			reOrderPointList();
			this.Controls.Add(mp);
		}
        /// <summary>
        /// reorders the point array list
        /// </summary>
        private void reOrderPointList()
		{
			// Writes each point's position into its remove menu Name; run after any insert or
			// delete in pointList.
			for(int i=0; i < pointList.Count; i++)
			{
				((MonitorPoint)pointList[i]).getRemoveMenu().Name = ""+i;
			} 
		}
        /// <summary>
        /// reorders the available point list
        /// </summary>
        private void reOrderAvailPoints()
		{
			// Rebuilt from scratch so each item's Name is again its current index in availPoints.
			removePointMenu.MenuItems.Clear();
			for(int i=0; i < availPoints.Count; i++)
			{
				MenuItem item = new MenuItem( ((MonitorPoint)availPoints[i]).ToString() );
				item.Name = ""+i;
				item.Click+=new EventHandler(addPoint_Click);
				removePointMenu.MenuItems.Add(item);
			}
		}
        /// <summary>
        /// restarts all graphs in the tab context menu
        /// </summary>
        private void rstGraphMenu_Click(object sender, EventArgs e)
		{
			foreach(MonitorPoint point in pointList)
			{
				point.resetGraph();
			}
		}
        #endregion
		#region "Calculating/setting data"

        /// <summary>
        /// Creates an additional monitor point for each position of the given parameters.
        /// </summary>
        /// <param name="readOnlyParams">list of params to read</param>
        public void addAdditonalPoints(ArrayList readOnlyParams)
		{
			addPoints.Clear();
			int i=0;
			// i counts positions across all params, so menu Names match indexes in addPoints.
			foreach(Parameter param in readOnlyParams)
			{
				foreach(Position pos in param.getListPositions())
				{
					MonitorPoint mon;
					// Bit positions show a blank unit instead of the unit text.
					if(!(pos.getUnit().Trim().Equals("Bit")))
						mon = new MonitorPoint(pos.getVariable(),pos.getUnit(),param.ToString(),format.getValue(pos.getNumber()));
					else
						mon = new MonitorPoint(pos.getVariable()," ",param.ToString(),format.getValue(pos.getNumber()));
					//if our parameter is not an EP
					if(!(param.isEP()))
					{
						mon.setMax(pos.getMax());
						mon.setMin(pos.getMin());
					}
					//if point doesnt have scaleing.. make it 255 instead
					if(pos.getMaxScaled().Trim().Equals("-"))
					{
						mon.setScaleMax("255");
						mon.setScaleMin("0");
					}
					//if scale max contains an "=" sign, we need to get the compareing 
					//parameters value
					else if(pos.getMaxScaled().Contains("="))
					{
						string sMax = pos.getMaxScaled().Substring(0,pos.getMaxScaled().IndexOf("="));
						string sMin = pos.getMinScaled().Substring(0,pos.getMinScaled().IndexOf("="));
						mon.setScaleMax(sMax);
						mon.setScaleMin(sMin);
					}
					//else everything is normal
					else
					{
						mon.setScaleMax(pos.getMaxScaled());
						mon.setScaleMin(pos.getMinScaled());
					}
					mon.getRemoveMenu().Click+=new EventHandler(removePnt_Click);
					//add the events
					mon.MouseDown += new MouseEventHandler(mouseDown);
					mon.MouseUp += new MouseEventHandler(mouseUp);
					MenuItem moni = new MenuItem(pos.getVariable());
					moni.Name = ""+i;
					monitorPtsMenu.MenuItems.Add(moni);
					moni.Click+=new EventHandler(addMonitorPnt_Click);
					
					addPoints.Add(mon);
					i++;
				}
			}
		}
        /// <summary>
        /// Adds Additional Points to the form layout
        /// </summary>
        public void addAddlPointsToForm()
		{
			int left = -140;	//Left location of controls
			int top = 30;		//Top location of controls
			int count = 0;		//Count of controls per row
			// Hides the addPoints field; it counts placed points so each remove-menu Name is its
			// index in pointList.
			int addPoints = 0;	//Counts how many points we add for removal purposes

			//Run thorugh all of our additional points
			foreach(MonitorPoint mp in this.addPoints)
			{
				mp.Left = left += (150 + mp.Width);
				mp.Top = top;
				count++;

				MenuItem removeItem = mp.getRemoveMenu();
				removeItem.Name = "" + addPoints++;
				this.Controls.Add(mp);
				// The timer walks pointList, so these points are polled too.
				this.pointList.Add(mp);
				mp.setRemoveMenu(removeItem);

				if(count >= 3)
				{
					top += 60;
					left = -140;
					count = 0;
				}
			}
		}
        /// <summary>
        /// Serial monitoring event (sends/reads serial messages)
        /// </summary>
		#region "Comunication"
        private void monitorTimer_Tick(object sender,EventArgs e)
		{
			//If no points are on the form, return
			if(this.monPoint == null)
				return;

			//Stops this timer from continuing to send messages if timed
			monitorTimer.Enabled = false;
			string data = "" ;
			
			//For dealing with port being closed
            if (!Serial_Port.IsOpen)
            {
                // On a closed port this waits for a reopen, and on success restores the speed.
                ComPortFail = !IForm.reOpenPortSuccess(Serial_Port,20);
                if (!ComPortFail)
                    setMessageSpeed(msgSpeed);
            }
			try
			{
				// A point with pending calculation messages sends those first and keeps its turn.
				// Only a plain read moves polling on.
				if(monPoint.hasNextCalcMsg()) 
				{
					//just execute the message passed in there
					data = sendMessage(monPoint.getNextCalcMsg());
					// An empty string from sendMessage means a timeout, a bad reply or a closed
					// port.
					if(!data.Equals(""))
					{
						//it was parsed right
						this.monPoint.setCalcData(data);
					}
					else
					{
						//if data equal nothing, then we have a time out problem
						this.monPoint.setTimeOut();
					}
				}
				else
				{
					//just read it off
						data = sendMessage(monPoint.getReadMsg());

						if(!data.Equals(""))
						{
							//it was parsed right
							this.monPoint.setRawData(data);
						}
						else
						{
							//if data equal nothing, then we have a time out problem
							this.monPoint.setTimeOut();
						}
						//change the current monPoint
						msgCount++;
						// Wraps to the first point after the last one.
						if(msgCount >= this.pointList.Count)
							msgCount = 0;
						monPoint = (MonitorPoint)this.pointList[msgCount];
				}
			}
			catch(Exception)
			{

			}
			
			//Restarts timer if it isnt set to high communication
			if(this.CanFocus)
				monitorTimer.Enabled = true;
		}
		#endregion
		#region "registerTests"
		private string sendMessage(string message)
		{
			//Set the string before getCheckSum and RestoreExt
			
			//DO THIS BECAUSE WE ALREADY CONVERT THEM IN THE LOADFILE
 			message = ExtCmndSpecialFix.RestoreExtendedChar(message, 0);      
            message = contAddress + message;
			// The frame is '>' + address + message + checksum + CR; the checksum covers address
			// and message.
			message = ">" + message + format.getCheckSum(message) + "\r";

			if(this.Serial_Port.IsOpen)
			{
				//we creat  the string and the port to write it out
				this.Serial_Port.Write(message);
			}
			else
			{
				return "";
			}
			
			string read = "";
			char c = ' ';
			
			try
			{
				// Reads until CR; a ReadTimeout exception ends the read and returns "".
				while(c != '\r')
				{
					c = (char)this.Serial_Port.ReadChar();
					read = read + c;
				}
				if(format.isValid(read))
				{
					//Dump out the echo character
					if( read.Length >= 10)
					{
							//if it is, return the message
							read = read.Substring(4);
					}
					//this part only works on function codes with 10 or greater bytes
					return read.Substring(1,read.Length-4);
				}
			}
			catch(Exception)
			{
				 //timeout errors are hidden... we dont really care
				return "";
			}
			return "";
		}
		#endregion
		#endregion
		#region "Transportation Events"

        /// <summary>
        /// puts the point at the correct location
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
		{
			//each point is moved with its relation to the mouse
			if(currPoint != null)
			{	
				// Moves the control's corner to the mouse position in page coordinates.
				currPoint.Left = e.X;
				currPoint.Top = e.Y;
			}
		}
        /// <summary>
        /// sets the boolean for moving the point
        /// </summary>
        private void mouseDown(object sender,MouseEventArgs e)
		{
			currPoint = (MonitorPoint)sender;
			// Focus goes to the parent page so the page keeps receiving mouse moves while
			// dragging.
			currPoint.Parent.Focus();
			// Polling pauses during the drag; mouseUp starts it again.
			monitorTimer.Enabled = false;
		}
        /// <summary>
        /// removes the boolean for moving the point
        /// </summary>
        private void mouseUp(object sender,MouseEventArgs e)
		{
			currPoint = null;
			monitorTimer.Enabled = true;
		}
		#endregion
		#region "Setting question methods"
        public void setAddress(string hexAddress)
		{
			contAddress = hexAddress;
		}
        public void setMessageSpeed(int Speed)
        {
            try
            {
                monitorTimer.Interval = Speed;
                // Read timeout is twice the interval, so 200 gives 400.
                Serial_Port.ReadTimeout = Speed * 2;
                this.msgSpeed = Speed;
            }
            catch (Exception)
            {
                // An invalid interval such as 0 or less throws; the interval and msgSpeed then
                // fall back to 100 and the read timeout to 100 ms.
                Serial_Port.ReadTimeout = monitorTimer.Interval = msgSpeed = 100;
            }
        }
		#endregion
	}
}
