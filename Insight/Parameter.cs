/*
 * Holds one parameter's name, description, note, read-only and EP flags, and its list of Position
 * objects. Names given to the constructors and to SetName pass through removeChars, and
 * getPositionList spreads the positions over sixteen slots indexed by each position's number.
 */
using System;
using System.Collections;

namespace Insight
{
    class Parameter
    {
        private String ParamName;
        private String ParamDescription;
        private bool isEPParam;
        private bool readOnly;
        private bool EP;
        private ArrayList pos = new ArrayList();
        private String Notes = "";
        private Position[] positionList = new Position[16];
        /// <summary>
        /// Characters kept in names; removeChars turns any other character into a space.
        /// </summary>
        private String allowedChars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ|{}()[]!~+-=?/";

        public Parameter()
        {
            // This default name does not pass through removeChars.
            ParamName = " ";
        }

        public Parameter(String name)
        {
            ParamName = removeChars(name);
        }

        public Parameter(String name, bool RO)
        {
            ParamName = removeChars(name);
            readOnly = RO;
            // EP is set when the cleaned name starts with '0' or '1'. An empty cleaned name makes
            // Substring throw.
            if (ParamName.Substring(0, 1).Equals("0") || ParamName.Substring(0, 1).Equals("1"))
            {
                EP = true;
            }
        }

        public void addNote(String note)
        {
            Notes = note;
        }

        public void addPositions(ArrayList positions)
        {
            // Stores the caller's list itself, so later addPosition calls add to that same list.
            pos = positions;
        }

        public void addPosition(Position positions)
        {
            pos.Add(positions);
        }

        public String getDescription()
        {
            return ParamDescription;
        }

        public void isReadOnly(bool RO)
        {
            readOnly = RO;
        }

        public void isEP(bool Extended)
        {
            EP = Extended;
        }

        public bool isEP()
        {
            return EP;
        }

        public bool isReadOnly()
        {
            return readOnly;
        }

        public void SetDescription(String description)
        {
            ParamDescription = description;
        }

        public void SetName(String Name)
        {
            ParamName = removeChars(Name);
        }

        public String getParmName()
        {
            return ParamName;
        }

        public ArrayList getListPositions()
        {
            return pos;
        }
        public Position[] getPositionList()
        {
            // For each slot i, the loop scans pos until a position numbered i is found. Each
            // earlier mismatch writes a placeholder Position("i"), which the match then replaces.
            // With positions numbered 2 and 5, slot 0 gets a placeholder and slot 2 gets the real
            // position. Numbers outside 0 to 15 are never placed, and an empty pos leaves every
            // slot with its earlier value, null on the first call.
            for (int i = 0; i < positionList.Length; i++)
            {
                foreach (Position tempPos in pos)
                {
                    int posOrder = tempPos.getNumber();
                    if (posOrder == i)
                    {
                        positionList[i] = tempPos;
                        break;
                    }
                    else
                    {
                        positionList[i] = new Position("" + i);
                    }
                }
            }
            return positionList;
        }

        public override string ToString()
        {
            return ParamName;
        }

        private String removeChars(String input)
        {
            // Example: "a#b\t" becomes "a b " and then "a b" after Trim.
            char[] ArrayFromString = input.ToCharArray();
            for (int i = 0; i < input.Length; i++)
            {
                if (!allowedChars.Contains(ArrayFromString[i] + ""))
                {
                    ArrayFromString[i] = ' ';
                }
            }
            return new String(ArrayFromString).Trim();
        }
    }

}
