/*
 * Monitor point that shows a raw integer as a text label. The constructor parses a quoted
 * definition into the read command, the display name, the text for values with no label, and a
 * '|'-separated value map, then calls init. setRawData then looks up the label for each new
 * reading.
 */
using System;
using System.Collections.Generic;

namespace Insight {
    class obdavioChoicePoint : MonitorPoint {
        private Dictionary<string, string> valueMapDictionary;
        private string valueMapNotFoundText = "unknown";

        // Expects an input string of this form (with quotes):
        //   obdavioChoicePoint("p", "param_name", "Not found", "0|zero|1|=one*10+one");
        public obdavioChoicePoint(string input) {
            System.Text.RegularExpressions.Regex expression = new System.Text.RegularExpressions.Regex(
                    "^\\s*obdavioChoicePoint\\s*" +
                    "[\\(]" +                                           // start '('
                    "\\s*\"\\s*(?'command'[^\"]+)\\s*\"\\s*,\\s*" +      // command
                    "\"\\s*(?'name'[^\"]+)\\s*\"\\s*,\\s*" +             // name
                    "\"\\s*(?'fail_text'[^\"]+)\\s*\"\\s*,\\s*" +        // fail text
                    "\"\\s*(?'value_map'[^\"]+)\\s*\"\\s*" +             // value map
                    "[\\)]" +                                           // end ')'
                    ";"                                                 // ';'
                );

            System.Text.RegularExpressions.MatchCollection matches = expression.Matches(input);
            if(matches.Count == 1) {
                System.Text.RegularExpressions.GroupCollection groups = matches[0].Groups;
                this.readMsg = groups["command"].Value;
                this.textString = groups["name"].Value;
                this.valueMapNotFoundText = groups["fail_text"].Value;
                string valueMap = groups["value_map"].Value;

                string[] split = valueMap.Split('|');
                this.valueMapDictionary = new Dictionary<string, string>();
                // The map alternates value and label, e.g. "0|Off|1|On" gives {"0": "Off", "1":
                // "On"}. An odd number of items throws on the missing label, and a repeated value
                // throws on Add.
                for(int i = 0; i < split.Length; i += 2) {
                    this.valueMapDictionary.Add(split[i], split[i + 1]);
                }

                this.sMin = 0;
                // Set to half the map text's length, e.g. 5 for "0|Off|1|On".
                this.sMax = valueMap.Length / 2;
                this.min = 0;
                this.max = valueMap.Length / 2;
                this.init();
            }
        }

        /// <summary>
        /// valueMapDictionary exists only if the constructor's definition matched, so this needs a
        /// successfully parsed point.
        /// </summary>
        public override void setRawData(string rawData) {
            base.setRawData(rawData);
            this.Text = textString + ": ";

            string retrievedValue;
            // Keys are compared with the decimal string of rawInt, so a map key such as "01" never
            // matches the value 1.
            if(this.valueMapDictionary.TryGetValue(this.rawInt.ToString(), out retrievedValue)) {
                this.Text += retrievedValue;
            } else {
                this.Text += this.valueMapNotFoundText;
            }
        }
    }
}
