/*
 * Text box that shows a four-hex-digit offset value as a signed decimal and converts it back, and
 * builds read and write message strings from one parameter, index and position. Typing resets the
 * background to white, so a color set by setColor lasts only until the next edit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Insight
{
    class HTextBox : TextBox, InputField
    {
        private string pos;
        private string indx;
        private string param;
        
        public HTextBox(string parameter, string index, string position)
        {
            indx = index;
            // The index is padded to two characters, e.g. "3" becomes "03", so read and write
            // messages keep a fixed layout.
            if(indx.Length < 2)
            {
                indx = "0" + indx;
            }
            pos = position;
            param = parameter;
            Width = 50;
            TextChanged += new EventHandler(txtBox_TextChanged);
        }

        private void txtBox_TextChanged(Object sender, EventArgs e)
        {
            BackColor = Color.White;
        }

        public void setColor(Color color)
        {
            BackColor = color;
        }

        public void setParameter(string Parameter)
        {
            param = Parameter;
        }

        public void setPosition(string Position)
        {
            pos = Position;
        }

        public void setData(string data)
        {
            if (data.Equals(""))
            {
                Text = data;
            }
            else
            {
                int num = Int32.Parse(data, System.Globalization.NumberStyles.HexNumber);
                // The offset is 0x0000FFFF/2+1 = 32768: "8005" parses to 32773 and shows as 5,
                // while "7FFB" parses to 32763 and shows as -5.
                num -= 0x0000FFFF / 2 + 1;
                Text = num.ToString();
            }
        }

        public string getData()
        {
            try
            {
                int num = Int32.Parse(Text);
                // This is the inverse of setData: 5 becomes 32773 and is formatted as "8005". Text
                // that isn't an integer yields an empty string.
                num += 0x0000FFFF / 2 + 1;

                return num.ToString("X");
            }
            catch (Exception)
            {
                return "";
            }
            
        }

        public string getText()
        {
            return Text;
        }

        public void setText(string text)
        {
            Text = text;
        }

        public string getReadMsg()
        {
            return (param.ToLower() + indx + pos);
        }

        public string getWriteMsg()
        {
            // Appends the encoded value to the same fields the read message uses, but keeps param
            // in its given case.
            return (param + indx + pos + getData());
        }
    }
}
