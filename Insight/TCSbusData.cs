/*
 * Decodes the data string of a legacy reply into values keyed by position. Only the basic 'a'
 * command with a blank extended character is handled; other combinations give an empty dictionary.
 * Fields are read in ascending position order, whatever order the positions were requested in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Insight
{
    class TCSbusData
    {
        const uint INT16_SIGN_BIT_MASK = 0x8000;

        char command;
        char extendedCommand;
        int[] positions;
        string data;

        public TCSbusData(char command, char extendedCommand, int[] positions, string data)
        {
            this.command = command;
            this.extendedCommand = extendedCommand;
            this.data = data;
            this.positions = positions;
        }

        public Dictionary<int, object> ParsedData()
        {
            Dictionary<int, object> dataTable = new Dictionary<int, object>();
            List<int> sortedPositions = new List<int>();
            sortedPositions.AddRange(positions);
            sortedPositions.Sort();
            int i = 0;
            
            // OBDAVIO basic (Extended Character = ' ')
            if (command == 'a' && extendedCommand == ' ')
            {
                foreach (int position in sortedPositions)
                {
                    // Position 0 takes five characters and position 1 takes four, both kept as
                    // text. Every other position is four hex digits decoded as a signed value.
                    // E.g. positions {3, 0} read characters 0-4 for position 0, then 5-8 for
                    // position 3.
                    if (position == 0) // node type
                    {
                        dataTable.Add(position, data.Substring(i, 5));
                        i += 5;
                    }
                    else if (position == 1) // revision and model
                    {
                        dataTable.Add(position, data.Substring(i, 4));
                        i += 4;
                    }
                    else
                    {
                        dataTable.Add(position, DecodeSInt16(data.Substring(i, 4)));
                        i += 4;
                    }
                }
            }
            return dataTable;
        }

        private int DecodeSInt16(string encoded)
        {
            int decoded;
            uint encodedUInt = uint.Parse(encoded, NumberStyles.HexNumber);

            // Bit 15 set gives the positive magnitude, and bit 15 clear gives its negation: "8005"
            // is 5 and "0005" is -5.
            if ((encodedUInt & INT16_SIGN_BIT_MASK) == INT16_SIGN_BIT_MASK)
            {
                decoded = (int)(encodedUInt & ~INT16_SIGN_BIT_MASK);
            }
            else
            {
                decoded = (int)encodedUInt * -1;
            }
            return decoded;
        }
    }
}
