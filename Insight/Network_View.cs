/*
 * Discovers a wireless network over a serial port and draws it as a tree of hop levels. start
 * queues a child query for the root node "0000". Each PollTimer tick sends one queued message and
 * reads one reply, storing it in rspList at the same index as its node in ZigbeeNodeList. When
 * every message has been answered, processZigbeeNodes turns the replies into children and
 * requeries all known nodes for as long as new ones appear. After that, drawNodes assigns hop
 * levels, paintNodes places the nodes as controls, and a second round asks each node for its
 * OBDAVIO children; count, SerialMode and the parallel lists carry the state between these steps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.IO.Ports;

namespace Insight
{
    /// <summary>
    /// Form that discovers the wireless network by sending each known node's child query over the
    /// serial port, then draws the nodes by hop level and collects each node's OBDAVIO child addresses.
    /// </summary>
    class Network_View : Form
    {
        private System.Windows.Forms.Timer PollTimer;
        private ArrayList drawList = new ArrayList();
        private SerialPort SerialPort;
        /// <summary>
        /// Index of the next message in msgList to send, which is also the number of replies
        /// collected so far in the current round.
        /// </summary>
        private int count;
        /// <summary>
        /// Stage selector: 0 while discovering children, 1 while collecting OBDAVIO addresses.
        /// </summary>
        private int SerialMode;
        private ArrayList msgList;
        private ArrayList rspList;
        private ArrayList ZigbeeNodeList;
        /// <summary>
        /// Every node discovered so far, keyed by its GetHashCode value, so a child reported by
        /// several replies is stored once.
        /// </summary>
        private Hashtable nodeTable;
        private ZigbeeNode parent;
        /// <summary>
        /// Number of drawNodes visits; paintNodes runs once it reaches the size of ZigbeeNodeList.
        /// </summary>
        private int totalcount;
        private ValueFmtr format = new ValueFmtr();
        private TreeNode parentTreeNode;

        public Network_View(SerialPort Port)
        {
            PollTimer = new System.Windows.Forms.Timer();
            // Default 50 ms between ticks; setMessageSpeed can change it.
            PollTimer.Interval = 50;
            PollTimer.Tick += new EventHandler(PollTimer_Tick);
            SerialPort = Port;
            msgList = new ArrayList();
            rspList = new ArrayList();
            ZigbeeNodeList = new ArrayList();
            nodeTable = new Hashtable();
            parent = new ZigbeeNode("0000");
            Width = 600;
            Height = 500;
            Text = "Wireless Network View";
            BackColor = System.Drawing.Color.White;
            AutoScroll = true;
            this.SerialPort.WriteTimeout = 250;
        }
        public void start()
        {
            parentTreeNode = new TreeNode("0000");
            parent = new ZigbeeNode("0000");
            // Dispose(false) clears the lists, counters, mode and controls of any earlier run
            // without hiding the form, so start can run again on the same form.
            Dispose(false);
            ZigbeeNodeList.Add(parent);
            // The root must be in nodeTable as well as the list, or discovery would count it as a
            // new node when some reply lists it.
            nodeTable.Add(parent.GetHashCode(), parent);
            String Message = parent.getChildMessage();
            msgList.Add(Message);
            PollTimer.Enabled = true;
        }
        private void PollTimer_Tick(object sender, EventArgs e)
        {
            if (SerialPort.IsOpen)
            {
                // The timer stays off while the blocking exchange runs, so ticks cannot overlap;
                // it is turned back on at the end of the tick.
                PollTimer.Enabled = false;
                // Once every message has been answered, the mode picks the next stage: 0 processes
                // child replies for discovery, 1 stores OBDAVIO addresses.
                if (count >= msgList.Count)
                {
                    PollTimer.Enabled = false;
                    if (SerialMode == 0)
                    {
                        processZigbeeNodes();
                    }
                    if (SerialMode == 1)
                    {
                        processOBDAVIOAddresses();
                    }
                }
                // This is checked after stage processing because processZigbeeNodes may have
                // refilled msgList and reset count, so the first new query goes out in the same
                // tick.
                if (count < msgList.Count)
                {
                    SerialPort.Write((String)msgList[count]);
                    SerialPort.Write("\r");

                    string RXD = "";
                    char incomingData = ' ';

                    try
                    {
                        // Reads one character at a time until a carriage return, which is kept in
                        // RXD; any exception during the read leaves an empty reply.
                        while (!(incomingData.Equals('\r')))
                        {
                            incomingData = (char)SerialPort.ReadChar();
                            RXD += incomingData;
                        }
                    }
                    catch (Exception)
                    {
                        RXD = "";
                    }

                    if (format.isValid(RXD))
                    {
                        rspList.Add(RXD);
                    }
                    else
                    {
                        // The placeholder keeps rspList aligned one-to-one with msgList and
                        // ZigbeeNodeList, so a reply is always paired by index with the node it
                        // was sent to.
                        rspList.Add("A");
                    }
                    count++;
                }
                PollTimer.Enabled = true;
            }
        }
        private void processZigbeeNodes()
        {
            bool newNodeExists = false;
            //Finds the addresses of the tree children in the network
            count = 0;
            // Replies and nodes are paired by index, and the loop stops at the shorter of the two
            // lists.
            for (int n = 0; n < rspList.Count && n < ZigbeeNodeList.Count; n++)
            {
                ((ZigbeeNode)ZigbeeNodeList[n]).addChildren((String)rspList[n]);
            }
            //Gets the children address and adds them to a list
            foreach (ZigbeeNode node in ZigbeeNodeList)
            {
                ArrayList children = node.getChildren();
                if (children.Count != 0)
                {
                    foreach (ZigbeeNode childnode in children)
                    {
                        // A child whose hash code is already a key counts as known and does not
                        // trigger another round.
                        if (!nodeTable.ContainsKey(childnode.GetHashCode()))
                        {
                            nodeTable.Add(childnode.GetHashCode(), childnode);
                            newNodeExists = true;
                        }
                    }
                }
            }
            if (newNodeExists)
            {
                PollTimer.Enabled = false;
                rspList.Clear();
                msgList.Clear();
                ZigbeeNodeList.Clear();
                // Keys are copied before iterating. Every known node, old and new, is queried
                // again, and msgList is built in the same order as ZigbeeNodeList so indexes stay
                // matched.
                foreach (int key in (new ArrayList(nodeTable.Keys)))
                {
                    ZigbeeNode node = ((ZigbeeNode)nodeTable[key]);
                    ZigbeeNodeList.Add(node);
                    String Message = node.getChildMessage();
                    msgList.Add(Message);
                }
                PollTimer.Enabled = true;
            }
            else
            {
                rspList.Clear();
                // A round that found no new nodes ends discovery, and layout starts from the root
                // at hop 0.
                drawNodes(parent, 0);
            }
        }
        /// <summary>
        /// Depth-first walk from the root: each node's hop count is set to its depth, and it is
        /// added to drawList once, in visiting order.
        /// </summary>
        private void drawNodes(ZigbeeNode node, int levelNumber)
        {
            totalcount++;
            ArrayList children = node.getChildren();
            node.setNumHops(levelNumber);
            if (!drawList.Contains(node))
            {
                drawList.Add(node);
            }
            int child_levelnumber = levelNumber + 1;
            if (children.Count != 0)
            {
                foreach (ZigbeeNode node1 in children)
                {
                    drawNodes(node1, child_levelnumber);
                }
            }
            if (totalcount >= ZigbeeNodeList.Count)
            {
                paintNodes();
            }
        }
        private void paintNodes()
        {
            int levelnumber = 0;
            ArrayList levels = new ArrayList();
            ArrayList templist = new ArrayList();
            // Level 0 is seeded with the root. The root comes first in drawList at hop 0, so it
            // takes the else branch and goes into the initial detached templist, which keeps it
            // from being added twice.
            for (int n = 0; n < 1; n++)
            {
                ArrayList node = new ArrayList();
                node.Add(parent);
                levels.Add(node);
            }
            foreach (ZigbeeNode node in drawList)
            {
                if (levelnumber != node.getHops())
                {
                    // In depth-first order a node's hop is at most one more than the deepest level
                    // seen so far, so adding a single level list is enough.
                    if (levels.Count <= node.getHops())
                    {
                        ArrayList tempnode = new ArrayList();
                        levels.Add(tempnode);
                    }
                    templist = ((ArrayList)levels[node.getHops()]);
                    levelnumber = node.getHops();
                    templist.Add(node);
                }
                else
                {
                    templist.Add(node);
                }
            }
            int TREEWIDTH = 300;
            for (int n = 0; n < levels.Count; n++)
            {
                ArrayList templevel = (ArrayList)levels[n];
                if (templevel.Count > 0)
                {
                    // Each level's width is split evenly: with Width 600 and three nodes,
                    // TREEWIDTH is 592 / 3 = 197, so the nodes are centred at Left 98, 295 and
                    // 492.
                    TREEWIDTH = (Width - 8) / templevel.Count;
                }
                for (int m = 0; m < templevel.Count; m++)
                {
                    ZigbeeNode innernode = (ZigbeeNode)templevel[m];
                    if (n > 0)
                    {
                        // Rows are 100 pixels apart, so a hop 2 node sits at Top 210.
                        innernode.Top = innernode.getHops() * 100 + 10;
                        innernode.Left = m * TREEWIDTH + TREEWIDTH / 2;
                    }
                    else
                    {
                        innernode.Top = innernode.getHops() * 100 + 10;
                        innernode.Left = m * TREEWIDTH + TREEWIDTH / 2;
                    }
                    Controls.Add(innernode);
                }
            }
            // Refresh triggers OnPaint, which draws the parent links between the controls just
            // placed.
            Refresh();
            // Switches to the second stage: the same nodes, in the same order, are now asked for
            // their OBDAVIO child lists.
            SerialMode = 1;
            // The OBDAVIO queries follow ZigbeeNodeList order, so processOBDAVIOAddresses can pair
            // each reply with its node by index.
            msgList.Clear();
            count = 0;
            foreach (ZigbeeNode node in ZigbeeNodeList)
            {
                msgList.Add(node.getOBDAVIOChildMessage());
            }
            PollTimer.Enabled = true;
        }
        private void processOBDAVIOAddresses()
        {
            for (int n = 0; n < ZigbeeNodeList.Count && n < rspList.Count; n++)
            {
                ((ZigbeeNode)ZigbeeNodeList[n]).setOBDAVIOChildren((String)rspList[n]);
            }
        }
        public TreeNode getTreeNodeParent()
        {
            // Recursively copies the child tree into TreeNode children under parentTreeNode,
            // labelling each with the node's ToString.
            converToTreeNode(parentTreeNode, parent);
            return parentTreeNode;
        }
        private void converToTreeNode(TreeNode treeParent, ZigbeeNode ZigbeeParent)
        {
            ArrayList ZigbeeChildren = ZigbeeParent.getChildren();
            if (ZigbeeChildren.Count > 0)
            {
                foreach (ZigbeeNode node in ZigbeeChildren)
                {
                    TreeNode child = new TreeNode(node.ToString());
                    treeParent.Nodes.Add(child);
                    converToTreeNode(child, node);
                }
            }
        }
        // delay between messages in ms
        public void setMessageSpeed(int msgSpeed)
        {
            PollTimer.Interval = msgSpeed;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Pen blackPen = new Pen(Color.Black);
            try
            {
                foreach (ZigbeeNode node in drawList)
                {
                    if (node.hasParent())
                    {
                        ZigbeeNode ParentNode = node.getParent();
                        // The line runs from the parent's top edge to the child's top edge, 8
                        // pixels in from each left edge.
                        e.Graphics.DrawLine(blackPen, ParentNode.Left + 8, ParentNode.Top, node.Left + 8, node.Top);
                    }
                }
            }
            finally
            {
                blackPen.Dispose();
            }
        }
        public int getNodeCount()
        {
            // Counts distinct discovered nodes, root included.
            return nodeTable.Count;
        }
        protected override void Dispose(bool disposing)
        {
            PollTimer.Enabled = false;
            drawList.Clear();
            ZigbeeNodeList.Clear();
            nodeTable.Clear();
            rspList.Clear();
            msgList.Clear();
            count = 0;
            totalcount = 0;
            SerialMode = 0;
            Controls.Clear();
            Refresh();
            // Only a call with disposing true hides the form; start uses false to reset it in
            // place.
            if (disposing)
            {
                this.Visible = false;
            }

        }
    }
}
