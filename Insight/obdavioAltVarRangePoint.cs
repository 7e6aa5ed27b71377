/*
 * A monitor point that switches between two scaling sets according to a value read by a separate
 * calc command; each set has its own scale limits, decimals and unit. The constructor parses one
 * comma-separated definition. The poller then cycles getNextCalcMsg and setCalcData through the
 * calc commands, and setRawData applies whichever set the last decoded reply chose before passing
 * the raw value to the base class.
 */
using System;
using System.Windows.Forms;

namespace Insight
{
    internal class obdavioAltVarRangePoint : MonitorPoint
    {
        #region Data Members

        private int calcIndex;
        private int decPoint, decPoint1, decPoint2, altDecPoint;

        private int sMin1;
        private int sMax1;
        private int sMin2;
        private int sMax2;

        private int useAltRange;
        private string unitString1;
        private string unitString2;

        #endregion

        #region Constructors

        public obdavioAltVarRangePoint(string input) : base() {
            // The fields sit between the first "(" and the next ")". Field 0 is the read message
            // and 1 the text. Fields 2 to 5 are the first set's scale min, scale max, decimals and
            // unit. Fields 6 and 8 are calc commands. Fields 7, 9 and 10 are the second set's
            // scale min, decimals and unit, and 12 and 13 are optional raw limits.
            string rngAltVarString = input.Substring(input.IndexOf('(') + 1 );
            rngAltVarString = rngAltVarString.Substring( 0, rngAltVarString.IndexOf(')'));

            string[] spl = rngAltVarString.Split(new Char[]{','});

            for( int i = 0; i < spl.Length; i++ ){
				// A null field becomes an empty quoted string, so the quote-stripping below yields
				// "" instead of failing.
				if( spl[i].Contains("null")){
					spl[i] = "\"\"";
				}
			} // end nulls

            spl[1] = spl[1].Substring( spl[1].IndexOf('"') + 1 );
            textString = spl[1].Substring( 0, spl[1].IndexOf('\"') );

            unitString1 = spl[5].Substring(spl[5].IndexOf('"') + 1);
            unitString1 = unitString1.Substring(0,unitString1.IndexOf('"')); 

            unitString2 = spl[10].Substring(spl[10].IndexOf('"') + 1);
            unitString2 = unitString2.Substring(0,unitString2.IndexOf('"')); 


            spl[0] = spl[0].Substring( spl[0].IndexOf('"') + 1 );
            readMsg = spl[0].Substring( 0, spl[0].IndexOf('\"') );

            // set scaling 
            if (spl.Length == 14)
            {
                // Raw limits come from a fourteen-field definition only; blank ones fall back to 0
                // and 255.
                if (spl[12].Trim().Equals(""))
                {
                    this.min = 0;
                }
                else
                {
                    setMin(spl[12]);
                }
                if (spl[13].Trim().Equals(""))
                {
                    this.max = 255;
                }
                else
                {
                    setMax(spl[13]);
                }
            }//end scaling
            else
            {
                setMin("0");
                setMax("255");
            }
            try
            {
                decPoint1 = int.Parse(spl[4]);
                sMin1 = int.Parse(spl[2]);
                sMax1 = int.Parse(spl[3]);

                sMin2 = int.Parse(spl[7]);
                decPoint2 = int.Parse(spl[9]);

            }
            catch (Exception)
            {
                MessageBox.Show("Error Setting min, max or decimals in obdavioAltVarRangePoint");
            }

            spl[6] = spl[6].Substring(spl[6].IndexOf('"') + 1);
            spl[6] = spl[6].Substring(0, spl[6].IndexOf('"'));
            // Empty calc commands are not added, and setCalcData keys on list position, so an
            // omitted command changes which case a reply reaches.
            if (!spl[6].Trim().Equals(""))
                this.addCalcMessage(spl[6]);

            spl[8] = spl[8].Substring(spl[8].IndexOf('"') + 1);
            spl[8] = spl[8].Substring(0, spl[8].IndexOf('"'));
            if (!spl[8].Trim().Equals(""))
                this.addCalcMessage(spl[8]);

            // Starts at 0, so the second set applies until the first calc reply arrives.
            useAltRange = 0;
            this.init(); 
            
        }



        #endregion

        #region MonitorPoint Members

        /// <summary>
        /// Advancing after the read means setCalcData sees the index of the command just sent as
        /// calcIndex - 1.
        /// </summary>
        public override string getNextCalcMsg(){
            string temp = (string)calcList[calcIndex];
            calcIndex++;
            return temp;
        }

        public override bool hasNextCalcMsg(){
            if (calcIndex < calcList.Count)
            {
                return true;
            }
            calcIndex = 0;
            return false;
        }

        public override void setRawData(string rawData)
        {
            // A positive decoded value picks the first set; zero or a negative value picks the
            // second.
            if(useAltRange>0){
                sMax = sMax1;
                sMin = sMin1;
                setDecimalPlace(decPoint1);
                unitString = unitString1;
            }else{
                sMax = sMax2;
                sMin = sMin2;
                setDecimalPlace(decPoint2);
                unitString = unitString2;
            }
            
            base.setRawData(rawData,true);
        }
        
        public override void setCalcData(string calcData)
        {
            switch (calcIndex - 1)
            {
                case 0:
                    // Decodes a hex word. With bit 15 set, the rest is positive: "8003" gives 3.
                    // Otherwise the value is negated: "0003" gives -3, and "8000" gives 0.
                    useAltRange = int.Parse(calcData.Trim(), System.Globalization.NumberStyles.HexNumber);
                    if ((useAltRange & 0x8000) == 0x8000)
                    {
                        useAltRange = useAltRange - 32768;
                    }
                    else
                    {
                        useAltRange = useAltRange * -1;
                    }
                    break;
                case 1:
                    // The second reply replaces the second set's scale max, using the same
                    // decoding; sMax2 gets no value from the definition.
                    sMax2 = int.Parse(calcData.Trim(), System.Globalization.NumberStyles.HexNumber);
                    if ((sMax2 & 0x8000) == 0x8000)
                    {
                        sMax2 = sMax2 - 32768;
                    }
                    else
                    {
                        sMax2 = sMax2 * -1;
                    }
                    break;
            }
        }

        #endregion


    }
}
