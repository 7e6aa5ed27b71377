/*
 * Parses the text of a protocol document into Parameter objects. The first line supplies the
 * protocol name and version. Each line that contains "Parameter" and a colon starts a new
 * Parameter, which is marked as read only or EP from the line's wording; read-only ones are also
 * listed separately. After a header line naming Position, Default, Variable, Min and Max, up to 16
 * tab-separated rows that begin with 0 to 15 become Positions of the most recent Parameter.
 * ReloadTXT clears both lists and parses again.
 */
using System;
using System.Text.RegularExpressions;

namespace Insight
{
    internal class ProtocolReader
    {

        private System.Collections.ArrayList paramList = new System.Collections.ArrayList();
        private System.Collections.ArrayList readParams = new System.Collections.ArrayList();
        private string fileName;
        private string[] lines;
        private string ProtocolName = "";
        private string ProtocolVersion = "";
        private MatchCollection ParamMatches;
        /// <summary>
        /// Captures, as par, one or two non-space characters between straight or curly double
        /// quotes after "Parameter", and, as desc, the text after the next colon. For example,
        /// Parameter "A1" Setpoint: Supply gives par "A1" and desc "Supply".
        /// </summary>
        private Regex ProtocolParamRx = new Regex(@"[.]*Parameter[\s]*[“”""](?'par'[\S]{1,2})[”“""][^:]*:\s*(?'desc'.*)$");

        public ProtocolReader(string inputText)
        {
            lines = inputText.Split('\n');
            GetProtocal();
        }

        /// <summary>
        /// Makes a single pass over the lines. Parameter lines, position rows and header lines are
        /// each checked on every line, and the header check comes last, so the header itself is
        /// never read as a row.
        /// </summary>
        private void GetProtocal()
        {
            // Position rows that appear before any Parameter line go to this throwaway Parameter.
            Parameter temp = new Parameter();
            // Starting at 16 means no rows are read until a header line resets the count to 0.
            // After that, 16 qualifying rows are read at most.
            int nextPosition = 16;
            for (int i = 0; i < lines.Length; i++)
            {
                String currLine = lines[i].Trim(new char[] { '\f' });

                if (i == 0)
                {
                    // Takes the text after the first "for". If there is none, IndexOf gives -1 and
                    // the first two characters are dropped. For example, "Settings for ABC V1.23"
                    // gives name "ABC" and version "V1.23", which is padded to "V1.230" because it
                    // is shorter than 6. The split happens at the first 'V'.
                    var x = currLine.Substring(Math.Min(currLine.IndexOf("for") + 3, currLine.Length));
                    if (x.Contains("V"))
                    {
                        ProtocolName = x.Substring(0, x.IndexOf('V')).Trim();
                        ProtocolVersion = x.Substring(x.IndexOf('V')).Trim();
                        if (ProtocolVersion.Length < 6)
                        {
                            ProtocolVersion += "0";
                        }
                    }
                }

                if ((currLine.Contains("Parameter") && currLine.Contains(":")))
                {
                    ParamMatches = ProtocolParamRx.Matches(currLine);
                    string par = "";
                    string desc = "";
                    // Unless the regex finds exactly one match, the Parameter is created with an
                    // empty name and description.
                    if (ParamMatches.Count == 1)
                    {
                        var groups = ParamMatches[0].Groups;
                        par = groups["par"].Value;
                        desc = groups["desc"].Value;
                    }

                    Parameter tempPar = new Parameter(par);
                    tempPar.SetDescription(desc);
                    if (currLine.ToLower().Contains("read only"))
                    {
                        readParams.Add(tempPar);
                        tempPar.isReadOnly(true);
                    }
                    if (currLine.ToLower().Contains("-ep") ||
                        currLine.ToLower().Contains("- ep"))
                    {
                        tempPar.isEP(true);
                    }

                    paramList.Add(tempPar);
                    temp = tempPar;
                }
            
                // A row must start with 0 to 15 in its first two characters once trimmed, so
                // "3\t..." qualifies and "16" does not. Rows with more than 8 fields use eight of
                // them, and rows with 7 or 8 fields use six. A blank second field, or too few
                // fields, still counts toward the 16 rows but adds no Position.
                if (nextPosition < 16
                    && currLine.Length > 1
                    && isNumber(currLine.Substring(0, 2)))
                {
                    string[] p = currLine.Split('\t');
                    if (p.Length > 8) {
                        Position pi = new Position(p[0], p[1], p[2], p[3], p[4], p[5], p[6], p[7]);
                        if (p[1].Trim() != "")
                            temp.addPosition(pi);
                    } else if (p.Length > 6) {
                        Position pi = new Position(p[0], p[1], p[2], p[3], p[4], p[5]);
                        if (p[1].Trim() != "")
                            temp.addPosition(pi);
                    }
                    nextPosition++;
                }
                if (currLine.Contains("Position")
                    && currLine.Contains("Default")
                    && currLine.Contains("Variable")
                    && currLine.Contains("Min")
                    && currLine.Contains("Max"))
                {
                    nextPosition = 0;
                }
            }
        }

        /// <summary>
        /// Accepts only the whole strings "0" to "15" after trimming.
        /// </summary>
        private Boolean isNumber(string input)
        {
            input = input.Trim();
            switch (input)
            {
                case "0": return true;
                case "1": return true;
                case "2": return true;
                case "3": return true;
                case "4": return true;
                case "5": return true;
                case "6": return true;
                case "7": return true;
                case "8": return true;
                case "9": return true;
                case "10": return true;
                case "11": return true;
                case "12": return true;
                case "13": return true;
                case "14": return true;
                case "15": return true;
                default: return false;
            }
        }

        /// <summary>
        /// Both lists are cleared before the new text is parsed. The name and version stay the same
        /// unless the part of the new first line read as name and version contains 'V'.
        /// </summary>
        public void ReloadTXT(string inputText)
        {
            paramList.Clear();
            readParams.Clear();
            lines = inputText.Split('\n');
            GetProtocal();
        }

        public void setFileName(string name)
        {
            fileName = name;
        }

        public Int32 GetProtoListSize()
        {
            return paramList.Count;
        }

        public string GetProtocalName()
        {
            return ProtocolName;
        }

        public string getFileName()
        {
            return fileName;
        }

        public string GetProtocalVersion()
        {
            return ProtocolVersion;
        }

        /// <summary>
        /// Returns the reader's own list, so any change the caller makes is seen by the reader.
        /// </summary>
        public System.Collections.ArrayList GetParamList()
        {
            return paramList;
        }

        public System.Collections.ArrayList GetReadOnlyParams()
        {
            return readParams;
        }
    }
}
