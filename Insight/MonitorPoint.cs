using System;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;

namespace Insight
{
	/// <summary>
	/// Button that displays and graphs the value of a monitored point.
	/// </summary>
	internal class MonitorPoint : System.Windows.Forms.Button
	{
		private	ZedGraphControl zg1;
		private GraphPane myPane;
		private PointPairList list;
    	public string param, pos;
		public string textString,dataString,unitString;	//text and data to display.
		private bool  shouldGraph;
		/// <summary>
		/// Created now and replaced after each close, so the graph window can be opened again.
		/// </summary>
		private Form myForm = new Form();	//form that displays graph
		private Timer graphTimer;
		public double yData;			//Data for graph
		private double time;			//Time for graph
		public double min, max;		//Raw Data min and max
		public double sMin,sMax;		//Scaled data min and max
		public ValueFmtr format;		//Value format to use
		public bool isDiff;			//Differential mode, scaling
		public int rawInt;			//Differential mode, scaling
		private MenuItem removeMenuItem;

		public MonitorPoint() : this("", "") 
		{ 
		}
		public MonitorPoint(string text, string unit) : this(text, unit, "", "") 
		{ 
		}
		public MonitorPoint(String text, String unit, String parameter,String position)
		{
			textString = text;
			unitString = unit;
			param = parameter;
			pos = position;
			// Default poll message: the uppercased parameter followed by the position.
			readMsg = param.ToUpper()+pos;
			
			init();
		}
		/// <summary>
		/// The order of checks matters because Contains matches substrings. obdavioAnalogPoint must
		/// come after the longer obdavioAnalog… names.
		/// </summary>
		public MonitorPoint getPointFromString(string line)
		{
			if(line.Contains("obdavioAnalogTempPoint"))
				return new obdavioAnalogTempPoint(line);
			else if(line.Contains("obdavioVariableRangePoint"))
				return new obdavioVariableRangePoint(line);
			else if(line.Contains("obdavioAltVarRangePoint"))
				return new obdavioAltVarRangePoint(line);
			else if(line.Contains("obdavioAnalogDualTempPoint"))
				return new obdavioAnalogDualTempPoint(line);
			else if(line.Contains("obdavioAnalogAO1025Point"))
			{
				obdavioAnalogDualTempPoint dualTemp = new obdavioAnalogDualTempPoint(line);
				// The AO1025 line is parsed as dual-temp, then its raw max is set to 1023 and its
				// unit to mA.
				dualTemp.max = 1023;
				dualTemp.unitString = "mA";
				return dualTemp;
			}
			else if(line.Contains("obdavioAnalogPoint"))
				return new obdavioAnalogPoint(line);
			else if(line.Contains("obdavioDigitalPoint"))
				return new obdavioDigitalPoint(line);
			else if(line.Contains("obdavioVariableRangePoint"))
				return new obdavioVariableRangePoint(line);
			else if(line.Contains("obdavioSuperstatSetPoint"))
				return new obdavioSuperstatSetPoint(line);
			else if(line.Contains("obdavioBitmaskPoint"))
				return new obdavioBitmaskPoint(line);
			else if(line.Contains("obdavioBitwisePoint"))
				return new obdavioBitwisePoint(line);
			else if(line.Contains("obdavioFloatPoint"))
				return new obdavioFloatPoint(line);
			else if(line.Contains("obdavioCFMPoint"))
				return new obdavioCFMPoint(line);	//CFMPoint
			else if(line.Contains("obdavioChoicePoint"))
				return new obdavioChoicePoint(line);
			else
				return new MonitorPoint();

		}
		public void init()
		{
			dataString = " ";	//data to display on point
			format = new ValueFmtr();	//value formatter for comm
			this.yData = 0;			//data todisplay on point

			// Shows only the name and unit until the first value arrives.
			this.Text = textString+"       "+unitString;

			this.AutoSize = true;	//resizes point to fit text
			this.BackColor = SystemColors.ControlLight;	//background color
			//context menu items for mousing control
			
			MenuItem graphPointItem = new MenuItem("Graph Point");
			graphPointItem.Click+=new EventHandler(graphPoint_Click);
			MenuItem colorPointMenu = new MenuItem("Highlight Point");
			colorPointMenu.Click+=new EventHandler(colorPointMenu_Click);
			this.removeMenuItem = new MenuItem("Remove Point");
			this.ContextMenu = new ContextMenu();
			this.ContextMenu.MenuItems.Add(graphPointItem);
			this.ContextMenu.MenuItems.Add(colorPointMenu);
			this.ContextMenu.MenuItems.Add(removeMenuItem);

			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;

			// Adds one graph sample per second while graphing is on.
			graphTimer = new Timer();	
			graphTimer.Interval = 1000;
			graphTimer.Tick+=new EventHandler(graphTimer_Tick);
		}

		public void setRemoveMenu(MenuItem removeItem)
		{
			this.removeMenuItem = removeItem;
		}
		public MenuItem getRemoveMenu()
		{
			return removeMenuItem;
		}

        /* Get, Set Methods */
        public void setMin(double rawMin) 
		{ 
			min = rawMin; 
		}
		public void setMin(string rawMin)
		{
			if(!double.TryParse(rawMin, out min))
			{
				System.Windows.Forms.MessageBox.Show("Error Setting Raw Min in " + this.Text);
				min = 0;
			}
		}
		public void setMax(double rawMax) 
		{ 
			max = rawMax; 

		}
		public void setMax(string rawMax) 
		{
			if(!double.TryParse(rawMax,out max))
			{
				System.Windows.Forms.MessageBox.Show("Error Setting Raw Max in " + this.Text);
				max = 0;
			}
		}
		public void setScaleMin(double scaleMin) 
		{ 
			this.sMin = scaleMin; 
		}
		public void setScaleMin(string scaleMin) 
		{ 
			if(!double.TryParse(scaleMin,out sMin))
			{
				sMin = 0;
			}
		}
		public void setScaleMax(double scaleMax) 
		{ 
			this.sMax = scaleMax; 
		}
		public void setScaleMax(string scaleMax) 
		{ 
			if(!double.TryParse(scaleMax,out sMax))
			{
				System.Windows.Forms.MessageBox.Show("Error Setting Max Scale " + scaleMax);
				sMax = 255;
			}
		}
		public void setDecimalPlace(int decPlace)
		{
			// Shifts the scaled range by 10^decPlace, so 2 turns 0..10000 into 0..100. Each call
			// divides again.
			sMin = sMin/(Math.Pow(10.0,(double)decPlace));
			sMax = sMax/(Math.Pow(10.0,(double)decPlace));
		}
		public void setDecimalPlace(string decPlace)
		{
			try
			{
				double d = (int.Parse(decPlace.Trim()));
				sMin = sMin/(Math.Pow(10.0,d));
				sMax = sMax/(Math.Pow(10.0,d));
			}
			catch(Exception)
			{
				System.Windows.Forms.MessageBox.Show("Error Setting Scale");
			}
		}

        //Attempts to set the raw hex data in the point
        public virtual void setRawData(string rawData, bool round)
		{
			if(!(rawData.Trim().Equals("")))
			{
				try{

					// Raw data is hex text; bit 0x8000 set gives the low 15 bits, so 8005 becomes
					// 5, and clear gives the negated value, so 0005 becomes -5.
					rawInt = int.Parse(rawData.Trim(),System.Globalization.NumberStyles.HexNumber);
					if((rawInt & 0x8000) == 0x8000)
					{
						//getting rid of the negative sign
						rawInt -= 0x8000;
					}
					else
					{
						//actually taking away the sign... not sure why but is works.
						rawInt = -rawInt;
					}
					// Scales the raw value from min..max onto sMin..sMax through ValueFmtr.
					setData(format.scale(rawInt.ToString(),sMin,sMax,min,max,false,round,isDiff));
				}catch (Exception)
				{
					System.Windows.Forms.MessageBox.Show("Error formating rawData: "+rawData);
				}
			}
		}
        public virtual void setRawData(string rawData)
		{
			setRawData(rawData, true);
		}
		
		//Attempts to set the scaled dataString in the point
        public void setData(string scaledData)
		{
			dataString = scaledData;
			this.Text = textString + ": "+scaledData+"  "+unitString;
			this.AutoSize = true;

			try
			{
				// A reply that is not a number stops graphing and plots 0.
				yData = double.Parse(scaledData);
			}
			catch(Exception)
			{
				System.Windows.Forms.MessageBox.Show("Error Starting Graph");
				shouldGraph = false;
				yData = 0;
			}
		}
		

		//Sets time out in the point
		public void setTimeOut()
		{
			this.Text = textString + ": Timeout";
		}

		//Graphs all of the points
		private void graphTimer_Tick(object Sender,EventArgs e)
		{
			if(shouldGraph)
			{
				// Time counts ticks; at the 1000 ms interval that equals seconds.
				time++;
				try
				{
					list.Add(time,yData);
					zg1.AxisChange();
					zg1.Refresh();
					myForm.Refresh();
					myForm.Validate();
				}catch(Exception)
				{
					System.Windows.Forms.MessageBox.Show("Error Starting Graph");
					shouldGraph = false;
					myForm.Close();
				}
			}

		}

		//Resets this point's graph
		public void resetGraph()
		{
			if(zg1 != null)
			{
				// Stops the timer while the list is cleared so no sample lands in between.
				this.graphTimer.Enabled = false;	//Stops graph timer
				this.list.Clear();		//Clears PointPairList
				this.time = 0;		//resets time counter
				zg1.AxisChange();		//Refresh zed graph
				zg1.Refresh();
				myForm.Refresh();			//Refreshes the form
				myForm.Validate();
				graphTimer.Enabled = true;	//Restarts graph timer
			}
		}

		public bool isGraphing() { return shouldGraph; }

		public void graphPoint(bool yn)
		{
			shouldGraph = yn;	//this is for graphing
			if(shouldGraph)
			{
				graphTimer.Enabled = true;
			}
			else
			{
				graphTimer.Enabled = false;
			}

			// Builds a new chart and list each time, so a reopened graph starts empty.
			this.zg1 = new ZedGraphControl();
			// 
			// zedGraph1
			// 
			this.zg1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.zg1.EditButtons = System.Windows.Forms.MouseButtons.Left;
			this.zg1.Location = new System.Drawing.Point(0, 0);
			this.zg1.Name = "zg1";
			this.zg1.PanModifierKeys = System.Windows.Forms.Keys.Shift;
			this.zg1.ScrollGrace = 0;
			this.zg1.ScrollMaxX = 0;
			this.zg1.ScrollMaxY = 0;
			this.zg1.ScrollMaxY2 = 0;
			this.zg1.ScrollMinX = 0;
			this.zg1.ScrollMinY = 0;
			this.zg1.ScrollMinY2 = 0;
			this.zg1.Size = new System.Drawing.Size(550, 337);
			this.zg1.TabIndex = 0;
			this.list = new PointPairList();

			this.myPane = this.zg1.GraphPane;
			this.myPane.Title.Text = textString;
			//string Graphing
			this.myPane.XAxis.Title.Text = "Time(s)";
            this.myPane.YAxis.Title.Text = unitString;
			zg1.Size = new System.Drawing.Size(this.ClientRectangle.Width - 20,
						this.ClientRectangle.Height - 20);

			myPane.AddCurve(textString,list,Color.Blue,SymbolType.Circle);
			zg1.AxisChange();
			myPane.AxisChange();
			myForm.Refresh();
		}

		private void colorPointMenu_Click(Object sender, EventArgs e)
		{
			MenuItem menuItem = (MenuItem) sender;

			if(!menuItem.Checked)
			{
				menuItem.Checked=true;
				BackColor = System.Drawing.Color.Orange;
			}
			else
			{
				menuItem.Checked=false;
				BackColor = System.Drawing.SystemColors.ControlLight;
			}
		}

		private void graphPoint_Click(Object sender,EventArgs e)
		{		
			if(myForm.Visible)
			{
				myForm.Activate();
				return;
			}
			graphPoint(true);
			SetSize();
			zg1.Validate();
			zg1.Refresh();
			myForm.Controls.Add(this.zg1);
			myForm.Visible = true;
			// Subscribes on every open, while a closed form is replaced by a new one, so each
			// handler stays on its own form.
			myForm.FormClosing+=new FormClosingEventHandler(Form_Closing);
			
		}
        // Close the form
		private void Form_Closing(Object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Graphing stops and the next Graph Point gets a fresh window with time starting at 0.
			shouldGraph = false;
			myForm = new Form();
			time = 0;
		}
		
		private void SetSize() 
		{
			this.zg1.Location = new System.Drawing.Point(10, 10);
			// Leave a small margin around the outside of the control
			this.zg1.Size = new System.Drawing.Size(this.ClientRectangle.Width - 20,
				this.ClientRectangle.Height - 20);
		}

		#region "Calc Monitor Stuff"
        /// <summary>
        /// CALCULATION MONITORING CODE
        /// </summary>
        public System.Collections.ArrayList calcList = new System.Collections.ArrayList();//calcMessage
		public virtual bool hasCalcData() 
		{   
			return (calcList.Count > 0);
		}
		public System.Collections.ArrayList getCalcData() 
		{ 
			return (calcList); 
		}
		public string readMsg = "";
		public void setReadMsg(string readMessage)
		{
			readMsg = readMessage;
		}
		public void addCalcMessage(string calcMessage)
		{
			calcList.Add(calcMessage);
		}
		public virtual void setCalcData(String calcData) {
		
		}
		//has a next computed message for the updating of the messages
		//this is only here for maintaining that the program moves on to the next task
		public virtual bool hasNextCalcMsg()
		{
			// The base class has no calculation messages, so the tick only reads it.
			return false;
		}
		public virtual string getNextCalcMsg()
		{
			return "";
		}
		#endregion
		#region "Applicaiton Specific Methods"
		/// <summary>
		/// Same raw decode as setRawData, but returns a number and gives 0 on empty or bad input.
		/// </summary>
		public double ScaleData(string rawData, double minimum, double maximum, double scaledMin, double scaledMax, bool differential)
		{
			double result = 0;
			if(!(rawData.Trim().Equals("")))
			{
				try{
					rawInt = int.Parse(rawData.Trim(),System.Globalization.NumberStyles.HexNumber);
					if((rawInt & 0x8000) == 0x8000)
					{
						//getting rid of the negative sign
						rawInt -= 0x8000;
					}
					else
					{
						//actually taking away the sign... not sure why but is works.
						rawInt = -rawInt;
					}
					result = double.Parse(format.scale(rawInt.ToString(),scaledMin,scaledMax,minimum,maximum,false,true,differential));
				}catch (Exception)
				{
					System.Windows.Forms.MessageBox.Show("Error Scaling Raw Data: "+rawData);
				}
			}
			return result;
		}
        #endregion
        public string getReadMsg()
        {
            return readMsg;
        }

        public override string ToString()
        {
            return textString;
        }
    }
}
