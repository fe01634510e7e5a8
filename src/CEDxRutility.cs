using clDeclare;
using clPhysProp;
using CLMeasUnitSystem;
using clUtilities;
using clUtilTherm;
using System;
using System.Linq;

namespace clEvapDX
{
    /// <summary>
    /// Static helpers for the DX evaporator: polynomial correction factors, loading their
    /// coefficients from the input vector, and checks on input and output temperatures.
    /// </summary>
    class CEDxRutility
    {
        /// <summary>
        /// Function that get oil correction factor
        /// </summary>
        /// <param name="Dib">Tubes' inner diameter [m]</param>
        /// <param name="rWMt">gas mass velocity [kg/(s * m^2]</param>
        /// <param name="C_Distr">Distribution factor</param>
        /// <param name="OilCoeff">Object CF Oil</param>
        /// <param name="flOilConc">Oil concentration [%]</param>
        /// <param name="lngErr">Error code</param>
        /// <param name="sErrMsg">Error message</param>
        /// <returns>Oil correction factor at specified vapor mass velocity</returns>
        public static double Get_C_Oil(double Dib, double rWMt, double C_Distr, CCFCoeff OilCoeff, double flOilConc, ref long lngErr, ref string  sErrMsg)
        {
            double GRef; 

            double A = -1.0E+35;
            double Pcf = -1.0E+35;
            double DELTAPcf = -1.0E+35;
            double J = -1.0E+35;

            //Pcf (3.47)
            GRef = rWMt / (Math.PI * Math.Pow(Dib, 2) / 4);
            // Each factor comes from its own coefficient set: Dist with the distribution factor,
            // GRef with the mass velocity, and Theo with the oil concentration.
            A = Get_CF_Comp(OilCoeff.Dist, C_Distr, ref lngErr, ref sErrMsg);
            J = Get_CF_Comp(OilCoeff.GRef, GRef, ref lngErr, ref sErrMsg);
            DELTAPcf = Get_CF_Comp(OilCoeff.Theo, flOilConc, ref lngErr, ref sErrMsg);
            // The oil-concentration term is shifted by 0.95 before being added. The other two
            // terms are added as they are.
            Pcf = A + J + (DELTAPcf - 0.95);
            return Pcf;
            
        }

        /// <summary>
        /// Function that calculates the oil correction factor for measurement of void fraction 
        /// </summary>
        /// <param name="dblCoeff">Structure that contains the coeff</param>
        /// <param name="dblParam">parameter of comput (Mass flow, etc)</param>
        /// <param name="lngErr">Error code</param>
        /// <param name="sErrMsg">Error Message</param>
        /// <returns></returns>
         private static double Get_CF_Comp (double[] dblCoeff,double dblParam, ref long lngErr, ref string  sErrMsg)
        {
            // Sixth-degree polynomial with dblCoeff[0] as the constant term and dblCoeff[6] for
            // the sixth power. Arrays shorter than 7 throw IndexOutOfRangeException, and nothing
            // here catches it.
            return  dblCoeff[6] * Math.Pow(dblParam, 6) + dblCoeff[5] * Math.Pow(dblParam, 5) + dblCoeff[4] * Math.Pow(dblParam, 4) + dblCoeff[3] * Math.Pow(dblParam, 3) + dblCoeff[2] * Math.Pow(dblParam, 2) + dblCoeff[1] * dblParam + dblCoeff[0]; 
        }
        /// <summary>
        /// Function that initializes the oil correction factor structure
        /// </summary>
        /// <param name="flIN">Structure that contains the inputs</param>
        /// <param name="cCoeffOil">Out structure that contains the coeff</param>
        /// <param name="lngErr">Error Code</param>
        /// <param name="sErrMsg">Error Message</param>
        public static void AssignOilCoeff (float[] flIN, CCFCoeff cCoeffOil, ref long lngErr, ref string  sErrMsg)
        {
            int intI = -1;
            string sMyName = "AssignOilCoeff";

            try
            {
                // Resizing on each pass leaves every array with exactly 7 elements. Array.Resize
                // also creates the array when it is null.
                for (intI = 0; intI < 7; intI++)
                {
                    Array.Resize<Double>(ref cCoeffOil.Dist, intI + 1);
                    Array.Resize<Double>(ref cCoeffOil.GRef, intI + 1);
                    Array.Resize<Double>(ref cCoeffOil.Theo, intI + 1);
                    // Input layout: Theo comes from flIN[130..136], Dist from flIN[138..144] and
                    // GRef from flIN[146..152]. flIN needs at least 153 elements.
                    cCoeffOil.Dist[intI] = flIN[138 + intI];
                    cCoeffOil.GRef[intI] = flIN[146 + intI];
                    cCoeffOil.Theo[intI] = flIN[130 + intI];
                }
            } catch (Exception ex)
            {
                // Errors are reported only through lngErr and sErrMsg. Arrays may be left partly
                // filled when the loop stops early.
                cExceptions.ManageError(sMyName, ex, ref lngErr, ref sErrMsg);
            }

        }
        /// <summary>
        /// Function that initializes the comp factor structure
        /// </summary>
        /// <param name="flIN">Structure that contains the inputs</param>
        /// <param name="cCoeffDist">Out structure that contains the coeff</param>
        /// <param name="lngErr">Error Code</param>
        /// <param name="sErrMsg">Error Message</param>
        public static void AssignDistCoeff(float[] flIN, CCFCoeff cCoeffDist, ref long lngErr, ref string sErrMsg)
        {
            int intI = -1;
            string sMyName = "AssignDistCoeff";

            try
            {
                for (intI = 0; intI < 7; intI++)
                {
                    Array.Resize<Double>(ref cCoeffDist.GRef, intI + 1);
                    Array.Resize<Double>(ref cCoeffDist.X, intI + 1);
                    // Input layout: GRef comes from flIN[154..160] and X from flIN[162..168]. flIN
                    // needs at least 169 elements.
                    cCoeffDist.GRef[intI] = flIN[154 + intI];
                    cCoeffDist.X[intI] = flIN[162 + intI];
                }
            }
            catch (Exception ex)
            {
                cExceptions.ManageError(sMyName, ex, ref lngErr, ref sErrMsg);
            }
        }

        /// <summary>
        /// Function that calculates the liquid distribution factor (missing the shell correction)
        /// </summary>
        /// <param name="Dib">Tubes' inner diameter [m]</param>
        /// <param name="rWMt">gas mass velocity [kg/(s * m^2]</param>
        /// <param name="X">Differential void fraction (d flg/d dry_qual)</param>
        /// <param name="DistCoeff">Objetct of distribution factor</param>
        /// <param name="dblDCDsh">Shell correction factor</param>
        /// <param name="lngErr">Error Code</param>
        /// <param name="sErrMsg">Error Message</param>
        /// <returns></returns>
        public static double Get_C_Dist(double Dib, double rWMt, double X, CCFCoeff DistCoeff, double dblDCDsh,ref long lngErr, ref string sErrMsg)
        {
            double GRef;
            double A = -1.0E+35;
            double E = -1.0E+35;


            //Pcf (3.47)
            GRef = rWMt / (Math.PI * Math.Pow(Dib, 2) / 4);
            A = Get_CF_Comp(DistCoeff.GRef, GRef, ref lngErr, ref  sErrMsg);
            E = Get_CF_Comp(DistCoeff.X, X, ref lngErr, ref sErrMsg);

            // The X polynomial is subtracted and the shell correction is added as given.
            return A - E + dblDCDsh;

        }

        /// <summary>
        /// Subroutines that raises errors if the inputs are illegal or otherwise
        /// </summary>
        /// <param name="wTi">Water temperature in</param>
        /// <param name="wTo">Water temperature out</param>
        /// <param name="rTdew">Dew temperature of the refrigerant</param>
        /// <param name="rTbub">Bubble temperature</param>
        /// <param name="rDTsubc">Desired subcooling</param>
        /// <param name="rDTsuph">Desired superheating</param>
        /// <param name="rTCbub">Critical bubble temperature</param>
        /// <param name="flCHK">Check vector</param>
        /// <param name="boCounterCurrent">Counter-current flag</param>
        /// <param name="lngErr">Error code</param>
        /// <param name="sErrMsg">Error message</param>
        public static void CheckEvaporatorData(double wTi, double wTo, double rTdew, double rTbub, double rDTsubc,
                                                double rDTsuph, double rTCbub, float[] flCHK, bool boCounterCurrent, ref long lngErr, ref string sErrMsg) 
        {
            double dblDeltaModel = 5;

            //Hot and cold T
            if (wTi <= wTo)
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5008", wTo.ToString("0.00"), wTi.ToString("0.00"), (int)CMeasUnitSystem.eUNITS.T);
                return;
            }

            //Critical T
            if (rTCbub - rTdew < dblDeltaModel)
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5564", (rTCbub - rTdew).ToString("0.00"), dblDeltaModel.ToString("0.00"), (int)CMeasUnitSystem.eUNITS.ST);
                return;
            }

            //Approach from water
            dblDeltaModel = flCHK[12];
            if (wTo - rTdew < dblDeltaModel)
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5566", (wTo - rTdew).ToString("0.00"), dblDeltaModel.ToString("0.00"), (int)CMeasUnitSystem.eUNITS.ST);
                return;
            }

            //Max value of  superheating
            if (rDTsuph > flCHK[16])
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5565", rDTsuph.ToString("0.00"), flCHK[16].ToString("0.00"), (int)CMeasUnitSystem.eUNITS.ST);
                return;
            }

            //Max value of  superheating
            if (boCounterCurrent) 
            {
                dblDeltaModel = flCHK[8] * (wTi - rTdew);
            }
            else
            {
                dblDeltaModel = flCHK[8] * (wTo - rTdew);
            }
            if (rDTsuph > dblDeltaModel)
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5565", rDTsuph.ToString("0.00"), dblDeltaModel.ToString("0.00"), (int)CMeasUnitSystem.eUNITS.ST);
                return;
            }
       
            return;
        }

        /// <summary>
        /// Subroutine that gives a warning if the output conditions are anomalous
        /// </summary>
        /// <param name="wTi">Water temperature in</param>
        /// <param name="wTo">Water temperature out</param>
        /// <param name="rTdewCalc">Dew temperature of the refrigerant</param>
        /// <param name="rTbub">Bubble temperature</param>
        /// <param name="rDTsubc">Desired subcooling</param>
        /// <param name="rDTsuph">Desired superheating</param>
        /// <param name="rTCbub">Critical bubble temperature</param>
        /// <param name="flCHK">Check vector</param>
        /// <param name="boCounterCurrent">Counter-current flag</param>
        /// <param name="lngErr">Error code</param>
        /// <param name="sErrMsg">Error message</param>
        public static void CheckEvaporatorOutput(double wTi, double wTo, double rTdewCalc, double rTbub, double rDTsubc,
                                                double rDTsuph, double rTCbub, float[] flCHK,  bool boCounterCurrent, ref long lngErr, ref string sErrMsg)
        {
            double dblDeltaModel = 5;
            // flCHK[10] and flCHK[11] are used as the lower and upper bounds for the calculated
            // dew temperature.
            float flDTsubcMin = flCHK[10];
            float flDTsubcMax = flCHK[11];


            //Critical T
            if (rTdewCalc < flDTsubcMin)
            {
                // This method never sets lngErr and never returns early. Every check runs, and
                // each warning is formatted with the current sErrMsg passed in.
                sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0903", rTdewCalc.ToString("0.00"), flDTsubcMin.ToString("0.00"), (int)CMeasUnitSystem.eUNITS.T);
            }
            if (rTdewCalc > flDTsubcMax)
            {
                sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0904", rTdewCalc.ToString("0.00"), flDTsubcMax.ToString("0.00"), (int)CMeasUnitSystem.eUNITS.T);
            }
            if (rTCbub - rTdewCalc < dblDeltaModel)
            {
                sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0905", (rTCbub - rTdewCalc).ToString("0.00"), dblDeltaModel.ToString("0.00"), (int)CMeasUnitSystem.eUNITS.ST);
            }

            //Approach from water
            dblDeltaModel = flCHK[12];
            if (wTo - rTdewCalc < dblDeltaModel)
            {
                sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0906", (wTo - rTdewCalc).ToString("0.00"), dblDeltaModel.ToString("0.00"), (int)CMeasUnitSystem.eUNITS.ST);
            }

            //Max value of  superheating
            if (boCounterCurrent)
            {
                dblDeltaModel = flCHK[8] * (wTi - rTdewCalc);
            }
            else
            {
                dblDeltaModel = flCHK[8] * (wTo - rTdewCalc);
            }
            if (rDTsuph > dblDeltaModel)
            {
                sErrMsg = cExceptions.FormatMessage(sErrMsg, "W5565", rDTsuph.ToString("0.00"), dblDeltaModel.ToString("0.00"), (int)CMeasUnitSystem.eUNITS.ST);
            }

            return;
        }
        /// <summary>
        /// Function that calculates the evaporator configuration
        /// </summary>
        /// <param name="wNPasses">Water Circuit number</param>
        /// <param name="rNPasses">Refrigerant Circuit number</param>
        /// <param name="lngErr">Error code</param>
        /// <param name="sErrMsg">Error message</param>
        /// <returns></returns>
        public static int Get_EvaporatorConfiguration(double wNPasses, double rNPasses, ref long lngErr, ref string sErrMsg) 
        {
            int intConf = -1;
            // Rounding the difference to 3 decimals absorbs small floating-point noise. 1.0004
            // counts as 1, while 1.0006 does not.
            if (Math.Round(wNPasses - 1, 3) == 0)
            {
                // Codes: 0 is one water pass with one refrigerant pass, and 1 is one water pass
                // with more refrigerant passes. 2 and 3 are the same pairings for two water
                // passes. Fractional counts above the water count, such as 1.5, also select 1 or
                // 3.
                if (Math.Round(rNPasses - 1,3) == 0)
                {
                    intConf = 0;
                }
                else if (Math.Round(rNPasses - 1,3) > 0)
                {
                    intConf = 1;
                }
            }
            else if (Math.Round(wNPasses - 2,3) == 0)
            {
                if (Math.Round(rNPasses - 2,3) == 0)
                {
                    intConf = 2;
                }
                else if (Math.Round(rNPasses - 2,3) > 0)
                {
                    intConf = 3;
                }
            }
            else
            {
                // Any water pass count other than 1 or 2 is reported as error 500000.
                intConf = -1;
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5526", null, null, -999);
            }
            return intConf;
        }
    }

}
