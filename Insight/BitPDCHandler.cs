/*
 * Groups several bit-range fields that share one register, named by a quoted parameter and a
 * position. Going out, getData and getWriteMsg clamp each field's value to its width, shift it to
 * its low bit and add it onto a base of 0x8000. Coming in, both setData overloads split one number
 * back into every field. Fields are registered with addBitPDC before use, and hide relations and
 * event handles are passed on to them.
 */
using System.Collections;
using System;
using System.Windows.Forms;

namespace Insight 
{
	class BitPDCHandler : PDC
	{
        string param;
        string pos;
        ArrayList bitPDCs;
        string Name;
        ValueFmtr format;
        ArrayList hidePoints;
        bool hasHidePDC;
        PDCEvent controlEvent;

        public BitPDCHandler(String name)
        {
            this.format = new ValueFmtr();
            this.bitPDCs = new ArrayList();
            this.controlEvent = null;
            // Expects name to open with one character before the parameter, which ends at the last
            // double quote; the rest is the position. Name joins both as param:pos and drives
            // ToString and the hash.
            param = name.Substring(1, name.LastIndexOf("\"") - 1);
            pos = name.Substring(name.LastIndexOf("\"") + 1);
            Name = param.Trim() + ":" + pos.Trim();
        }

        public PDCType Type { get { return PDCType.PDCHandler; } }

        public void addBitPDC(BitPDC bpdc)
        {
            bitPDCs.Add(bpdc);
        }

        public string getData()
        {
            int head = int.Parse("8000", System.Globalization.NumberStyles.HexNumber);
            int data;
            foreach(BitPDC bit in bitPDCs)
            {
                try
                {
                    int HB = bit.getDataHB();
                    int LB = bit.getDataLB();
                    data = int.Parse(bit.getData());
                    // Example: LB 0 and HB 3 give max 15, so a value of 20 is clamped to 15 and
                    // the result is 32768 + 15 = 32783.
                    int max = (1 << (HB - LB + 1)) - 1;
                    if (data < 0)
                        data = 0;
                    if (data > max)
                        data = max;
                    // Fields are combined by addition, so their ranges must not overlap if each
                    // value is to stay in its own bits.
                    head += data << LB;
                }
                catch (Exception)
                {
                    // A field whose data fails to parse is shown and left out of the sum.
                    MessageBox.Show(bit.getData());
                }
            }
            return head.ToString();
        }


        public string getReadMsg()
        {
            return param.ToLower() + format.getValue(pos);
        }

        public string getWriteMsg()
        {
            int head = int.Parse("8000", System.Globalization.NumberStyles.HexNumber);
            int data;
            foreach (BitPDC bit in bitPDCs)
            {
                int HB = bit.getDataHB();
                int LB = bit.getDataLB();
                data = int.Parse(bit.getData());
                int max = (1 <<(HB - LB + 1)) - 1;
                if (data < 0)
                    data = 0;
                if (data > max)
                    data = max;
                head += data << LB;

            }

            // Uses the same packing as getData but has no catch, so a non-numeric field throws;
            // the sum is sent as uppercase hex, for example 800F.
            return param + format.getValue(pos) + head.ToString("X");
        }

        public ArrayList getHideRelations()
        {
            // Rebuilt on each call from the children that report a hide relation; each child must
            // also be a PDC for the cast to succeed.
            hidePoints = new ArrayList();
            foreach(PDC pdc in bitPDCs)
            {
                if(pdc.hasHideRelation())
                {
                    hidePoints.AddRange(pdc.getHideRelations());
                }
            }
            return hidePoints;
        }

        public bool hasHideRelation()
        {
            foreach(Object item in bitPDCs)
            {
                PDC pdc = (PDC)item;
                if (pdc.hasHideRelation())
                    return true;
            }
            return false;
        }

        public void refresh()
        {
           ;
        }

        public bool hasData()
        {
            return true;
        }

        public void setData(int intData)
        {
            foreach (BitPDC bit in bitPDCs)
            {
                int HB = bit.getDataHB();
                int LB = bit.getDataLB();
                // Each field reduces its own copy of intData, so the order of addBitPDC calls
                // does not matter.
                int fieldData = intData % (1 << (HB + 1));
                // Example: LB 4, HB 7 and intData 2213 (0x8A5) give 2213 % 256 = 165, then 165 >>
                // 4 = 10.
                bit.setData(fieldData >> LB);
            }
        }

        public void setData(string data)
        {
            ValueFmtr formatter = new ValueFmtr();
            // Here the input is hex, and the bit extraction is left to ValueFmtr.getBits.
            int intData = int.Parse(data, System.Globalization.NumberStyles.HexNumber);

            foreach (BitPDC bit in bitPDCs)
            {
                int HB = bit.getDataHB();
                int LB = bit.getDataLB();
                bit.setData(formatter.getBits(intData, LB, HB));
            }
        }

        public void addInfo(string info)
        {
            if (info.Contains("new HidePDC"))
            {
                hasHidePDC = true;
                MessageBox.Show("In BitPDCHandler add Info");
            }
        }

        public bool isVisible()
        {
            return true;
        }

        public void setVisible(Boolean visible)
        {
            ;
        }

        public void setEventHandle(PDCEvent ParentEvent)
        {
            foreach (Object pdc in bitPDCs)
            {
                ((PDC)pdc).setEventHandle(ParentEvent);
            }
        }

        public bool hasRange()
        {
            return false;
        }

        public bool redraw()
        {
            return false;
        }

        public override string ToString()
        {
            return Name;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
