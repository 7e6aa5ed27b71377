using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.IO;
using System.Text.RegularExpressions;

namespace Insight
{

    /// <summary>
    /// Deserialisation targets for features_config.json. Property names must match the JSON keys.
    /// </summary>
    public class OBDAVIOModel
    {
        public string Model { get; set; }

        public List<string> Versions { get; set; }

        public OBDAVIOModel()
        {

        }


    }

    public class OBDAVIOFeature
    {
        public string Feature { get; set; }

        public List<OBDAVIOModel> Models { get; set; }

        public OBDAVIOFeature()
        {

        }

    }

    //We added the list of features to the a member's data named OBDAVIOInsight. 
    // This is done because we are reading the full json file
    // The json data appears like: 
    //    {
    //        "OBDAVIOInsight":
    //            [
    //                { "Feature": "Firmware_Updater",
    //                 "Models": [
    //                     {
    //                         "Model": "US4020",
    //                         "Versions": ["V01.014"]
    //                     },
    //                     {
    //                         "Model": "US4021",
    //                         "Versions": ["V01.014"]
    //                     }

    //                 ]
    //            },
    //            { "Feature": "LCD_Image_Loader",
    //                 "Models": [
    //                     {
    //                         "Model": "US4020",
    //                         "Versions": ["V01.014", "V01.014a"]
    //                     },
    //                     {
    //                         "Model": "US4021",
    //                         "Versions": ["V01.014", "V01.014a"]
    //                     }

    //                ]
    //             }

    //        ]
    //     
    //    }
    //
    // This is why we need class to act as a wrapper around the OBDAVIOFeature object.
    public class OBDAVIOConfigure
    {
        public List<OBDAVIOFeature> OBDAVIOInsight { get; set; }

        public OBDAVIOConfigure()
        {

        }
    }

    //A class used to deseriliaze a json feature configuration file.
    // The json configuration file lists the features and for each 
    // feature, the list of models and versions  that are compatible.
    class FeaturesConfig
    {
        /// <summary>
        /// The leading backslash is there so the name can be appended directly to the folder path.
        /// </summary>
        const string ConfigFileName = @"\features_config.json";       // Configuration json file.
        List<OBDAVIOFeature> featureList;    //Members of this list are the 'features.'
                                         // Method isSupported()  inputs are feature, then model, then version.
        string matchedModelString = "";  // Contains a sub-string match that the code can use to further process 
                                         // a uniform member of the model string family.

        public FeaturesConfig()
        {
            featureList = null;   // member featurelist is null unless the json file is read and parsed
            matchedModelString = "";
            OBDAVIOConfigure rootConfig;

            try
            {
                // Read the entire file into the container object.
                rootConfig = JsonConvert.DeserializeObject<OBDAVIOConfigure>(File.ReadAllText(Path.GetDirectoryName(Application.ExecutablePath) + ConfigFileName));
                // Take the wrapper's Feature members.
                featureList = rootConfig.OBDAVIOInsight;
            }
            catch(Exception e)
            {
                MessageBox.Show("Error: " + e.Message, "Error in Configurtion File", MessageBoxButtons.OK, MessageBoxIcon.Error); 
            }
        }

        //Determine if the given model and versions are supported by the given feature.
        public bool isSupported(string featureString, string modelValue, string versionString)
        {
            if (featureList == null)   // test if feature list from json file stuck.
                return false;

            // Captures the first run of digits after the leading letters, so "US4020" gives Val
            // "4020". The class "[a-z|A-z]" also lets '|' and the characters between 'Z' and 'a'
            // through.
            Regex firstUpperCaseVal = new Regex(@"^[a-z|A-z]+(?<Val>[\d]+)");
            matchedModelString = "";
            // A leading "V" or "v" is dropped before comparing, on both the device string and the
            // file entries, so "V01.014" and "01.014" match either way.
            if (versionString.ToUpper().StartsWith("V"))
            {
                versionString = versionString.Substring(1);
            }
            // Find the requested feature by name. Iterate over the declared feature list.
            foreach (OBDAVIOFeature feature in featureList)
            {
                if (feature.Feature.Equals(featureString))
                {
                    // foreach feature.Model
                    foreach (OBDAVIOModel model in feature.Models)
                    {
                        // We are going grab the substring of first group of uppercase characters, then 
                        // numerals. 
                        Match modelMatch = firstUpperCaseVal.Match((model.Model));  // Create a pattern matcher.
                        // modelValue must be the digits only, for example "4020". The first model
                        // with those digits decides the result, and later entries with the same
                        // number are not checked.
                        if (modelMatch.Success && modelMatch.Groups["Val"].Value.Equals(modelValue))
                        {
                            foreach (String version in model.Versions)
                            {
                                string fileVersion = version.ToUpper().StartsWith("V") ? version.Substring(1) : version;
                                if (versionString.Equals(fileVersion))
                                {
                                    // Save this matched string. In case we need to further process the 
                                    // model string for other variations.
                                    matchedModelString = model.Model;
                                    return true;
                                }
                            }
                            return false;
                        }
                    }
                    // Only the first feature with a matching name is checked.
                    return false;
                }
            }

            return false;

        }

        public string getMatchedModelString()
        {
            return matchedModelString;
        }

        // You can call this after opening a connection to get the full listing of available features for a
        // connected device.
        public string getFeaturesString()
        {
            string featureString = "";
            if (featureList == null)
                return "";

            //We are iterating over the member that we filled based on the json file.
            foreach (OBDAVIOFeature feature in featureList)
            {
                featureString = featureString + "Feature: " + feature.Feature + "\r\n";

                foreach (OBDAVIOModel model in feature.Models)
                {
                    featureString = featureString + "\tModel: " + model.Model + "\r\n";

                    foreach (string version in model.Versions)
                    {
                        featureString = featureString + "\t\tVersion: " + version + "\r\n";
                    }
                }
            }



            String newLine;
            // Also reads ub_configure2.json and writes serconfig.json in the working directory. A
            // missing file is skipped.
            if (File.Exists("ub_configure2.json"))
            {
                OBDAVIOConfigure readConfig = JsonConvert.DeserializeObject<OBDAVIOConfigure>(File.ReadAllText("ub_configure2.json"));

                newLine = JsonConvert.SerializeObject(readConfig);
                File.WriteAllText("serconfig.json", newLine);
            }

            return featureString;
        }

        //Testing method
        public string test1()
        {
            if (featureList == null)
                return "";


            return "Is Supported:\r\n" + isSupported("Firmware_Updater", "US4020", "1013").ToString() + ", " +
                                      isSupported("Firmware_Updater", "US4021", "1013").ToString() + ", " +
                                       isSupported("Firmware_Ufpdater", "US4021", "1013").ToString() + ", " +
                                       isSupported("Firmware_Updater", "US4050", "1021").ToString();
        }
    }
}
