using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Insight
{
    /// <summary>
    /// Swaps the characters '(', '+' and ')' in quoted extended commands for '&lt;', '-' and '&gt;'
    /// and back again, pairing them by index.
    /// </summary>
    class ExtCmndSpecialFix
    {
       // Protocol document: < > - and ( ) have to be in different order.

        // Offending char list: (+) // Position of offending characters is a free choice
        public static string OfendingChars = "(+)";

        // Offending char replace list: <-> // correspond to the offending chars via postion.
        public static string ReplaceChars  = "<->";

        public static bool   HasFix = false;

        public static Regex ProtocolParamRx = new Regex(@".*Parameter[\s]*""(?'par'[\S]{1,2})"".*:\s*(?'desc'.*)");

        /// <summary>
        /// A character not in the list gives IndexOf -1. That index is below ReplaceChars.Length,
        /// so ReplaceChars[-1] would throw. Only call this with a listed character.
        /// </summary>
        public static char GetReplaceChar(char extChar)
        {
            int pos = OfendingChars.IndexOf(extChar);
            if (pos < ReplaceChars.Length)
                return ReplaceChars[pos];
            return extChar;
        }

        //==================================================
        //  Takes input: extended command, and replaces exising fucky characters with alternates. 

        // Syntax: "Qxxx"  (double quote required at start and at the end.

        //Enclosed in brackets: ["offending replaceable characters"] [Capital Letter]  [3-4 hex digits]
        //  Capital latter Part:. Only [A-z]; all others will cause to fail and return origipnal string.
        // Use method "GetReplace(char ) to determine the " aternate ext character.
        //==================================================
        public static string ReplaceSpecialExtended(string input)
        {
            // HasFix is static and keeps its value until the next call. RestoreParam() depends on
            // the result of the last replacement.
            HasFix = false;
            bool showStringChanged = false;
            // Matches a quote, one listed character, a capital letter, any hex digits and a quote.
            // For example "(O" becomes "<O".
            string p = "\"[" +OfendingChars + "][A-Z]([0-9]|[A-F])*\"";

            Match regexMatch = Regex.Match(input, p);
            int i = 0;
            String out1 = input;
            while (regexMatch.Success)
            {
                HasFix = true;
                Console.WriteLine("'{0}' found at position {1}, Length= {2}", regexMatch.Value, regexMatch.Index, regexMatch.Length);

                // Index + 1 skips the opening quote to reach the listed character.
                char offendingChar = input.ToCharArray()[regexMatch.Index + 1];
                char replaceChar = GetReplaceChar(offendingChar);
                Console.WriteLine("RC: {0}  ....  {1}", offendingChar, replaceChar);

                // Do replace here.
                string repalcedString = regexMatch.Value.Replace(offendingChar, replaceChar);
                // Replaces every copy of the matched text in the whole string, so repeats are
                // handled by their first match.
                out1 = out1.Replace(regexMatch.Value, repalcedString);
                Console.WriteLine("{0}", out1);
                Console.WriteLine("------------------------");

                regexMatch = regexMatch.NextMatch();
                i++;
            }
            if (HasFix & showStringChanged)
                MessageBox.Show( out1);

            return out1;
        }

        public static void Test1()
        {
            string newString = ReplaceSpecialExtended("EE" + "ablaze beagle choral dozen elementary fanatic\n glaze hunger inept\"(O\"ja\"zz kitchen lemon minus\n night optical p\"+K\"izza quiz restoration stamina\n train unrest vertical whiz\")T\"  " +
                                                           "xray yellow zealous");
            Console.WriteLine(" Main === Final String:\n");
            Console.WriteLine("{0}", newString);
            Console.WriteLine("Ofending chars: ={0}", OfendingChars);
        }

        //While displaying parameters for Extended commands, we want to undo what we  did during command entry.
        // This method will undo the replacement.
        public static string RestoreParam(string param)
        {
            if (HasFix)
            {
                // Only the first character picks the swap, and every copy of it in the string is
                // then replaced. The empty string would throw here.
                char offendingChar = param[0];
                char replaceChar = offendingChar;
                // This assumes the ReplaceChars are the opposite of OfendingChars, i.e. OldChar '(' turns to 
                // Search the list of ReplaceChars for the offending chat, find the matching offending char.
                //       cuz it was ReplaceChar at that offending spot.
                int index = ReplaceChars.IndexOf(offendingChar);
                if (index >= 0 && index < OfendingChars.Length)
                {
                    replaceChar = OfendingChars[index];
                }

                param = param.Replace(offendingChar, replaceChar);
            }
            if (HasFix)
                Console.WriteLine("Param: {0}", param);

            return param;
        }


        // Undo the original extended statment fix ( from (->&lower-) to (/<-)  or from )->6lowergt; to )-greater
        // where the () and '<' '>' special chars have been replaced.
        public static string RestoreExtendedChar(string msg, int place = 0)
        {
            if (place >= msg.Length)
                return msg;

            char offendingChar = msg[place];
            char replaceChar = offendingChar;

            // This assumes the ReplaceChars are the opposite of OfendingChars, i.e. OldChar '(' turns to 
            //       cuz it was ReplaceChar at that offending spot.
            int index = ReplaceChars.IndexOf(offendingChar);
            if (index < 0)    // i.e. no match.  No replacement per se.
                return msg;   //   no replacement.
            
            if (index < OfendingChars.Length)   
                replaceChar = OfendingChars[index];
            else 
                return msg;   //   no replacement.

            return msg.Remove(place,1).Insert(place, replaceChar + "");
        }

        /// <summary>
        /// True when the character at place is one of the replacement characters.
        /// </summary>
        public static bool ShouldRestoreExtendedChar(string msg, int place = 0)
        {
            if (place >= msg.Length)
                return false;

            char offendingChar = msg[place];
            int index = ReplaceChars.IndexOf(offendingChar);
            if (index < 0)    // i.e. no match.  No replacement per se.
                return false;   //   no replacement.
            return true;
        }
    }
}
