/*
 * Checks and small helpers used around the rating: the refrigerant pressure-drop limits, the
 * freezing-point test, the minimum refrigerant mass velocity, copying input echoes into the output
 * array, and saturation-temperature conversions guarded by a critical-temperature test. Warnings
 * are appended to sErrMsg and leave lngErr untouched, while hard failures set lngErr to 500000 and
 * restart the message. The pressure helpers read and write the caller's drop array by fixed index,
 * so Get_DpREXPV and CheckDpHEX need [0] and [13] filled before they run.
 */
using CLDBDLL;
using clDeclare;
using CLMeasUnitSystem;
using clNozzle;
using clPhysProp;
using clShell;
using clTubes;
using clUtilities;
using System; 
using clUtilTherm;

namespace clEvapDX
{
    public partial class EvapDXRate
    {
        #region "Internal routines"
        private void CheckDpHEX(double[] DpR, double DpRSH, double DpRHEXChk, ref long lngErr, ref string sErrMsg)
        {
            double dpR_shinTUBE = -1E+35f;
            double dpRHEX = -1E+35f;
            double dpRDIST = DpR[0];
            dpR_shinTUBE = DpR[13];
            // The total refrigerant-side drop is the distribution drop [0], plus the superheat
            // drop DpRSH, plus the distributor drop [13]. For example, 20000+15000+30000 = 65000
            // against a 60000 limit adds warning W0901.
            dpRHEX = dpRDIST + DpRSH + dpR_shinTUBE;
            if (DpRHEXChk - dpRHEX < 0){
                sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0901", dpRHEX, DpRHEXChk, (int)CMeasUnitSystem.eUNITS.P);
            }
        }

        /// <summary>
        /// Gives DpR: the refrigerant pressure drop in the piping of the exp valve
        /// </summary>
        /// <param name="DpR">Refrigerant Pressure Drops gathered from other routines</param>
        /// <param name="TCbub">The condensing temperature</param>
        /// <param name="Pe">The saturation pressure in the evaporator</param>
        private void Get_DpREXPV(double[] DpR, double TCbub, double Pe, ref long lngErr, ref string sErrMsg)
        {
            double Pc = -1E+35f;
            double dblDpREXPV = -1E+35f;
            double dblDpRDIST = -1E+35f;
            double dblDpPIPE = -1E+35f;
            // The condensing pressure is the saturation pressure at TCbub.
            Pc = oPPClc.GetOnePP("Psat", TCbub, -1E+35f, 0, 2, ref lngErr, ref sErrMsg);
            double dbDpRtot = DpR[0];
            dblDpPIPE = DpR[13];
            dblDpRDIST = dbDpRtot + dblDpPIPE;
            // The pressure left for the expansion valve is the condensing pressure minus the
            // evaporating pressure minus drops [0] and [13]. For example, 1500000 - 400000 - 80000
            // = 1020000.
            dblDpREXPV = Pc - Pe - dblDpRDIST;
            // A negative result is error W5900, and the marker is stored. A positive result
            // smaller than the distributor drop only adds warning W0900.
            if (dblDpREXPV < 0){
                dblDpREXPV = -1E+35f;
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5900", null, null, -999);
            }
            else if ((dblDpREXPV - dblDpPIPE) < 0){
                sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0900", dblDpPIPE, dblDpREXPV);
            }
            // The result is written back into DpR[14] for the caller.
            DpR[14] = dblDpREXPV;
        }

        private void CompleteOutputData(bool boEvap, float[] flIN, float[] flOUT)
        {
            // Copies selected inputs into fixed output slots. The index pairs are positional, so
            // moving either side changes what readers of flOUT find.
            flOUT[131] = flIN[111];
            flOUT[132] = flIN[112];
            flOUT[134] = flIN[25];
            flOUT[135] = flIN[26];
            flOUT[136] = flIN[27];
            flOUT[137] = flIN[28];
            flOUT[138] = flIN[29];
            flOUT[139] = flIN[30];
            flOUT[140] = flIN[31];
            flOUT[141] = flIN[32];
            flOUT[142] = flIN[33];
            flOUT[143] = flIN[35];
            // boEvap decides the order in which flIN[37] and flIN[38] land in flOUT[144] and
            // flOUT[145].
            if (boEvap){
                flOUT[144] = flIN[37];
                flOUT[145] = flIN[38];
            }else{
                flOUT[144] = flIN[38];
                flOUT[145] = flIN[37];
            }
            flOUT[146] = flIN[39];
            flOUT[147] = flIN[40];
            flOUT[148] = flIN[41];
            flOUT[149] = flIN[44];
            flOUT[150] = flIN[45];
            flOUT[151] = flIN[46];
            flOUT[152] = flIN[48];
            flOUT[153] = flIN[51];
            flOUT[154] = flIN[52];
            flOUT[155] = flIN[53];
            flOUT[156] = flIN[54];
            flOUT[157] = flIN[55];
            flOUT[158] = flIN[56];
            flOUT[159] = flIN[57];
            flOUT[160] = flIN[58];
            flOUT[161] = flIN[59];
            flOUT[162] = flIN[60];
            flOUT[163] = flIN[61];
            flOUT[164] = flIN[62];
            flOUT[165] = flIN[63];
            flOUT[166] = flIN[64];
            flOUT[167] = flIN[65];
            flOUT[168] = flIN[66];
            flOUT[169] = flIN[67];
            flOUT[170] = flIN[68];
            flOUT[171] = flIN[69];
            flOUT[172] = flIN[70];
            flOUT[173] = flIN[71];
            flOUT[174] = flIN[72];
            flOUT[175] = flIN[73];
            flOUT[176] = flIN[74];
            flOUT[177] = flIN[75];
            flOUT[178] = flIN[76];
            flOUT[179] = flIN[77];
            flOUT[180] = flIN[78];
            flOUT[181] = flIN[79];
            flOUT[182] = flIN[81];
            flOUT[183] = flIN[82];
            flOUT[184] = flIN[83];
            flOUT[185] = flIN[87];
            flOUT[186] = flIN[89];
            flOUT[187] = flIN[90];
            flOUT[188] = flIN[91];
            flOUT[189] = flIN[92];
            flOUT[190] = flIN[93];
            flOUT[191] = flIN[94];
            flOUT[192] = flIN[95];
            flOUT[193] = flIN[96];
            flOUT[194] = flIN[99];
            flOUT[195] = flIN[102];
            flOUT[196] = flIN[103];
            flOUT[197] = flIN[105];
            flOUT[198] = flIN[106];
            flOUT[199] = flIN[107];
            flOUT[200] = flIN[108];
            flOUT[201] = flIN[109];
            flOUT[202] = flIN[110];
            flOUT[204] = flIN[125];
            //bottom
            flOUT[206] = flIN[100];
            flOUT[207] = flIN[101];
            //bottom(calculated)
            flOUT[208] = flIN[100] * flIN[105];

            // flIN[48] is also copied into flOUT[152].
            flOUT[210] = flIN[48];
            flOUT[211] = flIN[49];
            flOUT[212] = flIN[85];
            flOUT[213] = flIN[86];
            flOUT[215] = flIN[113];
            flOUT[216] = flIN[114];
            flOUT[217] = flIN[115];
        }

        private void CheckFreezingPoint(double Twall, long lngCode, double dblFP, bool boStopAll, ref long lngErr, ref string sErrMsg, bool boR1 = true, bool boR1Nom = true)
        {

            double dbFreezBrine = -1E+35f;
            // Code 9999 uses the caller's freezing point, rounded to single precision; other codes
            // look up "FP" at Twall.
            if (lngCode != 9999){
                dbFreezBrine = oPPClc.GetOnePP("FP", Twall, -1E+35f, 0, 1, ref lngErr, ref sErrMsg);
            }else{
                dbFreezBrine = System.Convert.ToSingle(dblFP);
            }

            // boStopAll and the two boR1 flags are passed through unchanged to decide how a failed
            // check is reported.
            clUtilTherm.cUtilTherm.CheckFreezPoint(Twall, dbFreezBrine, boStopAll, ref lngErr, ref sErrMsg, boR1, boR1Nom);
        }

        private void GetMinRefMassVelocity(bool boSQD, ref double Gmin, long RefCode, double Temp, double Dtube, int iUTube, ref long lngErr, ref string sErrMsg)
        {
            double GerrMin = -1E+35f;
            double dbCD1 = 0.85;
            double dblROv = -1E+35f;
            double dblROl = -1E+35f;

            // boSQD uses a cubic in Temp. For example, Temp=5 gives about 47.56, which is rounded
            // up to 48 at the end.
            if (boSQD)
            {
                GerrMin = -0.00010462 * Math.Pow(Temp, 3) + 0.01278804 * Math.Pow(Temp, 2) - 0.44313132 * Temp + 49.47250816; //-2%
            }
            else
            {
                // On the other path the coefficient is 0.9 for codes 145, 1000 and 1005, and 0.85
                // otherwise. Temp is raised to at least 20 before the densities are read.
                if (RefCode == 145 || RefCode == 1000 || RefCode == 1005)
                {
                    dbCD1 = 0.9;
                }
                else
                {
                    dbCD1 = 0.85;
                }
                if (Temp < 20)
                {
                    Temp = 20;
                }
                dblROv = oPPClc.GetOnePP("DenV", Temp, -1E+35f, 1, 2, ref lngErr, ref sErrMsg);
                dblROl = oPPClc.GetOnePP("DenL", Temp, -1E+35f, 0, 2, ref lngErr, ref sErrMsg);
                // Uses standard gravity 9.80665 and the liquid-vapour density difference at Temp.
                // A U-tube flag below 1 then scales the result by 0.82.
                GerrMin = 1.615 * Math.Pow(dbCD1, 2) * Math.Sqrt(dblROv * 9.80665f * Dtube * (dblROl - dblROv));
                if (iUTube < 1){
                    GerrMin = 0.82 * GerrMin;//New Procedure to determine the right refrigerant velocity for minimum U-TUBE oil amount
                }
            }

            // The result is rounded up to a whole number and returned through ref Gmin.
            Gmin = Math.Ceiling(GerrMin);
        }
		private double GetMinRefVelocity(double G, double ROV)
		{
			// Velocity is mass velocity over vapour density; for example, 48/16 = 3.
			return G/ROV;
		}
        /// <summary>
        /// It calculates the MEAN refrigerant temperature.
        /// </summary>
        /// <param name="boStartTe">
        /// If boStartTe it considers that the refrigerant temperatures are:Tsat=Tdew
        /// Otherwise it considers that Tdew=Tcond
        /// <para>
        /// It flows inverse.
        /// </para>
        /// <para>
        /// It starts with Tdew=Tcond
        /// </para>
        /// </param>
        /// <param name="flTDew">the dew temperature</param>
        /// <param name="flTMean">  "flTcb)/2"</param>
        /// <param name="flTCB">Tcond</param>
        public void CalculateMeanRefTemperature(bool boStartTe, ref float flTDew, ref float flTMean, ref float flTX, ref long lngErr, ref string sErrMsg, ref float flTCB, float flDTsubc = -1E+35f)
        {
            string sMyName = "CalculateMeanRefTemperature";
            double pe = -1E+35f;
            double dblHi = -1E+35f;
            double dblHv_1 = -1E+35f;
            double dblHl_1 = -1E+35f;
            double dblx = -1E+35f;
            double dblTsat = -1E+35f;
            double dblTC = -1E+35f;
            string sERRCode = "W5830";
            string sERRCode1 = "W5832";

            try
            {
                lngErr = 0;
                //TMean==(Tdew+TCond)/2
                if (boStartTe){
                    // boStartTe: finds the quality after expanding liquid at flTCB - flDTsubc down
                    // to the dew pressure. The saturation temperature at that quality becomes
                    // flTX, and the mean is (flTDew + flTX)/2.
                    pe = oPPClc.GetOnePP("Psat", flTDew, -1E+35f, 1, 2, ref lngErr, ref sErrMsg);
                    oPPClc.GetOnePP("Psat", flTCB, -1E+35f, 0, 2, ref lngErr, ref sErrMsg);
                    dblHi = oPPClc.GetOnePP("HL", flTCB - flDTsubc, -1E+35f, 0, 2, ref lngErr, ref sErrMsg);
                    dblHl_1 = oPPClc.GetOnePP("HL", -1E+35f, pe, 0, 2, ref lngErr, ref sErrMsg);
                    dblHv_1 = oPPClc.GetOnePP("HV", -1E+35f, pe, 1, 2, ref lngErr, ref sErrMsg);
                    dblx = (dblHi - dblHl_1) / (dblHv_1 - dblHl_1);
                    dblTsat = oPPClc.GetOnePP("Tsat", -1E+35f, pe, dblx, 2, ref lngErr, ref sErrMsg);
                    flTX = Convert.ToSingle(dblTsat);
                    flTMean = (flTDew + flTX) / 2;
                }
                else
                {
                    //TMean==(Tdew+TCond)/2
                    if (flTDew < -275){
                        //**********************************************
                        //Tcond-->Tdew
                        //***********************************************
                        if (!boCheckCritTemp(flTCB, sERRCode1, ref lngErr, ref sErrMsg)){ return; }
                        // A dew temperature below -275 counts as not given. After checking flTCB
                        // against the critical temperature, the dew temperature is derived from
                        // flTCB through their shared saturation pressure.
                        pe = oPPClc.GetOnePP("Psat", flTCB, -1E+35f, 0, 2, ref lngErr, ref sErrMsg);
                        dblTsat = oPPClc.GetOnePP("Tsat", -1E+35f, pe, 1, 2, ref lngErr, ref sErrMsg);
                        flTDew = Convert.ToSingle(dblTsat);
                    }
                    else
                    {
                        //**********************************************
                        //Tdew-->Tcond
                        //***********************************************
                        if (!boCheckCritTemp(flTDew, sERRCode, ref lngErr, ref sErrMsg)){ return; }
                        // Otherwise flTCB is derived from the dew temperature at the same
                        // pressure, after the critical-temperature check.
                        pe = oPPClc.GetOnePP("Psat", flTDew, -1E+35f, 1, 2, ref lngErr, ref sErrMsg);
                        dblTC = oPPClc.GetOnePP("Tsat", -1E+35f, pe, 0, 2, ref lngErr, ref sErrMsg);
                        flTCB = Convert.ToSingle(dblTC);
                    }
                    // The mean of the dew and condensing temperatures; for example, (2+4)/2 = 3.
                    flTMean = (flTDew + flTCB) / 2;
                }
            }
            catch (Exception exc)
            {
                cExceptions.ManageError(sMyName, exc, ref lngErr, ref sErrMsg);
            }
        }

        private bool boCheckCritTemp(double dblTsat, string sErrCode, ref long lngErr, ref string sErrMsg)
        {
            bool boReturn = true;

            // Fails when dblTsat is above the critical temperature after rounding the difference
            // to four decimals. It then sets error 500000 with the supplied code and returns
            // false.
            double dblCritTemp = oPPClc.GetOnePP("Tcrt", dblTsat, -1E+35f, 0, 2, ref lngErr, ref sErrMsg);
            if (Math.Round(dblTsat - dblCritTemp, 4) > 0)
            {
                boReturn = false;
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", sErrCode, dblTsat.ToString("0.00"), dblCritTemp.ToString("0.00"), (int)CMeasUnitSystem.eUNITS.T);
            }
            return boReturn;
        }

        #endregion
    }
}
