/*
 * Turns one text definition into a PDCRange: it reads the minimum and maximum, then, for each of
 * the low end, the high end and the decimal places, either a plain value or a command with its
 * numbers. The constructor takes everything after the last '(' and splits it on commas, so each
 * field has a fixed token position. Each section is picked by checking whether its command token
 * is an empty quoted string. The getters return what parsing stored. The command getters need
 * their matching Has…Cmd to be true, because the command string is null otherwise.
 */
using System;
using System.Linq;

namespace Insight
{
    class AdvVarPDCRange : PDCRange
    {
        private string lowCmd, highCmd, decCmd;
        private bool hasLowCmd, hasHighCmd, hasDecCmd;
        private double highMult, lowMult, decPlaces, highAdd, lowAdd;

        public AdvVarPDCRange(string input)
        {
            String tmp = input.Substring(input.LastIndexOf('(') + 1);
            char[] delim = {','};
            String[] tokens = tmp.Split(delim, StringSplitOptions.RemoveEmptyEntries);
                      
            // Min and max are parsed outside the try, so a bad or missing value in tokens 0 or 1
            // makes the constructor throw.
            isAdvVarRange(true);
            setMin(Int32.Parse(tokens[0]));
            setMax(Int32.Parse(tokens[1]));

            
            // Any parse error or short token list stops parsing at that field and is swallowed.
            // Fields not yet reached keep their defaults: false, 0 or null.
            try
            {
                
                if (tokens[3].Trim().Equals("\"\""))
                {
                    hasLowCmd = false;
                        
                    setScaleMin(tokens[2]);
                }
                else
                {
                 
                    // A command is rebuilt from two tokens joined with ':', because the split on
                    // ',' divided it; e.g. "X" and 5" give X:5 after trimming quotes.
                    lowCmd = tokens[3].Trim(new char[] { '\"' }) + ":" + tokens[4];
                    lowCmd = lowCmd.Trim(new char[] { '\"' });
                    lowMult = double.Parse(tokens[5]);
                    lowAdd = double.Parse(tokens[6]);
                    
                    hasLowCmd = true;
                }


                if (tokens[8].Trim().Equals("\"\""))
                {
                    hasHighCmd = false;
                       
                    setScaleMax(tokens[7]);
                }
                else
                {
                  
                    highCmd = tokens[8].Trim(new char[] { '\"' }) + ":" + tokens[9];
                    highCmd = highCmd.Trim(new char[] { '\"' });

                    highMult = double.Parse(tokens[10]);
                    highAdd = double.Parse(tokens[11]);

                  
                    hasHighCmd = true;
                }


                if (tokens[13].Trim().Equals("\"\""))
                {
                    hasDecCmd = false;

                    decPlaces = double.Parse(tokens[12]);
                }
                else
                {
                    decCmd = tokens[13].Trim(new char[] {'\"'}) + ":" + tokens[14];
                    decCmd = decCmd.Trim(new char[] { '\"' });
  
                    hasDecCmd = true;
                }

            }
            catch (Exception)
            {
            }


            // The closing ')' is never removed, so the last token may be true) and is tested with
            // Contains.
            if (tokens.Length == 18 && tokens[17].Contains("true"))
            {
                setIsDiff(true);
            }

        }

        public bool HasLowCmd()
        {
            return hasLowCmd;
        }

        public bool HasHighCmd()
        {
            return hasHighCmd;
        }

        public bool HasDecCmd()
        {
            return hasDecCmd;
        }

        public double getHighMult()
        {
            return highMult;
        }

        public double getLowMult()
        {
            return lowMult;
        }

        public double getDecPlaces()
        {
            return decPlaces;
        }

        public int getLowCmnd()
        {
            // Returns the hash of the trimmed command rather than its text, so callers must
            // compare it only with hashes made the same way.
            return lowCmd.Trim().GetHashCode();
        }

        public int getHighCmnd()
        {
            return highCmd.Trim().GetHashCode();
        }

        public int getDecCmnd()
        {
            // Any decimal command containing "Z" maps to -1 instead of a hash.
            if (decCmd.Contains("Z"))
            {
                return -1;
            }
            return decCmd.Trim().GetHashCode();
        }

        public string getDecString()
        {
            return decCmd;
        }
    }
}
