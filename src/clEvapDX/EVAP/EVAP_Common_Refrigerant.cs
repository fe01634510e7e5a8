/*
 * Refrigerant-side steps of the rating. Calc_SH sizes the superheated zone by iterating the
 * evaporating pressure against the superheat drop, CalcEvapStartSQD finds where saturated flow
 * starts, and CalcRefNozIn evaluates the inlet nozzle. Small helpers check superheat, adjust the
 * dew temperature, weight evaporating against superheat contributions, and forward settings to the
 * property calculator. They share state through the tRPP object and the arrays passed by
 * MakeSQDRating, each writing fixed indexes that the caller reads back.
 */
using clDeclare;
using clShell;
using clTubes;
using clNozzle;
using System; 
using CLDBDLL;
using clUtilities;
using CLMeasUnitSystem;

namespace clEvapDX
{
    public partial class EvapDXRate
    {
        #region "Internal routines"

        private void Calc_SH(double SNoverS, double rDnozOUT, cRefData R, cBrineData w, cSHELLFlags tShFlag, cTUBESFlags tTFlag, cBUNDLEData tModel, cTUBEData tTube, cSHELLData tShell, cBAFFLEData tBaffle, cFluidPP twPP, cFluidPP tRPP, bool boCounterCurrent, bool boFinnedTube, double xQ, double Tdew, double wTuc, double FoulingI, double FoulingE, double[] dblSH, ref long lngErr, ref string sErrMsg, bool boEvDX = false)
        {
            cHTCData oHTCo = new cHTCData();
            double[] adblDp = new double[11];
            double dblV = -1E+35f;
            double dblDPshInTube = -1E+35f;
            double dblQsh = -1E+35f;
            double dblQmt = -1E+35f;
            double dblShEnd = -1E+35f;
            double dblTrif = -1E+35f;
            double dblLMTD_V1 = -1E+35f;
            double dblPev = -1E+35f;
            double dblPevNew = -1E+35f;
            double dblHsh = -1E+35f;
            double dblHv_1 = -1E+35f;
            double dblHsh_1 = -1E+35f;
            double dblMWtube = -1E+35f;
            double dblRMFR = 0.0;
            double dblHV = -1E+35f;
            double dblTchS = -1E+35f;
            double dblPstartDist = -1E+35f;
            double dblPx = -1E+35f;
            double dblTwPP = -1E+35f;
            double dblRG = -1E+35f;
            string sMyName = "Calc_SH";
            lngErr = 0;
            try
            {
                Utilities.InitArrayD(dblSH);
                // The mean of the fin base and tip diameters is used for the mass velocity, the
                // surface ratio and the pressure-drop call.
                double dblDiMe = (tTube.tIFIN.Dbase + tTube.tIFIN.Dtip) / 2;
                double dblST = cGeoUtil.Get_SurfaceRatio(tShell.Rsh, tShFlag.TubeDisposition, tTube.HeadAreaO, dblDiMe, tModel.NTT/tModel.NC);
                double dblSTIRB = tTube.SintM/tTube.SextM;
                // Brine reference temperature: the inlet for counter-current flow, otherwise wTuc,
                // which MakeSQDRating passes as the current brine outlet.
                if (boCounterCurrent)
                {
                    dblTwPP = w.Ti; //use shell inlet if countercurrent for property calcs
                }
                else
                {
                    dblTwPP = wTuc;
                }
                //Tis corresponds to Tdew
                var dblTwall = Tdew + R.DTsuph / 2 + dblTwPP;
                // The wall estimate is the mean of the refrigerant mid-superheat temperature and
                // the brine reference. For example, Tdew=3, DTsuph=5 and brine 12 give
                // (3+2.5+12)/2 = 8.75.
                dblTwall = dblTwall / 2;
                dblHsh = clShell.cShell.Get_HTCsh(tShFlag.HTCsh, w.VFR, System.Convert.ToDouble(w.lngCode), twPP, dblTwPP, dblTwall, w.NPasses, tShFlag.TubeDisposition, boFinnedTube, tTube, tShell, tModel, tBaffle, oHTCo, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }

                dblPev = tRPP.Pev;
                dblHv_1 = tRPP.shH;

                double dblTex = Tdew + R.DTsuph;
                dblPx = dblPev;
                dblPstartDist = dblPev;
                dblTchS = dblTex;
                // Vapour properties are averaged between the dew point and the superheated outlet.
                var dblROV_IN = (tRPP.dewROV + tRPP.shROV) / 2;
                var dblMUV_IN = (tRPP.dewMUV + tRPP.shMUV) / 2;
                var dblCTV_IN = (tRPP.dewCTV + tRPP.shCTV) / 2;
                var dblCPV_IN = (tRPP.dewCPV + tRPP.shCPV) / 2;
                // Mass flow is the duty over the enthalpy rise from Hi to shH; for example,
                // 100/(405-250) is about 0.645.
                dblRMFR = xQ / (dblHv_1 - R.Hi);
                dblMWtube = clUtilTherm.cUtilTherm.Get_rWMT(dblRMFR, tModel.NTT, tModel.NC, tModel.NC_ON, R.NPasses);
                dblRG = clUtilTherm.cUtilTherm.Get_Gt(dblMWtube, dblDiMe);
                dblHsh_1 = clTubes.cTubes.Get_HTCt1ph(tTFlag.HTCtSH, dblMWtube, dblROV_IN, dblCPV_IN, dblCTV_IN, dblMUV_IN, tTube.tIFIN.Dtip, tTube.tIFIN.Dbase, tTube.SintM, R.NPasses * tTube.Length, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }

                // Overall superheat coefficient, with the shell-side terms scaled by dblSTIRB and
                // a log conduction term on the fin-tip diameters.
                dblV = 1 / (1 / dblHsh_1 + FoulingI + dblSTIRB / dblHsh + dblSTIRB * FoulingE + tTube.SintM / (2 * System.Math.PI * tTube.ThCond) * System.Math.Log(tTube.tEFIN.Dtip / tTube.tIFIN.Dtip));
                int iLoops = 0;
                // Fixed-point loop on pressure: from the guess Px, get the superheat duty and
                // length, compute the in-tube drop, and set Px = Pev + drop. It stops when Px
                // changes by less than 0.015 percent, for at most 11 passes.
                do
                {
                    iLoops++;
                    dblHV = oPPClc.GetOnePP("HV", -1E+35f, dblPx, 1, 2, ref lngErr, ref sErrMsg);
                    // A superheat below 0.1 is treated as none, and negative duties are clamped to
                    // zero.
                    if (R.DTsuph < 0.1)
                    {
                        dblQsh = 0;
                    }
                    else
                    {
                        dblQsh = dblRMFR * (dblHv_1 - dblHV);
                        if (dblQsh < 0){ dblQsh = 0; }
                    }
                    dblTchS = oPPClc.GetOnePP("Tsat", -1E+35f, dblPx, 1, 2, ref lngErr, ref sErrMsg);
                    // Brine temperature after giving up the superheat duty. For example, 12 -
                    // 5/(0.002*1000*4.186) is about 11.40.
                    dblTrif = w.Ti - dblQsh / (w.VFR * twPP.ROL * twPP.CPL);
                    dblLMTD_V1 = clUtilTherm.cUtilTherm.CalcLMTD(w.Ti - dblTex, dblTrif - dblTchS, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    if (dblQsh == 0)
                    {
                        // With no superheat duty, a tiny length keeps the pressure-drop call away
                        // from zero.
                        dblShEnd = 0.001;
                    }
                    else
                    {
                        dblQmt = dblQsh / (dblV * dblLMTD_V1);
                        // Length per tube is the area over SintM and tubes per pass. Reaching
                        // Length - DeltaL is error W5509.
                        dblShEnd = dblQmt / tTube.SintM / (tModel.NTT / tModel.NC * tModel.NC_ON / R.NPasses);
                        if (dblShEnd >= (tTube.Length - tTube.DeltaL))
                        {
                            lngErr = 500000;
                            sErrMsg = cExceptions.FormatMessage("", "W5509", dblShEnd, tTube.Length);
                            return;
                        }
                    }

                    dblDPshInTube = clTubes.cDpTubes.Get_DpSH(dblMWtube, dblRMFR, tModel.NC_ON, dblDiMe, rDnozOUT, tTube.HPOr, tTube.tIFIN.Dtip, tTube.tIFIN.Dbase, dblShEnd, dblROV_IN, dblMUV_IN, tTFlag.DPsuph, dblST, SNoverS, adblDp, ref lngErr, ref sErrMsg, boEvDX);
                    if (lngErr > 0){ return; }

                    dblPevNew = dblPev + dblDPshInTube;
                    // dblPstartDist adds components [3] and [2] of the drop breakdown to Pev, and
                    // it becomes tRPP.Pot.
                    dblPstartDist = dblPev + adblDp[3] + adblDp[2];
                    if (100 * Math.Abs(dblPx - dblPevNew) / dblPevNew < 0.015){ break; }

                    dblPx = dblPevNew;
                } while (iLoops <= 10);

                if (iLoops > 10)
                {
                    sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0508");
                }

                // Result layout read by MakeSQDRating through dblB. The array must hold at least
                // 24 entries because index 23 is written.
                dblSH[0] = dblRMFR;
                dblSH[1] = dblRG;
                dblSH[2] = dblQsh;
                dblSH[3] = dblQmt;
                dblSH[4] = dblShEnd;
                dblSH[5] = dblDPshInTube;
                dblSH[6] = dblPev;
                dblSH[7] = dblTrif;
                dblSH[8] = dblV;
                dblSH[9] = dblLMTD_V1;
                dblSH[10] = dblHsh_1;
                dblSH[11] = dblHsh;
                dblSH[12] = dblHV;
                dblSH[13] = adblDp[2];
                dblSH[14] = adblDp[3];
                dblSH[15] = adblDp[1];
                dblSH[16] = adblDp[6];
                dblSH[17] = adblDp[5];
                dblSH[18] = adblDp[4];
                dblSH[21] = adblDp[7];
                dblSH[22] = adblDp[8];
                dblSH[23] = adblDp[9];
                // The saturation temperature at the superheat end is kept at least 0.01 above
                // Tdew.
                if (dblTchS - Tdew < 0){ dblTchS = Tdew + 0.01; }
                dblSH[19] = dblTchS;
                dblSH[20] = dblMWtube;
                tRPP.Poch = tRPP.Pev + adblDp[3];
                tRPP.TochD = oPPClc.GetOnePP("Tsat", -1E+35f, tRPP.Poch, 1, 2, ref lngErr, ref sErrMsg);
                tRPP.Pot = dblPstartDist;
                tRPP.TotD = oPPClc.GetOnePP("Tsat", -1E+35f, tRPP.Pot, 1, 2, ref lngErr, ref sErrMsg);
                tRPP.Tot = dblTex;
                // PevReal is the converged pressure, and Pstart is raised to it if lower.
                tRPP.PevReal = dblPevNew;
                if (tRPP.Pstart < dblPevNew)
                {
                    tRPP.Pstart = dblPevNew;
                }
            }
            catch (Exception exc)
            {
                cExceptions.ManageError(sMyName, exc, ref lngErr, ref sErrMsg);
            }
        }

        private static void InitializeBrinePhysProp(cFluidPP wPhysProp)
        {
            // Sets all five brine properties to the -1E+35 marker; MakeSQDRating overwrites them
            // only for brine code 9999.
            wPhysProp.CPL = -1E+35f;
            wPhysProp.CTL = -1E+35f;
            wPhysProp.ROL = -1E+35f;
            wPhysProp.MUL = -1E+35f;
            wPhysProp.Freeze = -1E+35f;
        }

        private static int Check_Geometry_Angle(int EquationFlag, double TubeDisposition_IN, string sMessageCode, ref long lngErr, ref string sErrMsg)
        {
            int iTubeDisposition = -1;
            string sMyName = "Check_Geometry_Angle";
            lngErr = 0;
            try
            {
                // The disposition is rounded to an integer. With EquationFlag 0 a value of 4 is
                // mapped to 1, and other values pass through.
                iTubeDisposition = Convert.ToInt32(TubeDisposition_IN);
                if (EquationFlag == 0 && Math.Round(TubeDisposition_IN - 4, 3) == 0)
                {
                    iTubeDisposition = 1;
                }

                return iTubeDisposition;
            }
            catch (Exception exc)
            {
                cExceptions.ManageError(sMyName, exc, ref lngErr, ref sErrMsg);
                return iTubeDisposition;
            }
        }

        /// <summary>
        /// It sets the fluid in pplib
        /// </summary>
        public void SetFluid(int iCode, float flConc, short shSide, ref long lngErr, ref string sErrMsg)
        {
            string sMyName = "SetFluid";
            try
            {
                // Resets lngErr, forwards to the shared oPPClc, and turns exceptions into lngErr
                // and sErrMsg.
                lngErr = 0;
                oPPClc.SetFluidPPLib(iCode, flConc, shSide, ref lngErr, ref sErrMsg);
            }
            catch (Exception exc)
            {
                cExceptions.ManageError(sMyName, exc, ref lngErr, ref sErrMsg);
            }
        }

        /// <summary>
        /// Set Working folder for pplib
        /// </summary>
        public void SetPPLWF(string sPath, ref long lngErr, ref string sErrMsg, string sDrive = "")
        {
            string sMyName = "SetPPLWF";
            try
            {
                // Same pattern as SetFluid, forwarding the folder and drive to the shared
                // calculator.
                lngErr = 0;
                oPPClc.SetWorkingFolderPPLIB(sPath, ref lngErr, ref sErrMsg, sDrive);
            }
            catch (Exception exc)
            {
                cExceptions.ManageError(sMyName, exc, ref lngErr, ref sErrMsg);
            }
        }

        /// <summary>
        /// It allows to locate the saturation conditions on the evaporator
        /// </summary>
        private void CalcEvapStartSQD(double DpSH, double DpSHdist, double Ltube, double ditube, double MWtube, cFluidPP tRPP, ref double[] Dp, ref double Xstart, ref double Tstart, ref long lngErr, ref string sErrMsg)
        {
            int iCont = -1;
            int iContP = -1;
            double dblDpRef_dist = -1E+35f;
            double dblDpRef_dist_net = -1E+35f;
            double dblHLdp = -1E+35f;
            double dblHVdp = -1E+35f;
            double dblMassFlux = -1E+35f;
            double dblL = -1E+35f;
            double dblROref = 69.0626401325753;
            double dblT0 = 0;
            double dblPeV = -1E+35f;
            double dblPdp = -1E+35f;
            double dblPx = -1E+35f;
            double dblROV = -1E+35f;
            double dblROL = -1E+35f;
            double dblMeanRO = -1E+35f;
            double dblRmean = -1E+35f;
            double dblXXo = -1E+35f;
            double dblRmean0 = -1E+35f;
            string sMyName = "CalcEvapStartSQD";
            lngErr = 0;

            // Mass flux per tube over the circular section of ditube. For example, 0.01 over
            // pi*0.01^2/4 gives about 127.3.
            dblMassFlux = MWtube / (System.Math.PI * System.Math.Pow(ditube, 2) / 4);
            // The start pressure is the evaporating pressure plus the superheat drop, and the
            // quality starts from tRPP.Xi.
            dblPdp = tRPP.Pev + DpSH;
            Xstart = tRPP.Xi;
            dblXXo = Xstart;
            try
            {
                dblPeV = oPPClc.GetOnePP("Psat", dblT0, -1E+35f, 1, 2, ref lngErr, ref sErrMsg);
                double dblROV0 = oPPClc.GetOnePP("DenV", -1E+35f, dblPeV, 1, 2, ref lngErr, ref sErrMsg);
                double dblROL0 = oPPClc.GetOnePP("DenL", -1E+35f, dblPeV, 0, 2, ref lngErr, ref sErrMsg);
                // The distribution drop is evaluated over half the tube length, with densities at
                // dblPdp held fixed through both loops.
                dblL = Ltube / 2;
                dblROL = oPPClc.GetOnePP("DenL", -1E+35f, dblPdp, 0, 2, ref lngErr, ref sErrMsg);
                dblROV = oPPClc.GetOnePP("DenV", -1E+35f, dblPdp, 1, 2, ref lngErr, ref sErrMsg);
                iCont = 0;
                // The outer loop converges the density ratio dblRmean within 1 percent, and the
                // inner loop converges the quality within 2.5 percent. Each runs at most 11 passes
                // and warns W0510 when exhausted.
                do
                {
                    iCont++;
                    iContP = 0;
                    do
                    {
                        iContP++;
                        dblMeanRO = 1 / (dblXXo / dblROV + (1 - dblXXo) / dblROL);
                        // dblRmean is dblROref divided by the current homogeneous density.
                        dblRmean = dblROref / dblMeanRO;
                        dblDpRef_dist = clTubes.cDpTubes.Get_DpRef_dist(dblMassFlux, dblL, tRPP.lngCode, dblRmean, ref lngErr, ref sErrMsg);
                        if (lngErr > 0){ return; }
                        // The superheat distribution part DpSHdist is removed before the net drop
                        // is added to the pressure.
                        dblDpRef_dist_net = dblDpRef_dist - DpSHdist;
                        dblPx = dblPdp + dblDpRef_dist_net;
                        dblHLdp = oPPClc.GetOnePP("HL", -1E+35f, dblPx, 0, 2, ref lngErr, ref sErrMsg);//evaluating at dp +Hev
                        dblHVdp = oPPClc.GetOnePP("HV", -1E+35f, dblPx, 1, 2, ref lngErr, ref sErrMsg);
                        Xstart = (tRPP.Hi - dblHLdp) / (dblHVdp - dblHLdp);
                        // A negative quality is floored to 0.01, which also keeps the next
                        // relative-change divisor nonzero.
                        if (Xstart < 0){ Xstart = 0.01; }
                        if ((100 * Math.Abs(Xstart - dblXXo) / dblXXo) < 2.5){ break; }
                        dblXXo = Xstart;
                    } while (iContP <= 10);
                    if (iContP > 10)
                    {
                        sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0510");
                    }
                    dblRmean0 = dblRmean;
                    dblMeanRO = 1 / (Xstart / dblROV + (1 - Xstart) / dblROL);
                    dblRmean = dblROref / dblMeanRO;
                    if ((100 * Math.Abs(dblRmean0 - dblRmean) / dblRmean) < 1)
                    {
                        break;
                    }
                    dblXXo = Xstart;
                } while (iCont <= 10);
                if (iCont > 10)
                {
                    sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0510");
                }
                // Results go to tRPP (Pstart, Tstart, Xstart), to Dp[0] as the net drop and to
                // Dp[12] as the gross drop. CalcDistributorIn reads Xstart and Dp[0] next.
                Tstart = oPPClc.GetOnePP("Tsat", -1E+35f, dblPx, Xstart, 2, ref lngErr, ref sErrMsg);
                tRPP.Pstart = dblPx;
                tRPP.Tstart = Tstart;
                tRPP.Xstart = Xstart;
                Dp[0] = dblDpRef_dist_net;
                Dp[12] = dblDpRef_dist;
            }
            catch (Exception exc)
            {
                cExceptions.ManageError(sMyName, exc, ref lngErr, ref sErrMsg);
            }
        }

        private double CheckTstartCrossing(double rTdew, double Tstart, double shTi, double shTo, ref bool boExit, bool boCounterCurrent = true)
        {
            // The default is to accept. The dew temperature is lowered by twice the overshoot when
            // Tstart reaches the brine outlet (counter-current) or the brine inlet. For example,
            // Tdew 3, Tstart 7.5 and To 7 give 2, with boExit false.
            boExit = true;
            if (boCounterCurrent == true){
                if (Tstart >= shTo){
                    rTdew = rTdew - 2 * Math.Abs(Tstart - shTo);
                    boExit = false;
                }
            }else{
                if (Tstart >= shTi){
                    rTdew = rTdew - 2 * Math.Abs(Tstart - shTi);
                    boExit = false;
                }
            }

            return rTdew;
        }

        private static void Get_EV_SH_Weigths(double SH_def, double SH_nom, ref double def_EV_W, ref double def_SH_W, ref double nom_EV_W, ref double nom_SH_W, ref long lngErr, ref string sErrMsg)
        {
            double dblMaxSH = 10;
            string sMyName = "Get_EV_SH_Weigths";
            try{
                lngErr = 0;
                // A superheat above 10 stops the run with W5565, and the ref weights keep their
                // previous values.
                if (SH_nom > dblMaxSH){
                    lngErr = 500000;
                    sErrMsg = cExceptions.FormatMessage("", "W5565", SH_nom, dblMaxSH);
                    return;
                }

                // Sixth-order polynomial in superheat. For example, 5 gives about 0.745
                // evaporating and 0.255 superheat weight, while 0 gives 1.0016 and -0.0016.
                def_EV_W = -0.00000691 * Math.Pow(SH_def, 6) + (0.000151774 * Math.Pow(SH_def, 5)) - (0.00084294 * Math.Pow(SH_def, 4)) - (0.000247312 * Math.Pow(SH_def, 3)) - 0.000454393 * Math.Pow(SH_def, 2) - (0.0107585 * SH_def) + 1.001633582;
                def_SH_W = 1 - def_EV_W;
                nom_EV_W = -0.00000691 * Math.Pow(SH_nom, 6) + (0.000151774 * Math.Pow(SH_nom, 5)) - (0.00084294 * Math.Pow(SH_nom, 4)) - (0.000247312 * Math.Pow(SH_nom, 3)) - 0.000454393 * Math.Pow(SH_nom, 2) - (0.0107585 * SH_nom) + 1.001633582;
                nom_SH_W = 1 - nom_EV_W;
            }
            catch (Exception exc){
                cExceptions.ManageError(sMyName, exc, ref lngErr, ref sErrMsg);
            }
        }

        private static bool DtSHCheck(bool boCC, double rTdew, double wTi, double wTo, double rDTsuph, double ff, ref long lngErr, ref string sErrMsg)
        {
            bool boReturn = true;
            double dblDTsmax = -1E+35f;

            // The allowed superheat is ff times the approach from the dew temperature to the brine
            // inlet (counter-current) or outlet. For example, ff 0.6, Ti 12 and Tdew 3 allow 5.4.
            if (boCC){
                dblDTsmax = ff * (wTi - rTdew);
            }else{
                dblDTsmax = ff * (wTo - rTdew);
            }

            // Only warning W0539 is added here; the caller turns a false result into an error.
            if (rDTsuph > dblDTsmax){
                sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0539", rDTsuph.ToString("0.00"), dblDTsmax.ToString("0.00"), System.Convert.ToInt16(CMeasUnitSystem.eUNITS.ST));
                boReturn = false;
            }

            return boReturn;
        }
        private void CalcRefNozIn(double Xi, double rM, double NC, double sRatioNoz, double DNoz, cFluidPP tRPP, double[] dblOUT, ref long lngErr, ref string sErrMsg)
        {
            double dblVelIN_refN = -1E+35f;
            double dblG = -1E+35f;
            double dblReIN_refN = -1E+35f;
            double dblMeanMU = -1E+35f;
            double dblMeanRO = -1E+35f;
            double dblROL = -1E+35f;
            double dblROV = -1E+35f;
            double dblMUL = -1E+35f;
            double flPinx = -1E+35f;
            lngErr = 0;
            //distributor out D=inNozzle
            dblG = rM / NC / (System.Math.PI * System.Math.Pow(DNoz, 2) / 4);
            // Mass velocity is per circuit over the nozzle area, and properties are read at Pstart
            // plus the distributor drop dblOUT[13].
            flPinx = tRPP.Pstart + dblOUT[13];
            dblROL = oPPClc.GetOnePP("DenL", -1E+35f, flPinx, 0, 2, ref lngErr, ref sErrMsg);
            dblROV = oPPClc.GetOnePP("DenV", -1E+35f, flPinx, 1, 2, ref lngErr, ref sErrMsg);
            // Both viscosities are divided by 1000 before use.
            dblMUL = oPPClc.GetOnePP("ViscL", -1E+35f, flPinx, 0, 2, ref lngErr, ref sErrMsg) / 1000;
            double dblMUV = oPPClc.GetOnePP("ViscV", -1E+35f, flPinx, 1, 2, ref lngErr, ref sErrMsg) / 1000;
            // The homogeneous mean density and viscosity at quality Xi give the velocity G/rho and
            // the Reynolds number G*D/mu.
            dblMeanRO = 1 / (Xi / dblROV + (1 - Xi) / dblROL);
            dblMeanMU = 1 / (Xi / dblMUV + (1 - Xi) / dblMUL);
            dblReIN_refN = dblG * DNoz / dblMeanMU;
            dblVelIN_refN = dblG / dblMeanRO;
            double dblDpIN_refN = clNozzle.cNozDp.Get_DP2ph_Expansion(Xi, dblROV, dblROL, sRatioNoz, dblG, ref lngErr, ref sErrMsg);
            if (lngErr > 0){ return; }
            // Writes indexes 1 to 4 of the caller's array; MakeSQDRating reports [1] to [3] as
            // flOUT[61] to flOUT[63].
            dblOUT[1] = dblDpIN_refN;
            dblOUT[2] = dblVelIN_refN;
            dblOUT[3] = dblReIN_refN;
            dblOUT[4] = dblG;
        }
        #endregion
    }
}
