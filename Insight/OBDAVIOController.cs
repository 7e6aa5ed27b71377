/*
 * Represents one controller as a flat button captioned with its address and ID, whose tooltip
 * shows the address and version on hover. A right-click menu opens a combo box of candidate
 * addresses inside the button. setAvailableAddresses must run before that menu is used, or the box
 * has no choices. Pressing Enter and confirming builds an address-change frame: the current
 * address in hex, a fixed command text, the new address in hex and a checksum. The frame is raised
 * through OnSerialWriteRequest for a listener to send, and the button then stores the typed
 * address and hides itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Insight
{
    class OBDAVIOController: Button
    {
        String Version;
        String ID;
        String Address;
        /// <summary>
        /// Parsed form of Version; it stays 0 when Version is not a plain integer.
        /// </summary>
        int intVersion;
        
        ContextMenu contMenu = new ContextMenu();
        /// <summary>
        /// Address picker placed inside the button by the context menu; its items come from
        /// setAvailableAddresses.
        /// </summary>
        ComboBox c = new ComboBox();
        /// <summary>
        /// Supplies the checksum appended to outgoing frames.
        /// </summary>
        ValueFmtr format = new ValueFmtr();

        /// <summary>
        /// Raised with the finished frame text; with no subscriber, an address change is refused
        /// with a message.
        /// </summary>
        public event SerialWriteRequest OnSerialWriteRequest;

        public OBDAVIOController(String Addr, String id, String V)
        {
            Version = V.Trim();
            intVersion = 0;
            // A version such as "1.2" fails int.Parse, and intVersion is left at 0 instead of the
            // exception escaping.
            try
            { 
                intVersion = int.Parse(Version);
            }
            catch (Exception ex)
            {
                intVersion = 0;
            }
            ID = id.Trim();
            Address = Addr.Trim();

            MenuItem menuItem_2 = new MenuItem("Change Address");
            menuItem_2.Click += new EventHandler(changeAddress_Click);
            contMenu.MenuItems.Add(menuItem_2);

            this.ContextMenu = contMenu;

            // A Q at either end of the ID is moved to the front, e.g. "12Q" trims to "12" and
            // becomes "Q12".
            if (ID.Contains("Q"))
            {
                ID = ID.Trim(new char[] { 'Q' });
                ID = "Q" + ID;
            }

            // The caption uses the untrimmed Addr argument, while Address keeps the trimmed copy.
            this.Text = Addr + "-" + ID;
            this.FlatAppearance.BorderSize = 0;
            this.FlatStyle = FlatStyle.Flat;
            this.TextAlign = ContentAlignment.BottomCenter;
            this.Height = 60;
            this.BackColor = Color.Transparent;
            this.MouseEnter += new EventHandler(Mouse_Hover);

        }

        public void setAddress(String A)
        {
            Address = A;
        }

        public void setID(String id)
        {
            ID = id;
        }

        public void setVersion(String V)
        {
            Version = V;
        }

        public String getVersion()
        {
            return Version;
        }

        public String getID()
        {
            return ID;
        }

        /// <summary>
        /// Address is held as decimal text; this returns it as hex of at least two digits, e.g.
        /// "10" gives "0A" and "200" gives "C8". Text that does not parse as a short is logged and
        /// returned unchanged.
        /// </summary>
        public String getAddress()
        {
            try
            {
                int Addr = short.Parse(Address);
                string returnString = Addr.ToString("X"); 
                if (returnString.Length < 2)
                {
                    returnString = "0" + returnString;
                }
                return returnString;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
            return Address;
            
        }

        /// <summary>
        /// Incoming addresses are hex and are converted to decimal text to match Address, e.g. "1F"
        /// becomes "31". The current address is listed first, "X" and "F8" are skipped, and each
        /// call appends to the existing items.
        /// </summary>
        public void setAvailableAddresses(String[] addresses)
        {
            c.Items.Add(Address);
            foreach (String s in addresses)
            {
                if (!s.Equals("X") && !s.Equals("F8"))
                {
                    c.Items.Add((int.Parse(s, System.Globalization.NumberStyles.HexNumber)).ToString());
                }
            }
        }

        private void Mouse_Hover(Object sender, EventArgs e)
        {
            ToolTip toolTip = new ToolTip();
            // The text is rebuilt on every mouse entry, so it shows the latest Address and
            // Version.
            toolTip.SetToolTip((Control)this, "Address  " + Address + System.Environment.NewLine + 
                                              " Version  " + Version);
        }

        private void changeAddress_Click(Object sender, EventArgs e)
        {
            // The box is as wide as the button, pinned to its bottom edge and pre-filled with the
            // current decimal address.
            c.Width = this.Width;
            c.Text = Address;
            this.Controls.Add(c);
            c.Top = this.Height - c.Height;
            ToolTip toolTip = new ToolTip();
            toolTip.Show("Press Enter to set the address", c, 3000);
            // The handler is detached before it is attached, so repeated use of the menu still
            // runs the key handler once per key.
            c.KeyPress -= new KeyPressEventHandler(c_KeyPress);
            c.KeyPress += new KeyPressEventHandler(c_KeyPress);
        }

        private void c_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only Enter acts; other keys edit the combo text as usual.
            if (e.KeyChar == '\r')
            {
                if(MessageBox.Show("Are you sure you want to change the controller address?", "Change Controller Address", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    if (OnSerialWriteRequest != null)
                    {
                        short parsedAddress;
                        // The typed address must be decimal and fit a short; otherwise nothing is
                        // sent and the box stays open.
                        if (!short.TryParse(c.Text, out parsedAddress))
                        {
                            MessageBox.Show("Invalid address.");
                            return;
                        }
                        // Example: a typed "10" becomes "0A".
                        int newAddress = parsedAddress;
                        string newAddrStr  = newAddress.ToString("X");
                        if (newAddrStr.Length < 2)
                        {
                            newAddrStr = "0" + newAddrStr;
                        }
                        // The checksum covers the address, command text and new address, and the
                        // whole frame is wrapped in '>' and a carriage return. Moving from address
                        // 31 to 10 gives "1FA0001800A" plus its checksum.
                        String newStr = this.getAddress() + "A000180" + newAddrStr;
                        newStr = ">" + newStr + format.getCheckSum(newStr) + "\r";

                        OnSerialWriteRequest(this, newStr);
                        this.Controls.Remove(c);
                        Address = c.Text; //Set the address to the new address.  Should change if the poller tries again.
                        this.Visible = false; //Setting it to invisible will turn it off the next time the entire Insight page is drawn from run/stop mode.
                    }
                    else
                    {
                        MessageBox.Show("Serial port is closed, open it!");
                    }
                }
                else
                {
                    // Declining closes the picker without sending anything.
                    this.Controls.Remove(c);
                }
            }
        }

        public int getIntVersion()
        {
            return intVersion;
        }

        public override string ToString()
        {
            // Stored decimal Address followed directly by ID, with no separator.
            return Address.ToString() + ID.ToString();
        }
        
    }
}
