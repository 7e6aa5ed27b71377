/*
 * Shows one Zigbee network node as a small control, with an address label stacked above a sphere
 * image, and grows a tree of such nodes from reply strings. getChildMessage and
 * getOBDAVIOChildMessage build checksummed request strings. addChildren turns a reply into one
 * child node for each four-character address it does not already hold. setOBDAVIOChildren appends
 * decimal controller addresses to the hover tip. clearChildList empties both the children and the
 * tip so they can be rebuilt, hovering either inner control shows the tip, and the node's hash
 * code is its address read as hex.
 */
using Insight.Properties;
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Insight
{
    class ZigbeeNode : SplitContainer
    {
        String zAddress;
        String ieAddress;
        String panID;
        String fwVersion;
        String zChannel;
        String devType;
        String zLQI;
        /// <summary>
        /// Holds only ZigbeeNode objects, because childListContains casts every entry, and
        /// duplicates are judged by address text.
        /// </summary>
        ArrayList childList;
        ValueFmtr format;
        int hopNumber;
        ZigbeeNode parent;
        bool hasAParent;
        private String toolTip;
        /// <summary>
        /// Set once GetHashCode has failed to parse the address, so its error box appears at most
        /// once per node.
        /// </summary>
        private Boolean sentError;
        PictureBox nodePic;
        Label addrLabel;

        /// <summary>
        /// Builds a parentless node: hasAParent stays false, the image is BlueSphere2 whatever the
        /// address is, and the picture keeps its default size mode.
        /// </summary>
        public ZigbeeNode (String Address)
        {

            this.zAddress = Address;
            this.format = new ValueFmtr();
            this.childList = new ArrayList();
            this.hopNumber = 0;
            this.toolTip = "Zigbee Node: " + Address;
            hasAParent = false;
            nodePic = new PictureBox();
            addrLabel = new Label();

            this.IsSplitterFixed = true;
            this.Orientation = System.Windows.Forms.Orientation.Horizontal;
            nodePic.Image = Resources.BlueSphere2;
            addrLabel.Text = zAddress;
            
            addrLabel.Dock = DockStyle.Fill;         
            nodePic.Dock = DockStyle.Fill;

            this.Panel1.Controls.Add(addrLabel);
            this.Panel2.Controls.Add(nodePic);
            this.SplitterWidth = 1;
            // Both panels need at least 15 pixels, which together with the 1-pixel fixed splitter
            // fits inside the 36-pixel height.
            this.Panel1MinSize = 15;
            this.Panel2MinSize = 15;
            this.Size = new Size ( 35, 36 );

            nodePic.MouseHover += new EventHandler(Mouse_Hover);
            addrLabel.MouseHover += new EventHandler(Mouse_Hover);
        }
         
        /// <summary>
        /// Builds a node linked to Parent; address "0000" gets BlueSphere2, any other address gets
        /// BlueSphere3, and the picture auto-sizes to its image.
        /// </summary>
        public ZigbeeNode(String Address, ZigbeeNode Parent)
         {
             this.zAddress = Address;
             this.format = new ValueFmtr();
             this.childList = new ArrayList();
             this.hopNumber = 0;
             this.parent = Parent;
             this.hasAParent = true;
             nodePic = new PictureBox();
             addrLabel = new Label();

             this.IsSplitterFixed = true;
             this.Orientation = System.Windows.Forms.Orientation.Horizontal;
            addrLabel.Text = zAddress;

            addrLabel.Dock = DockStyle.Fill;
            nodePic.Dock = DockStyle.Fill;

            this.Panel1.Controls.Add(addrLabel);
            this.Panel2.Controls.Add(nodePic);
            this.SplitterWidth = 1;
            this.Panel1MinSize = 15;
            this.Panel2MinSize = 15;

            this.Size = new Size ( 35, 36 );
            nodePic.SizeMode = PictureBoxSizeMode.AutoSize;

            if (Address.Equals("0000"))
            {
                nodePic.Image = Resources.BlueSphere2; //zigbee root node
            }
            else
            {
                nodePic.Image = Resources.BlueSphere3;
            }
            nodePic.MouseHover += new EventHandler(Mouse_Hover);
            addrLabel.MouseHover += new EventHandler(Mouse_Hover);
            this.toolTip = "Zigbee Node: " + Address;
         }

        public void addChildren(String children)
        {

            // Replies of five characters or fewer, or replies failing format.isValid, leave the
            // list unchanged.
            if (children.Length >= 1 && format.isValid(children) && children.Length > 5)
            {
                // Drops the first three characters and the last one; for example, a 17-character
                // reply leaves the 13 characters from index 3 to index 15.
                children = children.Substring(3, (children.Length - 4));
                // When the list starts empty, every slice is added without a duplicate check, so
                // an address repeated within one reply gives two nodes.
                if (childList.Count == 0)
                {
                    // Steps four characters at a time while i < length - 4, so the final four
                    // characters never become a child; for example, the inner string
                    // "000011112222" yields only "0000" and "1111".
                    for (int i = 0; i < children.Length - 4; i += 4)
                    {
                        ZigbeeNode ZBChild = new ZigbeeNode(children.Substring(i, 4), this);
                        childList.Add(ZBChild);
                    }
                }
                else
                {
                    for (int i = 0; i < children.Length - 4; i += 4)
                    {
                        // Adds only addresses not already held, so later replies merge into the
                        // existing list.
                        if (!childListContains(children.Substring(i, 4)))
                        {
                            ZigbeeNode ZBChild = new ZigbeeNode(children.Substring(i, 4), this);
                            childList.Add(ZBChild);
                        }
                    }
                }
            }
        }

        private Boolean childListContains(String ZBChild)
        {
            foreach (Object O in childList)
            {
                // Compares against ToString, which returns the address, so matching is exact and
                // case-sensitive.
                if (((ZigbeeNode)O).ToString().Equals(ZBChild))
                {
                    return true;
                }
            }
            return false;
        }

        public void setNumHops(int numberOfHops)
        {
            hopNumber = numberOfHops;
        }

        /// <summary>
        /// Appends one "OBDAVIO Address n" line per two hex characters, shown in decimal, so "1A" gives
        /// 26. Any parse failure replaces the whole tip with an error text.
        /// </summary>
        public void setOBDAVIOChildren(String OBDAVIOChildren)
        {
            try
            {
                String OBDAVIOOut = "";
                // A null argument throws inside the try block and ends with the error text.
                if (OBDAVIOChildren.Length >= 1 && format.isValid(OBDAVIOChildren) && OBDAVIOChildren.Length > 5)
                {
                    String children = OBDAVIOChildren.Substring(3, (OBDAVIOChildren.Length - 4));
                    // Runs while i < length - 2, so the last two characters of the inner string
                    // are never parsed.
                    for (int i = 0; i < children.Length - 2; i += 2)
                    {
                        OBDAVIOOut += ("\rOBDAVIO Address " + Int32.Parse(children.Substring(i, 2), System.Globalization.NumberStyles.HexNumber));
                    }
                }
                // An empty OBDAVIOOut is always contained, so nothing is appended when no controllers
                // are reported.
                if (!toolTip.Contains(OBDAVIOOut))
                {
                    toolTip += OBDAVIOOut;
                }
                // Any reported controller switches the picture to BlueSphere2, the image the
                // "0000" node uses.
                if (!OBDAVIOOut.Equals(""))
                {
                    nodePic.Image = Resources.BlueSphere2;
                }
            }
            catch (Exception)
            {
                toolTip = "Error drawing display";
            }
        }

        public int getHops()
        {
            return hopNumber;
        }

        public ArrayList getChildren()
        {
            return this.childList;
        }

        public ZigbeeNode getParent()
        {
            return this.parent;
        }

        /// <summary>
        /// Also empties the tip text, so setOBDAVIOChildren rebuilds it from the next reply.
        /// </summary>
        public void clearChildList()
        {
            this.childList.Clear();
            this.toolTip = "";
        }

        public Boolean hasParent()
        {
            return hasAParent;
        }

        /// <summary>
        /// Builds "%" + address + "z00" + the checksum of the part after "%"; for address "1A2B",
        /// the checksum covers "1A2Bz00".
        /// </summary>
        public String getChildMessage()
        {
            String command = (this.zAddress + "z00");
            return ("%" + command + format.getCheckSum(command));
        }

        public String getOBDAVIOChildMessage()
        {
            // Same layout as getChildMessage, but with the code "z04".
            String command = (this.zAddress + "z04");
            return ("%" + command + format.getCheckSum(command));
        }

        private void Mouse_Hover(Object sender, EventArgs e)
        {
            // A new ToolTip is created on every hover and shown for 5000 ms.
            ToolTip t = new ToolTip();

            int xtemp = Cursor.Position.X;
            int widthTemp = Screen.PrimaryScreen.WorkingArea.Width;
            int ytemp = Cursor.Position.Y;
            int heighttemp = Screen.PrimaryScreen.WorkingArea.Height;

            // Integer division yields 0 while the cursor is inside the primary working area (for
            // example, 800 / 1920 = 0), so the tip normally appears at the control's top-left.
            int width = (xtemp / widthTemp) * this.Width;
            int height = (ytemp / heighttemp) * this.Height;

            t.Show(toolTip, this, width, height, 5000);
        }

        /// <summary>
        /// Returns the raw address, which childListContains relies on for duplicate detection.
        /// </summary>
        public override String ToString()
        {
            return this.zAddress;
        }

        public override int GetHashCode()
        {
            try
            {
                // Reads the address as hex, so "00A1" gives 161 and nodes with the same address
                // share a hash.
                return Int32.Parse(zAddress, System.Globalization.NumberStyles.HexNumber);
            }
            catch (Exception)
            {
                // For an unparsable address, the box shows once, the children are dropped and 0 is
                // returned, so all such nodes hash alike.
                if (!sentError)
                {
                    MessageBox.Show("Error drawing network, check the Serial Port");
                }
                sentError = true;
                this.childList.Clear();
                return 0;
            }
        }

    }
}
