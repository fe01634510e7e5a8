/*
 * Rates an evaporator with refrigerant in the tubes and brine on the shell side, and offers two
 * energy-balance helpers. MakeSQDRating reads fluids, geometry and limits from flIN and
 * flCheckValue by fixed index and validates them. It then iterates on the refrigerant dew
 * temperature: each pass sizes the superheated zone, locates where saturated flow starts, adds
 * distributor and nozzle losses, and compares the computed duty with the nominal duty. Results go
 * into flOUT by fixed index. A positive lngErr stops a run at once, while warnings are appended to
 * sErrMsg and the run continues.
 */
using CLDBDLL;
using CLDistr;
using clNozzle;
using clShell;
using clTubes;
using clDeclare;
using clPhysProp;
using System; 
using System.Linq; 
using clUtilities;
using clUtilTherm;
using CLMeasUnitSystem;

namespace clEvapDX
{
    public partial class EvapDXRate
    {
        #region "Objects"
        public CMeasUnitSystem.eUNITS eUNITS;
        /// <summary>
        /// Property calculator shared by every method of this partial class. SetFluid and SetPPLWF
        /// forward their settings to this same instance, which the rating methods then query.
        /// </summary>
        cPProp oPPClc = new cPProp();
        /// <summary>
        /// Refrigerant state filled in place by BalanceTwoPh and MakeEvapRating through CalcTPh_E.
        /// Because it is a public field, each of those calls overwrites what the previous call left
        /// in it.
        /// </summary>
        public cFluidPP pRPP = new cFluidPP();
        /// <summary>
        /// Starts at the -1E+35 marker. MakeSQDRating replaces it from flIN[27] when that entry is
        /// not the marker, and a negative value forces iUse to 1. The field keeps its value between
        /// calls on the same instance.
        /// </summary>
        public double pRPPflag = -1E+35f;
        #endregion
        #region "Explicit Gui Independent Procedures"

        #region "BrineTemperature from Capacity: GUI independent"

        #region "For evaporators"

        /// <summary>
        /// The Ti:iCase=1, the To:iCase=2, the LFR:iCase=3, the CC:iCase=4
        /// </summary>
		public double BalanceSingPh(int iCase, float flRO, float flCP, int iCode, float flTi, float flTo, float flLFR, float flCC, short sSide, bool boEvap, ref long lngErr, ref string sErrMsg)
		{
			string sMyName = "BalanceSingPh";
			bool boExit = false;
			int iCont = -1;
			// -1E+35 marks an unset result. The caller gets it back if iCase is not 1 to 4, or if
			// the outer catch fires before any branch assigned a value.
			double dblReturn = -1E+35f;
			// iM sets the sign of the temperature change. It is +1 when boEvap is true, so the
			// fluid temperature falls from Ti to To; otherwise it is -1 and the temperature rises.
			int iM = 1;
            double[] adblRoCp = new double[1];
            float flTmean;
            float flTx;
            // The property iteration stops once the evaluation temperature moves by less than
            // dblTDeltaMax between passes, or once the counter passes iLoops.
            int iLoops = 50;
            double dblTDeltaMax = 0.1;
            try{
				lngErr = 0;
				if (boEvap == false){
					iM = -1;
				}

				switch (iCase){
					case 1:
						// Code 9999 means flRO and flCP come from the caller, so the balance is
						// solved directly. Example: To=7, CC=50000, LFR=0.002, RO=1000, CP=4186
						// gives 50000/8372 = 5.97, so Ti is about 12.97 when boEvap is true and
						// 1.03 otherwise.
						if (iCode == 9999){
							dblReturn = flTo + iM * flCC/(flLFR * flRO * flCP);
						}else{
							// Otherwise density and heat capacity depend on temperature. The loop
							// starts the evaluation point at To, fetches properties there and
							// recomputes Ti. It then moves the point to the new mean (Ti+To)/2 and
							// repeats until the point settles.
							flTx = flTo;
							flTmean = flTx;
							do {
								iCont++;
								// A failed property lookup is recorded in lngErr and sErrMsg, but
								// the loop still proceeds with the flRO and flCP values it already
								// held.
								try{
									oPPClc.CalcSPh(iCode, flTx, ref adblRoCp, sSide, ref lngErr, ref sErrMsg);
									flRO = Convert.ToSingle(adblRoCp[0]);
									flCP = Convert.ToSingle(adblRoCp[1]);
								}catch (Exception exc){
									cExceptions.ManageError(sMyName, exc, ref lngErr, ref sErrMsg);
								}
								dblReturn = flTo + iM * flCC/(flLFR * flRO * flCP);
								flTmean = (float)(dblReturn + flTo) / 2F;
								if (Math.Abs(flTmean - flTx) < dblTDeltaMax){
									boExit = true;
								}
								flTx = flTmean;
							} while ((!boExit) && (iCont <= iLoops));
							// Running out of passes only appends warning W0032; the last estimate
							// is still returned and lngErr is not raised here.
							if (iCont > iLoops){
								sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0032");
							}
						}
						break;
					case 2:
						// Mirror of case 1, solving for the outlet: To = Ti - iM*CC/(LFR*RO*CP).
						// With the example values above and Ti=12.97, this returns To = 7 again.
						if (iCode == 9999){
							dblReturn = flTi - iM * flCC/(flLFR * flRO * flCP);
						}else{
							// Resets the counter to 0 and clears the exit flag, so this branch
							// starts from its own loop state. Case 1 instead starts its counter
							// from -1.
							boExit = false;
							iCont = 0;
							// Properties are evaluated at the mean of the fixed Ti and the current
							// To estimate, starting from Ti itself.
							flTx = flTi;
							flTmean = flTx;
							do {
								iCont++;
								oPPClc.CalcSPh(iCode, flTx, ref adblRoCp, sSide, ref lngErr, ref sErrMsg);
								flRO = Convert.ToSingle(adblRoCp[0]);
								flCP = Convert.ToSingle(adblRoCp[1]);
								dblReturn = flTi - iM * flCC/(flLFR * flRO * flCP);
								flTmean = (float)(flTi + dblReturn) / 2F;
								if (Math.Abs(flTmean - flTx) < dblTDeltaMax){
									boExit = true;
								}
								flTx = flTmean;
							} while ((!boExit) && (iCont <= iLoops));
							if (iCont > iLoops){
								sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0032");
							}
						}
						break;
					case 3:
                        // For flow rate and capacity both temperatures are known, so properties
                        // are fetched once at their mean and no iteration is needed. With code
                        // 9999 the caller's flRO and flCP are used unchanged.
                        if (iCode != 9999){
                            flTmean = (float)(flTi + flTo) / 2F;
                            try{
                                oPPClc.CalcSPh(iCode, flTmean, ref adblRoCp, sSide, ref lngErr, ref sErrMsg);
                                flRO = Convert.ToSingle(adblRoCp[0]);
                                flCP = Convert.ToSingle(adblRoCp[1]);
							}catch (Exception exc){
								cExceptions.ManageError(sMyName, exc, ref lngErr, ref sErrMsg);
							}
						}
						// Example: CC=50000, RO=1000, CP=4186, Ti=12, To=7 gives
						// 50000/(1000*4186*5), about 0.00239. Math.Abs makes the result
						// independent of which end is warmer; Ti equal to To makes the divisor
						// zero.
						dblReturn = flCC/(flRO * flCP * Math.Abs(flTi - flTo));
						break;
					case 4:
						if (iCode != 9999){
                            flTmean = (float)(flTi + flTo) / 2F;
                            oPPClc.CalcSPh(iCode, flTmean, ref adblRoCp, sSide, ref lngErr, ref sErrMsg);
                            flRO = Convert.ToSingle(adblRoCp[0]);
                            flCP = Convert.ToSingle(adblRoCp[1]);
						}
						// Inverse of case 3: capacity = LFR*RO*CP*|Ti-To|. With LFR=0.00239 and
						// the values above, this returns about 50000.
						dblReturn = flLFR * flRO * flCP * Math.Abs(flTi - flTo);
						break;
				}

				return dblReturn;
			} catch (Exception exc){
				// Any exception is recorded through ManageError, and the current dblReturn
				// (possibly still the -1E+35 marker) is returned instead of rethrowing.
				cExceptions.ManageError(sMyName, exc, ref lngErr, ref sErrMsg);
				return dblReturn;
			}
        }

        /// <summary>
        /// Given a Manifold Temperature calculates the capacity for a two phase heat exchanger
        /// </summary>
        public double BalanceTwoPh(double dblRMFR, double dblTeDEW, double dblDTsupe, double dblTcBUB, double dblDTsubc, ref long lngErr, ref string sErrMsg)
        {
            double dblReturn;
            // Passed in the argument position where MakeSQDRating passes the inlet quality, here
            // set to the -1E+35 marker.
            double dblTi = -1E+35F;

            lngErr = 0;
            // Fills the shared pRPP field, which the next line reads. The state stays in pRPP
            // afterwards, so later readers of that field see it.
            oPPClc.CalcTPh_E(dblTeDEW, dblDTsupe, dblTcBUB, dblDTsubc, dblTi, 0, 0, pRPP, ref lngErr, ref sErrMsg, 1);
            // Capacity is the mass flow times the enthalpy difference between the superheated
            // outlet and the inlet; for example, 0.3*|405-250| = 46.5. The float conversion rounds
            // the value to single precision before it is returned as a double.
            dblReturn = Convert.ToSingle(dblRMFR * Math.Abs(pRPP.shH - pRPP.Hi));

            return dblReturn;
        }
        #endregion
        #endregion
        /// <summary>
        /// Calculates performances
        /// </summary>
        public void MakeSQDRating(float[] flIN, float[] flCheckValue, float[] flOUT, cFluidPP fluidPP, ref long lngErr, ref string sErrMsg)
        {
            // Selects the temperature-polynomial branch of GetMinRefMassVelocity and is passed to
            // Calc_SH as its last flag.
            bool boStartTe = true;
            // Receives Calc_SH results by index: [0] mass flow, [1] mass velocity, [2] superheat
            // duty, [3] superheat area, [4] superheat length, [7] brine temperature after the
            // superheat duty, [19] saturation temperature at the superheat end, [20] flow per
            // tube.
            double[] dblB = new double[25];
            // tRSH and tREV are both built from the caller's fluidPP. tRSH seeds the first pass,
            // while tREV is rebuilt and mutated by every later pass and by the helpers.
            cFluidPP tRSH = new cFluidPP(fluidPP);
            cFluidPP tREV = new cFluidPP(fluidPP);
            cFluidPP wPhysProp = new cFluidPP();
            cRefData R = new cRefData();
            cBrineData w = new cBrineData();
            cDpDataT tXs = new cDpDataT();
            CDistributor CDistDataF = new CDistributor();
            CDistributor CDistDataS = new CDistributor();
            CDistributor CDistDataT = new CDistributor();
            CDpData Dp = new CDpData();
            cNozzle tNozzle = new cNozzle();
            cNozzle tNozzleR = new cNozzle();
            CCFCoeff oOIL = new CCFCoeff();
            CCFCoeff oDIST = new CCFCoeff();
            cSHELLFlags tShFlag = new cSHELLFlags();
            cTUBESFlags tTFlag = new cTUBESFlags();
            cTUBEData tTube = new cTUBEData();
            cSHELLData tShell = new cSHELLData();
            cBUNDLEData tModel = new cBUNDLEData();
            cBAFFLEData tBaffle = new cBAFFLEData();
            cHTCData tHTC = new cHTCData();
            // Refrigerant pressure-drop and nozzle results shared by the helpers. CalcEvapStartSQD
            // writes [0] and [12], CalcDistributorIn writes [13], CalcRefNozIn writes [1] to [4],
            // and Get_DpREXPV writes [14]; CheckDpHEX reads [0] and [13].
            double[] dblRSH = new double[20];
            int iUse = -1;
            double dblTdewP = -1E+35f;
            double dblTDewStart = -1E+35f;
            double dblTo = -1E+35f;
            double dblQnom = -1E+35f;
            double dblQev = -1E+35f;
            double dblUev = -1E+35f;
            double dblUlmtd = -1E+35f;
            double dblUext = -1E+35f;
            double dblHTCiW = -1E+35f;
            double dblHTCeW = -1E+35f;
            double dblLMTDw = -1E+35f;
            double dblLMTD = -1E+35f;
            double dblHeatFlux = -1E+35f;
            double dblFoulE = -1E+35f;
            double dblFoulW = -1E+35f;
            double dblFoulR = -1E+35f;
            double dblLMTDev = -1E+35f;
            double dblLMTDcorr = -1E+35f;
            double dblFT = -1E+35f;
            double dblDTsh = -1E+35f;
            double dblDT1 = -1E+35f;
            double dblDT2 = -1E+35f;
            double dblArea = -1E+35f;
            double dblAreaEv = -1E+35f;
            double dblIntArea = -1E+35f;
            double dblSTIRB = -1E+35f;
            double dblTwMean = -1E+35f;
            double dblTwall = -1E+35f;
            double dblQcalc = -1E+35f;
            double dblRMFR = -1E+35f;
            double dblRMFRmin = -1E+35f;
            double dblRG = -1E+35f;
            double dblMWtube = -1E+35f;
            double dblXstart = -1E+35f;
            double dblTstart = -1E+35f;
            double dblXdi = -1E+35f;
            double dblNTTfactor = -1E+35f;
            double dblTref1 = -1E+35f;
            double dblTref2 = -1E+35f;
            double dblDPRp = -1E+35f;
            double dblFratio = -1E+35f;
            double dblCext = -1E+35f;
            double dblCdist = -1E+35f;
            double dblCoil = -1E+35f;
            double dblCtot = -1E+35f;
            bool boCC = true;
            bool boIsFinnedTube = false;
            double dblAreaSH = -1E+35f;
            double dblLsh = -1E+35f;
            double dblQsh = -1E+35f;
            double dblDPeSH = -1E+35f;
            double dblDPSHdist = -1E+35f;
            double dblTrif = -1E+35f;
            double dblTrif1 = -1E+35f;
            double dblHTCshSH = -1E+35f;
            double dblHTCtSH = -1E+35f;
            double dblHTCtSHb = -1E+35f;
            double dblUsh = -1E+35f;
            double dblLMTDsh = -1E+35f;
            double dblHTCsh = -1E+35f;
            double dblHTCev = -1E+35f;
            const bool boINOMINAL = false;
            double dblSRatioNoz = -1E+35f;
            double dblVmin = -1E+35f;
            double dblVminChk = -1E+35f;
            // Starting minimum mass velocity, replaced by GetMinRefMassVelocity before it is first
            // used.
            double dblRGmin = 55;
            double dblTratio1 = -1E+35f;
            double dblDefEvW = -1E+35f;
            double dblDefShW = -1E+35f;
            double dblNomEvW = -1E+35f;
            double dblNomShW = -1E+35f;
            // Reference superheat for the default evaporating/superheat weights returned by
            // Get_EV_SH_Weigths.
            double dblSHdef = 5;
            int iCont = -1;
            bool boExit;
            int iContW = -1;
            bool boExitW = false;
            int iContT = -1;
            bool boExitT = false;
            double dblZMAX = -1E+35f;
            double dblMaxXdew = -1E+35f;
            bool boMeanT = false;
            // History of the dew-temperature iteration, one slot per outer pass. The 25 slots
            // match the outer loop condition iCont < 25, so index iCont-1 never exceeds 24.
            double[] adblTdewP = new double[25];
            double[] adblTdew = new double[25];
            double[] adblDev = new double[25];
            double[] adblQ = new double[25];
            double dblTdewIn = -1E+35f;
            double dblTchS = -1E+35f;
            double dblTsh = -1E+35f;
            double dblOut225 = -1E+35f;
            double dblLMTDshP = -1E+35f;
            double dblLMTDevP = -1E+35f;
            double dblLMTDwP = -1E+35f;
            double dblLMTDshN = -1E+35f;
            double dblLMTDevN = -1E+35f;
            double dblLMTDwN = -1E+35f;
            double dblUP = -1E+35f;
            double dblUN = -1E+35f;
            double dblUdev = -1E+35f;
            double dblDpHEXChk = -1E+35f;
            double dblDpShellChk1 = -1E+35f;
            double dblDpShellChk2 = -1E+35f;
            double dblWVelRes = -1E+35f;
            double dblWVelChk = -1E+35f;

            string sMyName = "MakeSQDRating";
            lngErr = 0;
            try{
                // Outputs are cleared first, so an early return leaves only the entries written
                // before it.
                Utilities.InitArrayFl(flOUT);
                InitializeBrinePhysProp(wPhysProp);
                // Limits come from flCheckValue by index: [2] is the percent tolerance on duty,
                // [4] the tolerance of the wall-temperature loop, and [23] to [25] the
                // pressure-drop limits.
                double dblRMFRminRatio = flCheckValue[0];
                double dblRMFRmaxRatio = flCheckValue[1];
                dblZMAX = flCheckValue[2];
                dblMaxXdew = flCheckValue[4];
                dblDpShellChk1 = flCheckValue[23];
                dblDpShellChk2 = flCheckValue[25];
                dblDpHEXChk = flCheckValue[24];
                w.lngCode = System.Convert.ToInt32(flIN[1]);
                w.flConc = flIN[2];
                // Brine code 9999 takes properties directly from flIN[3] to flIN[7]. Other codes
                // leave them at the -1E+35 marker set just above.
                if (w.lngCode == 9999)
                {
                    wPhysProp.CPL = flIN[3];
                    wPhysProp.CTL = flIN[4];
                    wPhysProp.ROL = flIN[5];
                    wPhysProp.MUL = flIN[6];
                    wPhysProp.Freeze = flIN[7];
                }
                R.lngCode = System.Convert.ToInt32(flIN[8]);
                // The input is a percentage, so 3 becomes 0.03. A negative entry defaults to 0.01,
                // and flOUT[105] reports the value times 100.
                dblDPRp = flIN[9] / 100f;
                if (dblDPRp < 0)
                {
                    dblDPRp = 0.01;
                }
                dblFratio = flIN[10];//F_R_ASSIG
                // A negative entry defaults the ratio to 170.
                if (dblFratio < 0)
                {
                    dblFratio = 170.0;
                }
                dblQnom = flIN[11];
                w.Ti = flIN[12];
                w.To = flIN[13];
                dblFoulW = flIN[15];
                dblTdewIn = flIN[18];
                R.Tdew = dblTdewIn;
                R.DTsuph = flIN[19];
                R.TCbub = flIN[20];
                R.TCdew = flIN[171];
                R.DTsubc = flIN[21];
                R.Xi = flIN[22];
                dblFoulR = flIN[23];
                // flIN[27] and flIN[35] override pRPPflag and iUse only when they differ from the
                // -1E+35 marker. Rounding to three decimals makes the comparison tolerant of float
                // noise.
                if (Math.Round((double)(flIN[27] - -1E+35f), 3) != 0)
                {
                    pRPPflag = flIN[27];
                }
                if (Math.Round((double)(flIN[35] - -1E+35f), 3) != 0)
                {
                    iUse = System.Convert.ToInt16(flIN[35]);
                }
                // A negative flag, including the initial -1E+35, selects iUse = 1 whatever
                // flIN[35] held.
                if (pRPPflag < 0)
                {
                    iUse = 1;
                }

                // The first-pass refrigerant state comes from tRSH; from the second try on, the
                // loop recomputes it through tREV.
                R.Tbub = tRSH.bubT;
                R.Pev = tRSH.Pev;
                R.Xi = tRSH.Xi;
                R.Hi = tRSH.Hi;
                R.Hbub = tRSH.bubH;
                R.Hdew = tRSH.dewH;
                R.LH = tRSH.LH;

                flOUT[4] = Convert.ToSingle(dblQnom);
                flOUT[5] = flIN[14];
                flOUT[22] = Convert.ToSingle(w.To);
                flOUT[229] = Convert.ToSingle(R.Tdew);

                R.NPasses = flIN[44];
                w.NPasses = flIN[45];
                // The configuration code is derived from the brine and refrigerant pass counts. A
                // negative code or an error ends the run with only the few outputs above set.
                tShFlag.iConfiguration = CEDxRutility.Get_EvaporatorConfiguration(w.NPasses, R.NPasses, ref lngErr, ref sErrMsg);
                if (tShFlag.iConfiguration < 0){ return; }
                if (lngErr > 0){ return; }
                tShFlag.FlowType = System.Convert.ToInt16(flIN[26]);
                // boCC is true for counter-current flow. It later decides which brine end Tstart
                // is checked against, which end sets the mean wall temperature, and whether a
                // predicted dew temperature is computed.
                boCC = clUtilTherm.cUtilTherm.Get_FlowConfiguration(tShFlag.iConfiguration, tShFlag.FlowType);//Counter-current
                CEDxRutility.CheckEvaporatorData(w.Ti, w.To, R.Tdew, R.Tbub, R.DTsubc, R.DTsuph, R.TCbub, flCheckValue, boCC, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }
                // Freezing check at the mean of the mean brine temperature and the dew
                // temperature. For example, Ti=12, To=7, Tdew=3 gives (9.5+3)/2 = 6.25.
                CheckFreezingPoint(((w.Ti + w.To) / 2 + R.Tdew) / 2, w.lngCode, wPhysProp.Freeze, true, ref lngErr, ref sErrMsg, true, true);
                if (lngErr > 0){ return; }
                clUtilTherm.cUtilTherm.CheckMinTWall(w.To, R.Tdew, System.Convert.ToDouble(flCheckValue[14]), ref lngErr, ref sErrMsg, true);
                if (lngErr > 0){ return; }

                tShFlag.HTCsh = System.Convert.ToInt32(flIN[28]);//EshType
                tShFlag.DpShell = System.Convert.ToInt32(flIN[29]);//DpShellEq
                tTFlag.HTCtSH = flIN[32];//HTCtSh
                tTFlag.DPsuph = flIN[33];//DPSh
                tShFlag.TubeDisposition = Check_Geometry_Angle(tShFlag.HTCsh, System.Convert.ToDouble(flIN[51]), "W0540", ref lngErr, ref sErrMsg);//For Zukauskas and Amalfi allows only the classical angles (0 and 4, 2 and 6), the angle b.w. cross flow and the line connecting the nearest tube centers is 0,45,90
                if (lngErr > 0){ return; }
                tShFlag.UTube = System.Convert.ToInt16(flIN[52]);
                clShell.cShell.AssignModelData(tModel, flIN);
                tNozzle.Din = flIN[37];
                tNozzle.Dout = flIN[38];
                tNozzleR.Din = flIN[39];
                tNozzleR.Dout = flIN[40];
                tShell.Dsi = flIN[46];
                tShell.Rsh = flIN[47];
                tShell.Ltp = flIN[48];
                tShell.PLTpitch = flIN[49];
                // A negative PLTpitch asks Get_Pitchs to derive the pitches from the layout;
                // otherwise PPTpitch is set equal to Ltp.
                if (tShell.PLTpitch < 0)
                {
                    clShell.cBUNDLEGeo.Get_Pitchs(tShFlag.TubeDisposition, tShell.Ltp, tShell.PPTpitch, tShell.PLTpitch, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                }
                else
                {
                    tShell.PPTpitch = tShell.Ltp;
                }
                clTubes.cTubes.AssignTubeData(tTube, flIN);
                clShell.cShell.AssignBaffleData(tBaffle, flIN, boCC);
                tXs.SNoverS = flIN[41];
                // A negative SNoverS defaults to the nozzle outlet area over HeadAreaO; for
                // example, Dout=0.1 gives 0.00785/HeadAreaO.
                if (tXs.SNoverS < 0)
                {
                    tXs.SNoverS = System.Math.PI * System.Math.Pow(tNozzle.Dout, 2) / 4 / tTube.HeadAreaO;
                }
                dblCext = flIN[111];//Ext
                Dp.CorrectiveFactor = flIN[112];//SCorr
                if (Dp.CorrectiveFactor < 0){ Dp.CorrectiveFactor = 1; }
                CDistDataF.D = flIN[113];
                CDistDataS.D = flIN[114];
                CDistDataT.D = flIN[115];
                // Ratio of SintM to SextM, used later to turn the reported area into the heat-flux
                // basis.
                dblSTIRB = tTube.SintM/tTube.SextM;
                // dblArea uses SintM per unit length and is reported as flOUT[7]. dblIntArea uses
                // the perimeter of Dbase and is the area the duty equations multiply by.
                dblArea = CLDBDLL.cGeoUtil.CalculateTubesSurface(tTube.Length, tTube.DeltaL, tTube.SintM, tModel.NTT, tModel.NC, tModel.NC_ON);
                dblIntArea = CLDBDLL.cGeoUtil.CalculateTubesSurface(tTube.Length, tTube.DeltaL, System.Math.PI * tTube.tIFIN.Dbase, tModel.NTT, tModel.NC, tModel.NC_ON);//Internal surface area
                flOUT[1] = w.lngCode;
                flOUT[2] = w.flConc;
                flOUT[3] = R.lngCode;
                flOUT[6] = Convert.ToSingle(w.Ti);
                flOUT[7] = Convert.ToSingle(dblArea);
                flOUT[8] = Convert.ToSingle(R.DTsuph);
                flOUT[9] = Convert.ToSingle(R.TCbub);
                flOUT[228] = Convert.ToSingle(R.TCdew);
                flOUT[10] = Convert.ToSingle(R.DTsubc);
                flOUT[234] = flOUT[9] - flOUT[10];
                flOUT[11] = Convert.ToSingle(R.Xi);
                flOUT[12] = Convert.ToSingle(dblFoulW);
                flOUT[13] = Convert.ToSingle(dblFoulR);
                flOUT[105] = Convert.ToSingle(dblDPRp) * 100;
                flOUT[106] = Convert.ToSingle(dblFratio);
                clUtilTherm.cUtilTherm.CheckFoulingBrineSide(dblFoulW, dblRMFRminRatio, dblRMFRmaxRatio, ref lngErr, ref sErrMsg, false);
                if (lngErr > 0){ return; }

                // When the fouling inputs are negative, the brine side defaults to 1.8e-05 and the
                // refrigerant side to 1e-06. flOUT[12] and flOUT[13] already hold the raw inputs.
                dblFoulE = dblFoulW;
                if (dblFoulE < 0)
                {
                    dblFoulE = 1.8e-05;
                }
                if (dblFoulR < 0)
                {
                    dblFoulR = 1e-06;
                }

                double fct = 1.25;
                dblVminChk = flCheckValue[6];
				// The upper velocity limit is 1.25 times flCheckValue[7], or 20 when that product
				// is negative.
				dblTratio1 = fct * flCheckValue[7];
                if (dblTratio1 < 0){dblTratio1 = 20;}

                // Minimum mass velocity at the input dew temperature, converted to a velocity with
                // the dew-point vapour density in tREV.
                GetMinRefMassVelocity(boStartTe, ref dblRGmin, R.lngCode, R.Tdew, tTube.tIFIN.Dbase, tShFlag.UTube, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }
                dblVmin = GetMinRefVelocity(dblRGmin, tREV.dewROV);

                // Pre-check of refrigerant velocity using the nominal duty, with the flow
                // estimated as Qnom/(shH - Hi).
                clTubes.cTubes.CheckRefrigerantVelocity(dblQnom / (tREV.shH - R.Hi), tModel.NTT, R.NPasses, tModel.NC, tModel.NC_ON, tTube.tIFIN.Dtip, tTube.tIFIN.Dbase, tREV.dewROV, dblVmin, dblTratio1, ref lngErr, ref sErrMsg, true, 3);
                if (lngErr > 0){ return; }
                // Tubes count as finned when the external fin height is nonzero after rounding to
                // three decimals.
                boIsFinnedTube = Utilities.Iif<bool>(System.Math.Round(tTube.tEFIN.Height, 3, MidpointRounding.AwayFromZero) == 0, false, true);
                clShell.cShell.Get_GeoDataSh(tTube, tBaffle, tModel, tShell, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }

                w.VFR = flIN[14];
                dblWVelChk = flCheckValue[9];
                clShell.cShell.CheckShellFlowRate(w.VFR, ref dblWVelChk, ref dblWVelRes, w.lngCode, wPhysProp, tNozzleR, tModel.tGeo.Sm, (w.To + w.Ti) / 2, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }
                // Shell pressure drop at the mean brine temperature before the iteration. It is
                // computed again after convergence, this time with the final wall temperature.
                clShell.CDp.Get_DPSHELL(tShFlag.DpShell, w.VFR, w.lngCode, wPhysProp, (w.To + w.Ti) / 2, ((w.Ti + w.To) / 2 + R.Tdew) / 2, 1, w.NPasses, tShFlag.TubeDisposition, boIsFinnedTube, tTube, tShell, tModel, tBaffle, tNozzleR, Dp, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }
                clShell.CDp.CheckDpShell(Dp.Total, dblTwall, R.NPasses, ref lngErr, ref sErrMsg, true, dblDpShellChk2, dblDpShellChk1);
                if (lngErr > 0){ return; }

                // Outer loop: iterate the dew temperature until the computed duty lies within
                // dblZMAX percent of Qnom, for at most 25 passes.
                dblTDewStart = R.Tdew;
                iCont = 0;
                boExit = boINOMINAL;
                do
                {
                    iCont++;
                    // Each pass restarts from the nominal duty and the design brine outlet
                    // temperature.
                    dblQcalc = dblQnom;
                    dblTo = w.To;
                    iContT = 0;
                    // Inner loop: recompute the superheat zone and the start of saturation,
                    // lowering the dew temperature while Tstart reaches the brine end it faces.
                    // Warning W0535 is added once the counter exceeds five.
                    do
                    {
                        iContT++;
                        boExitT = true;
                        // The very first try reuses the state seeded from tRSH. Every later try
                        // rebuilds tREV from the current dew temperature and copies its saturation
                        // values into R.
                        if (iCont >= 2 || iContT >= 2)
                        {
                            oPPClc.CalcTPh_E(dblTDewStart, R.DTsuph, R.TCbub, R.DTsubc, System.Convert.ToDouble(flIN[22]), R.DPvap, R.DPsuph, tREV, ref lngErr, ref sErrMsg, iUse);
                            if (lngErr > 0){ return; }
                            R.Tbub = tREV.bubT;
                            R.Pev = tREV.Pev;
                            R.Xi = tREV.Xi;
                            R.Hi = tREV.Hi;
                            R.Hbub = tREV.bubH;
                            R.Hdew = tREV.dewH;
                            R.LH = tREV.LH;
                        }
                        Calc_SH(tXs.SNoverS, tNozzle.Dout, R, w, tShFlag, tTFlag, tModel, tTube, tShell, tBaffle, wPhysProp, tREV, boCC, boIsFinnedTube, dblQcalc, dblTDewStart, dblTo, dblFoulR, dblFoulE, dblB, ref lngErr, ref sErrMsg, boStartTe);
                        if (lngErr > 0){ return; }
                        dblRMFR = dblB[0];
                        dblRG = dblB[1];
                        dblQsh = dblB[2];
                        dblAreaSH = dblB[3];
                        dblLsh = dblB[4];
                        dblDPeSH = dblB[5];
                        dblDPSHdist = dblB[15];
                        dblTrif = dblB[7];
                        dblUsh = dblB[8];
                        dblLMTDsh = dblB[9];
                        dblHTCtSH = dblB[10];
                        // Rescales the superheat tube-side coefficient from the SintM basis to the
                        // Dbase perimeter by multiplying by SintM/(pi*Dbase).
                        dblHTCtSHb = dblB[10] * tTube.SintM / (System.Math.PI * tTube.tIFIN.Dbase);
                        dblHTCshSH = dblB[11];
                        dblTchS = dblB[19];
                        dblMWtube = dblB[20];
                        // The brine temperature at the superheat boundary from the first pass is
                        // kept, because the nominal-versus-predicted U comparison after the loop
                        // uses it.
                        if (iCont == 1)
                        {
                            dblTrif1 = dblTrif;
                        }
                        // Evaporating area is the tube length left after superheat over all
                        // passes, times SintM, times tubes per pass, scaled by NC_ON/NC. For
                        // example, 2 passes, Length 3, DeltaL 0.1 and Lsh 1 give a length of
                        // 2*2.9-1 = 4.8.
                        dblAreaEv = (R.NPasses * (tTube.Length - tTube.DeltaL) - dblLsh) * tTube.SintM * (tModel.NTT / R.NPasses) * tModel.NC_ON / tModel.NC;
                        // Finds the start quality and temperature of saturated flow and fills
                        // dblRSH[0] and [12], which the distributor step relies on.
                        CalcEvapStartSQD(dblDPeSH, dblDPSHdist, tTube.Length, tTube.tIFIN.Dbase, dblMWtube, tREV, ref dblRSH, ref dblXstart, ref dblTstart, ref lngErr, ref sErrMsg);
                        if (lngErr > 0){ return; }
                        // May lower dblTDewStart and clear boExitT, so the inner loop tries again.
                        dblTDewStart = CheckTstartCrossing(dblTDewStart, dblTstart, w.Ti, dblTo, ref boExitT, true);
                        tREV.dewT = dblTDewStart;
                        // Refreshes the tREV pressures: Poch adds dblB[14] to Pev, Pot adds
                        // dblB[14] and dblB[13], and each is converted back to a saturation
                        // temperature.
                        tREV.Pev = oPPClc.GetOnePP("Psat", dblTDewStart, -1E+35f, 1, 2, ref lngErr, ref sErrMsg);
                        tREV.Poch = tREV.Pev + dblB[14];
                        tREV.TochD = oPPClc.GetOnePP("Tsat", -1E+35f, tREV.Poch, 1, 2, ref lngErr, ref sErrMsg);
                        tREV.Pot = tREV.Pev + dblB[14] + dblB[13];
                        tREV.TotD = oPPClc.GetOnePP("Tsat", -1E+35f, tREV.Pot, 1, 2, ref lngErr, ref sErrMsg);
                        tREV.Tot = tREV.dewT + R.DTsuph;
                        // Keeps Pstart no lower than PevReal.
                        if (tREV.Pstart < tREV.PevReal)
                        {
                            tREV.Pstart = tREV.PevReal;
                        }
                    } while (!boExitT && iContT <= 5);
                    if (iContT > 5)
                    {
                        sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0535");
                    }
                    // End differences for the evaporating zone: brine at the superheat boundary
                    // against the saturation temperature there, and brine outlet against the start
                    // temperature.
                    dblLMTDev = clUtilTherm.cUtilTherm.CalcLMTD(dblTrif - dblTchS, dblTo - dblTstart, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    // The correction factor for the shell configuration scales this LMTD.
                    dblFT = clUtilTherm.cUtilTherm.Get_TFactor(tShFlag.iConfiguration, dblTrif, dblTo, dblTstart, dblTchS, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    dblLMTDcorr = dblLMTDev * dblFT;
                    // The weights split the evaporating and superheat contributions. Nominal
                    // weights come from R.DTsuph and default weights from dblSHdef; a superheat
                    // above 10 stops the run.
                    Get_EV_SH_Weigths(dblSHdef, R.DTsuph, ref dblDefEvW, ref dblDefShW, ref dblNomEvW, ref dblNomShW, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    dblHTCev = clTubes.cTubes.Get_HTCt_vap_SQD(tREV.lngCode, dblHTCtSHb, dblDefEvW, dblXstart, tTube.tIFIN.Dbase, dblMWtube, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    // Mean brine temperature over the evaporating zone: for counter-current flow
                    // from the superheat boundary to the outlet, otherwise from the inlet to the
                    // boundary.
                    dblTwMean = Utilities.Iif<double>(boCC, (dblTrif + dblTo) / 2, (w.Ti + dblTrif) / 2);
                    // The wall loop starts from half the corrected LMTD as the shell-side drop.
                    dblDTsh = dblLMTDcorr / 2;
                    // Order matters here: CalcDistributorIn needs tREV.Xstart and PevReal from the
                    // steps above, and it writes dblRSH[13], which CalcRefNozIn then adds to
                    // Pstart.
                    CalcDistributorIn(dblMWtube, CDistDataF, CDistDataS, CDistDataT, ref dblXdi, tREV, dblRSH, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    dblSRatioNoz = CLDBDLL.cGeoUtil.Get_SurfRatioNoz(tShell.Dsi, tBaffle.Hbw, tModel.NC, tNozzle.Din, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    CalcRefNozIn(dblXdi, dblRMFR, tModel.NC_ON, dblSRatioNoz, tNozzle.Din, tREV, dblRSH, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    // Tube-count correction (26/NTTxR)^0.1 - 1, which is zero when NTTxR is 26. It
                    // feeds the distributor factor.
                    dblNTTfactor = System.Math.Pow(26 / tModel.NTTxR, 0.1) - 1;
                    CEDxRutility.AssignDistCoeff(flIN, oDIST, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    dblCdist = CEDxRutility.Get_C_Dist(tTube.tIFIN.Dbase, dblMWtube, dblXdi, oDIST, dblNTTfactor, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    CEDxRutility.AssignOilCoeff(flIN, oOIL, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    dblCoil = CEDxRutility.Get_C_Oil(tTube.tIFIN.Dbase, dblMWtube, dblCdist, oOIL, dblDPRp, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    // The total correction is the product of the external, distributor and oil
                    // factors.
                    dblCtot = dblCext * dblCdist * dblCoil;
                    iContW = 0;
                    boExitW = false;
                    // Wall loop: set the wall temperature from the current shell-side drop,
                    // recompute the shell coefficient, derive a new drop, and stop when it changes
                    // by less than dblMaxXdew, for at most 11 passes.
                    do
                    {
                        iContW++;
                        dblTwall = dblTwMean - (dblLMTDcorr - dblDTsh);
                        dblHTCsh = clShell.cShell.Get_HTCsh(tShFlag.HTCsh, w.VFR, System.Convert.ToDouble(w.lngCode), wPhysProp, dblTwMean, dblTwall, w.NPasses, tShFlag.TubeDisposition, boIsFinnedTube, tTube, tShell, tModel, tBaffle, tHTC, ref lngErr, ref sErrMsg);
                        if (lngErr > 0){ return; }
                        // Overall coefficient on the Dbase basis: inside film, inside fouling,
                        // outside film and fouling scaled by Dbase/DEend, and the conduction term
                        // ln(Do/Di)/(2*pi*k).
                        dblUev = 1 / (1 / dblHTCev + dblFoulR + tTube.tIFIN.Dbase / tTube.DEend / dblHTCsh + tTube.tIFIN.Dbase / tTube.DEend * dblFoulE + tTube.tIFIN.Dbase / (2 * System.Math.PI * tTube.ThCond) * System.Math.Log(tTube.tEFIN.Dbase / tTube.tIFIN.Dbase));
                        // The shell-side share of the driving difference is proportional to U over
                        // the shell coefficient. For example, LMTD 4, U 1500 and h 6000 give 1.
                        double dblDTshNew = dblLMTDcorr * dblUev / dblHTCsh;
                        if (System.Math.Abs(dblDTshNew - dblDTsh) - dblMaxXdew < 0)
                        {
                            boExitW = true;
                        }
                        dblDTsh = dblDTshNew;
                    } while (!boExitW && iContW <= 10);
                    if (iContW > 10)
                    {
                        sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0535");
                    }
                    // Blends the evaporating and superheat values with the nominal weights. For
                    // example, weights 0.745 and 0.255 with LMTDs 4 and 6 give 4.51.
                    dblLMTDw = dblNomEvW * dblLMTDev + dblNomShW * dblLMTDsh;
                    dblHTCiW = dblNomEvW * dblHTCev + dblNomShW * dblHTCtSHb;
                    dblHTCeW = dblNomEvW * dblHTCsh + dblNomShW * dblHTCshSH;
                    // Computed duty is the blended overall coefficient times the internal area,
                    // the blended LMTD and dblCtot. It uses the same series resistances as dblUev,
                    // but with the external fin base diameter in the ratios.
                    dblQcalc = 1 / (1 / dblHTCiW + dblFoulR + tTube.tIFIN.Dbase / tTube.tEFIN.Dbase / dblHTCeW + tTube.tIFIN.Dbase / tTube.tEFIN.Dbase * dblFoulE + tTube.tIFIN.Dbase / (2 * System.Math.PI * tTube.ThCond) * System.Math.Log(tTube.tEFIN.Dbase / tTube.tIFIN.Dbase)) * dblIntArea * dblLMTDw * dblCtot;
                    dblQev = dblQcalc - dblQsh;
                    clTubes.cTubes.CheckRefrigerantMassVelocity(dblRG, dblRGmin, tREV.lngCode, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    // Converged when the duty is within dblZMAX percent of Qnom. For example,
                    // 101.5 against 100 is 1.5 percent, which passes a 2 percent tolerance.
                    if (100 * System.Math.Abs(dblQcalc - dblQnom) / dblQnom <= dblZMAX)
                    {
                        boExit = true;
                        dblTdewP = dblTDewStart;
                        break;
                    }
                    // Only counter-current flow gets a predicted dew temperature from the current
                    // U; otherwise dblTdewP keeps its previous value.
                    if (boCC)
                    {
                        dblLMTD = clUtilTherm.cUtilTherm.CalcLMTD(w.Ti - dblTDewStart, w.To - dblTstart, ref lngErr, ref sErrMsg);
                        if (lngErr > 0){ return; }
                        dblUlmtd = dblQcalc / (dblIntArea * dblLMTD);
                        dblTdewP = clUtilTherm.cUtilTherm.CalcTdew_Evap(dblQnom / dblIntArea, dblUlmtd, w.Ti, w.To, dblTDewStart, dblTstart, boCC);
                    }
                    // Records this pass, so CalcNextRefTemp can choose the next dew temperature
                    // from the history of deviations.
                    adblTdew[iCont - 1] = dblTDewStart;
                    adblDev[iCont - 1] = 100 * (dblQcalc - dblQnom) / dblQnom;
                    adblTdewP[iCont - 1] = dblTdewP;
                    adblQ[iCont - 1] = dblQcalc;
                    dblTDewStart = clUtilTherm.cUtilTherm.CalcNextRefTemp(iCont - 1, adblTdew, adblDev, dblTdewP);
                    // A superheat larger than the allowed fraction of the approach stops the run
                    // with error W5545, which replaces any earlier message.
                    if (!DtSHCheck(boCC, dblTDewStart, w.Ti, w.To, R.DTsuph, System.Convert.ToDouble(flCheckValue[8]), ref lngErr, ref sErrMsg))
                    {
                        lngErr = 500000;
                        sErrMsg = cExceptions.FormatMessage("", "W5545");
                        return;
                    }
                } while (!boExit && iCont < 25);

                if (boStartTe)
                {
                    // Re-evaluates the minimum velocity at the final saturation temperature after
                    // superheat, ahead of the closing checks.
                    GetMinRefMassVelocity(boStartTe, ref dblRGmin, R.lngCode, dblTchS, tTube.tIFIN.Dbase, tShFlag.UTube, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    dblVmin = GetMinRefVelocity(dblRGmin, tREV.dewROV);
                }
                // The post-checks use the converged duty for the flow estimate instead of Qnom.
                clTubes.cTubes.CheckRefrigerantVelocity(dblQcalc / (tREV.shH - R.Hi), tModel.NTT, R.NPasses, tModel.NC, tModel.NC_ON, tTube.tIFIN.Dtip, tTube.tIFIN.Dbase, tREV.dewROV, dblVmin, dblTratio1, ref lngErr, ref sErrMsg, false, 3);
                if (lngErr > 0){ return; }
                clNozzle.CNozCalc.CheckNozVelocity(dblQcalc / (tREV.shH - R.Hi), tModel.NC, tModel.NC_ON, tNozzle.Dout, tREV.shROV, 0, dblTratio1, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }
                // Needs dblRSH[0] and [13] filled by the loop; Get_DpREXPV then writes dblRSH[14].
                CheckDpHEX(dblRSH, dblDPeSH, dblDpHEXChk, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }
                Get_DpREXPV(dblRSH, R.TCbub, tREV.PevReal, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }
                CEDxRutility.CheckEvaporatorOutput(w.Ti, w.To, dblTdewP, R.Tbub, R.DTsubc, R.DTsuph, R.TCbub, flCheckValue, boCC, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }
                CheckFreezingPoint(((w.Ti + w.To) / 2 + dblTdewP) / 2, w.lngCode, wPhysProp.Freeze, false, ref lngErr, ref sErrMsg, false, false);
                if (lngErr > 0){ return; }
                clUtilTherm.cUtilTherm.CheckMinTWall(w.To, dblTdewP, System.Convert.ToDouble(flCheckValue[14]), ref lngErr, ref sErrMsg, false);
                if (lngErr > 0){ return; }

                // Runs only when an input dew temperature was given; the -1E+35 marker fails this
                // test. It compares the U needed at the predicted dew temperature with the U
                // needed at the input one, and dblUdev is their percent difference.
                if (dblTdewIn + 273.15 > 0)
                {
                    dblTsh = R.Tdew + R.DTsuph;
                    dblLMTDshP = clUtilTherm.cUtilTherm.CalcLMTD(w.Ti - (dblTdewP + R.DTsuph), dblTrif1 - dblTdewP, ref lngErr, ref sErrMsg);
                    if (lngErr != 0){ return; }
                    dblLMTDevP = clUtilTherm.cUtilTherm.CalcLMTD(dblTrif1 - dblTdewP, w.To - dblTdewP, ref lngErr, ref sErrMsg);
                    if (lngErr != 0){ return; }
                    dblLMTDwP = dblNomEvW * dblLMTDevP + dblNomShW * dblLMTDshP;
                    dblUP = dblQnom / (dblIntArea * dblLMTDwP * dblCtot);
                    dblLMTDshN = clUtilTherm.cUtilTherm.CalcLMTD(w.Ti - dblTsh, dblTrif1 - R.Tdew, ref lngErr, ref sErrMsg);
                    if (lngErr != 0){ return; }
                    dblLMTDevN = clUtilTherm.cUtilTherm.CalcLMTD(dblTrif1 - R.Tdew, w.To - R.Tdew, ref lngErr, ref sErrMsg);
                    if (lngErr != 0){ return; }
                    dblLMTDwN = dblNomEvW * dblLMTDevN + dblNomShW * dblLMTDshN;
                    dblUN = dblQnom / (dblIntArea * dblLMTDwN * dblCtot);
                    dblUdev = (dblUP / dblUN - 1) * 100;
                }
                else
                {
                    dblUdev = -1E+35f;
                }
                // The loop used all 25 passes. A last deviation within twice the tolerance is
                // accepted with warning W0536; anything larger is error W5545.
                if (iCont > 24)
                {
                    if (System.Math.Abs(adblDev[iCont - 1]) <= 2 * dblZMAX)
                    {
                        sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0536");
                    }
                    else
                    {
                        lngErr = 500000;
                        sErrMsg = cExceptions.FormatMessage("", "W5545");
                        return;
                    }
                }
                flOUT[14] = Convert.ToSingle(dblQsh);
                flOUT[15] = Convert.ToSingle(dblUsh);
                flOUT[16] = Convert.ToSingle(dblLMTDsh);
                flOUT[17] = Convert.ToSingle(dblAreaSH);
                flOUT[18] = Convert.ToSingle(dblLsh);
                flOUT[19] = Convert.ToSingle(dblTrif);
                flOUT[20] = Convert.ToSingle(dblHTCshSH);
                flOUT[21] = Convert.ToSingle(dblHTCtSH);
                flOUT[23] = Convert.ToSingle((dblTo + w.Ti) / 2);
                flOUT[24] = Convert.ToSingle(dblLMTDcorr);
                flOUT[25] = Convert.ToSingle(dblFT);
                flOUT[26] = Convert.ToSingle(dblTwall);
                flOUT[46] = Convert.ToSingle(dblDPeSH);
                flOUT[47] = Convert.ToSingle(dblB[15]);
                flOUT[48] = Convert.ToSingle(dblB[13]);
                flOUT[49] = Convert.ToSingle(dblB[14]);
                flOUT[50] = Convert.ToSingle(dblB[16]);
                flOUT[51] = Convert.ToSingle(dblB[17]);
                flOUT[52] = Convert.ToSingle(dblB[23]);
                flOUT[53] = Convert.ToSingle(dblRSH[0]);
                flOUT[54] = Convert.ToSingle(dblRSH[5] + dblRSH[6] + dblRSH[7] + dblRSH[8] + dblRSH[9]);
                flOUT[55] = Convert.ToSingle(dblRSH[10]);
                flOUT[56] = Convert.ToSingle(dblRSH[11]);
                flOUT[57] = Convert.ToSingle(dblRSH[12]);
                flOUT[58] = Convert.ToSingle(dblRG / tREV.dewROV);
                flOUT[59] = Convert.ToSingle(dblRSH[13]);
                flOUT[60] = Convert.ToSingle(tREV.Xdi);
                flOUT[61] = Convert.ToSingle(dblRSH[1]);
                flOUT[62] = Convert.ToSingle(dblRSH[2]);
                flOUT[63] = Convert.ToSingle(dblRSH[3]);
                flOUT[64] = Convert.ToSingle(dblDPeSH + dblRSH[0] + dblRSH[13]);
                flOUT[65] = Convert.ToSingle(dblRSH[14]);
                flOUT[66] = Convert.ToSingle(dblHTCsh);
                flOUT[67] = Convert.ToSingle(dblHTCev);
                flOUT[69] = Convert.ToSingle(dblUev);
                flOUT[70] = Convert.ToSingle(dblAreaEv);
                flOUT[71] = Convert.ToSingle(dblQev);
                flOUT[72] = Convert.ToSingle(dblXstart);
                flOUT[73] = Convert.ToSingle(dblTstart);
                flOUT[74] = Convert.ToSingle(dblTdewP);
                flOUT[75] = Convert.ToSingle(dblQcalc);
                flOUT[76] = Convert.ToSingle(100 * (dblQcalc - dblQnom) / dblQnom);
                // With boMeanT set, both reference temperatures become the mean of the dew and
                // start temperatures; otherwise the dew and start temperatures are used
                // separately.
                if (boMeanT)
                {
                    dblTref1 = (dblTdewP + dblTstart) / 2;
                    dblTref2 = dblTref1;
                }
                else
                {
                    dblTref1 = dblTdewP;
                    dblTref2 = dblTstart;
                }
                // The end differences for the overall LMTD pair the refrigerant references with
                // the brine ends according to boCC.
                clUtilTherm.cUtilTherm.CalculateDT(boCC, dblTref1, w.To, dblTref2, w.Ti, ref dblDT1, ref dblDT2, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }
                dblLMTD = clUtilTherm.cUtilTherm.CalcLMTD(dblDT1, dblDT2, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }
                dblUlmtd = dblQcalc / (dblIntArea * dblLMTD);
                flOUT[77] = Convert.ToSingle(dblLMTD);
                flOUT[78] = Convert.ToSingle(dblUlmtd);
                flOUT[79] = Convert.ToSingle(tREV.TotD);
                flOUT[80] = Convert.ToSingle(tREV.TochD);
                flOUT[81] = Convert.ToSingle(tREV.To);
                flOUT[82] = Convert.ToSingle(dblTchS);
                flOUT[84] = Convert.ToSingle(tREV.Pev);
                flOUT[85] = Convert.ToSingle(tREV.Poch);
                flOUT[86] = Convert.ToSingle(tREV.Pot);
                flOUT[87] = Convert.ToSingle(tREV.PevReal);
                flOUT[110] = Convert.ToSingle(tREV.Pdi);
                flOUT[111] = Convert.ToSingle(tREV.Tdi);
                flOUT[92] = Convert.ToSingle(dblRMFR);
                flOUT[93] = Convert.ToSingle(dblRG);
                flOUT[94] = Convert.ToSingle(clUtilTherm.cUtilTherm.Get_Gt(dblMWtube, tTube.tIFIN.Dbase));
                flOUT[95] = Convert.ToSingle(CDistDataF.G);
                flOUT[96] = Convert.ToSingle(CDistDataS.G);
                flOUT[97] = Convert.ToSingle(CDistDataT.G);
                // Heat flux is the nominal duty over flOUT[7] divided by dblSTIRB.
                dblHeatFlux = dblQnom / (flOUT[7] / dblSTIRB);
                flOUT[99] = Convert.ToSingle(dblHeatFlux);
                dblRMFRmin = clTubes.cTubes.Get_RMFRminG(dblRGmin, tTube.tIFIN.Dbase, tModel.NTT, tModel.NC_ON);
                flOUT[100] = Convert.ToSingle(dblRMFRmin);
                flOUT[102] = Convert.ToSingle(dblNomEvW);
                flOUT[103] = Convert.ToSingle(dblNomShW);
                // The velocity in flOUT[58] is compared, rounded to two decimals, with the lower
                // limit and with dblTratio1. Both comparisons only add warnings.
                if (System.Math.Round(flOUT[58] - dblVminChk, 2) < 0)
                {
                    sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0575", flOUT[58].ToString("0.00"), dblVminChk.ToString("0.00"), (int)CMeasUnitSystem.eUNITS.VEL);
                }
                if (System.Math.Round(flOUT[58] - dblTratio1, 2) > 0)
                {
                    sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0576", flOUT[58].ToString("0.00"), dblTratio1.ToString("0.00"), (int)CMeasUnitSystem.eUNITS.VEL);
                }
                flOUT[125] = Convert.ToSingle(tHTC.Lq_Jtot);
                flOUT[126] = Convert.ToSingle(tHTC.Lq_Jw);
                flOUT[127] = Convert.ToSingle(dblCdist);
                flOUT[128] = Convert.ToSingle(dblCoil);
                flOUT[129] = Convert.ToSingle(dblCext);
                // boINOMINAL is the constant false, so the shell pressure drop is recomputed here,
                // now at the converged wall temperature, before its outputs are written.
                if (!boINOMINAL)
                {
                    clShell.CDp.Get_DPSHELL(tShFlag.DpShell, w.VFR, w.lngCode, wPhysProp, (dblTo + w.Ti) / 2, dblTwall, 1, w.NPasses, tShFlag.TubeDisposition, boIsFinnedTube, tTube, tShell, tModel, tBaffle, tNozzleR, Dp, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    clShell.CDp.CheckDpShell(Dp.Total, dblTwall, R.NPasses, ref lngErr, ref sErrMsg, false, -1E+35f, -1E+35f);
                    if (lngErr > 0){ return; }
                    clUtilTherm.cUtilTherm.CheckReynoldsN(Dp.ShellREs, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                    flOUT[27] = Convert.ToSingle(Dp.ShellwG);
                    flOUT[28] = Convert.ToSingle(Dp.ShellVs);
                    flOUT[29] = Convert.ToSingle(Dp.ShellREs);
                    flOUT[30] = Convert.ToSingle(tNozzleR.GMax);
                    flOUT[32] = Convert.ToSingle(tNozzleR.velIn);
                    flOUT[33] = Convert.ToSingle(tNozzleR.REYin);
                    flOUT[34] = Convert.ToSingle(tNozzleR.velOut);
                    flOUT[35] = Convert.ToSingle(tNozzleR.REYout);
                    flOUT[36] = Convert.ToSingle(Dp.ShellVw);
                    flOUT[37] = Convert.ToSingle(Dp.ShellwGw);
                    flOUT[38] = Convert.ToSingle(Dp.NozzleIN);
                    flOUT[39] = Convert.ToSingle(Dp.NozzleOUT);
                    flOUT[40] = Convert.ToSingle(Dp.ShellC + Dp.ShellE);
                    flOUT[41] = Convert.ToSingle(Dp.ShellW);
                    flOUT[42] = Convert.ToSingle(Dp.Bend);
                    flOUT[43] = Convert.ToSingle(Dp.Shell);
                    flOUT[45] = Convert.ToSingle(Dp.Total);
                    flOUT[108] = Convert.ToSingle(dblWVelChk);
                    flOUT[230] = Convert.ToSingle(dblWVelRes);
                }
                flOUT[88] = Convert.ToSingle(wPhysProp.CPL);
                flOUT[89] = Convert.ToSingle(wPhysProp.CTL);
                flOUT[90] = Convert.ToSingle(wPhysProp.ROL);
                flOUT[91] = Convert.ToSingle(wPhysProp.MUL);
                flOUT[223] = Convert.ToSingle(wPhysProp.Freeze);
                // CompleteOutputData must run before flOUT[221] is set, because FromInt2ExtSurface
                // reads flOUT[159] and flOUT[171], which CompleteOutputData fills from flIN[57]
                // and flIN[69].
                CompleteOutputData(true, flIN, flOUT);
                flOUT[221] = clTubes.cTUBEGeo.FromInt2ExtSurface(flOUT[7], flOUT[159], flOUT[171]);
                // The U on the external basis uses the converted surface and the final LMTD.
                dblUext = dblQcalc / (flOUT[221] * dblLMTD);
                flOUT[232] = Convert.ToSingle(dblUext);
                flOUT[225] = Convert.ToSingle(dblOut225);
                flOUT[226] = Convert.ToSingle(dblUdev);
            }
            catch (Exception exc)
            {
                // Exceptions are recorded in lngErr and sErrMsg instead of propagating; flOUT
                // keeps whatever had been written.
                cExceptions.ManageError(sMyName, exc, ref lngErr, ref sErrMsg);
            }
        }

        /// <summary>
        /// Prepares the input and output data for the evaporator rating
        /// </summary>
        public void MakeEvapRating(float[] flIN, float[] flOUT, ref long lngErr, ref string sErrMsg)
        {
            double[] dblSH = new double[21];
            cFluidPP wPhysProp = new cFluidPP();
            cRefData R = new cRefData();
            cBrineData w = new cBrineData();
            cDpDataT tXs = new cDpDataT();
            cNozzle tNozzle = new cNozzle();
            cSHELLFlags tShFlag = new cSHELLFlags();
            cTUBESFlags tTFlag = new cTUBESFlags();
            cTUBEData tTube = new cTUBEData();
            cSHELLData tShell = new cSHELLData();
            cBUNDLEData tModel = new cBUNDLEData();
            cBAFFLEData tBaffle = new cBAFFLEData();
            double dblQnom = -1E+35f;
            double dblFoulW = -1E+35f;
            double dblFoulR = -1E+35f;
            bool boCC = true;
            double dblQsh = -1E+35f;
            double dblUsh = -1E+35f;
            double dblTdew1;
            double dblTdew2;
            // Approach used only when no dew temperature is supplied.
            double dblDTapproach = 0.5;
            string sMyName = "MakeEvapRating";
            lngErr = 0;
            try
            {
                Utilities.InitArrayFl(flOUT);
                InitializeBrinePhysProp(wPhysProp);
                w.lngCode = System.Convert.ToInt32(flIN[1]);
                w.flConc = flIN[2];
                if (w.lngCode == 9999)
                {
                    wPhysProp.CPL = flIN[3];
                    wPhysProp.CTL = flIN[4];
                    wPhysProp.ROL = flIN[5];
                    wPhysProp.MUL = flIN[6];
                    wPhysProp.Freeze = flIN[7];
                }
                R.lngCode = System.Convert.ToInt32(flIN[8]);
                dblQnom = flIN[11];
                w.Ti = flIN[12];
                w.To = flIN[13];
                dblFoulW = flIN[15];
                R.Tdew = flIN[18];
                R.DTsuph = flIN[19];
                R.TCbub = flIN[20];
                R.DTsubc = flIN[21];
                R.Xi = flIN[22];
                dblFoulR = flIN[23];
                // When flIN[18] is the -1E+35 marker, the dew temperature is the lower of Ti -
                // DTsuph - 0.5 and To - 0.5. For example, Ti=12, To=7 and DTsuph=3 give min(8.5,
                // 6.5) = 6.5.
                if (Math.Round(R.Tdew - -1E+35f, 3) == 0)
                {
                    dblTdew1 = w.Ti - R.DTsuph - dblDTapproach;
                    dblTdew2 = w.To - dblDTapproach;
                    R.Tdew = Math.Min(dblTdew1, dblTdew2);
                }
                // Sets the code on the shared pRPP before CalcTPh_E fills it; R then copies the
                // saturation values back.
                pRPP.lngCode = R.lngCode;
                oPPClc.CalcTPh_E(R.Tdew, R.DTsuph, R.TCbub, R.DTsubc, R.Xi, R.DPvap, R.DPsuph, pRPP, ref lngErr, ref sErrMsg, 1);
                if (lngErr > 0){ return; }
                R.Tbub = pRPP.bubT;
                R.Pev = pRPP.Pev;
                R.Xi = pRPP.Xi;
                R.Hi = pRPP.Hi;
                R.Hbub = pRPP.bubH;
                R.Hdew = pRPP.dewH;
                R.LH = pRPP.LH;
                flOUT[4] = Convert.ToSingle(dblQnom);
                flOUT[5] = flIN[14];
                flOUT[22] = Convert.ToSingle(w.To);
                R.NPasses = flIN[44];
                w.NPasses = flIN[45];
                w.VFR = flIN[14];
                tShFlag.HTCsh = System.Convert.ToInt32(flIN[28]);
                tTFlag.HTCtSH = flIN[32];
                tTFlag.DPsuph = flIN[33];
                tShFlag.TubeDisposition = Check_Geometry_Angle(tShFlag.HTCsh, System.Convert.ToDouble(flIN[51]), "W0540", ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }
                tShFlag.UTube = System.Convert.ToInt16(flIN[52]);
                clShell.cShell.AssignModelData(tModel, flIN);
                tNozzle.Din = flIN[37];
                tNozzle.Dout = flIN[38];
                tShell.Dsi = flIN[46];
                tShell.Rsh = flIN[47];
                tShell.Ltp = flIN[48];
                tShell.PLTpitch = flIN[49];
                // Same pitch rule as the SQD rating: a negative PLTpitch derives the pitches,
                // otherwise PPTpitch is set equal to Ltp.
                if (tShell.PLTpitch < 0)
                {
                    clShell.cBUNDLEGeo.Get_Pitchs(tShFlag.TubeDisposition, tShell.Ltp, tShell.PPTpitch, tShell.PLTpitch, ref lngErr, ref sErrMsg);
                    if (lngErr > 0){ return; }
                }
                else
                {
                    tShell.PPTpitch = tShell.Ltp;
                }
                clTubes.cTubes.AssignTubeData(tTube, flIN);
                clShell.cShell.AssignBaffleData(tBaffle, flIN, boCC);
                tXs.SNoverS = flIN[41];
                // A negative SNoverS defaults to the nozzle outlet area over HeadAreaO.
                if (tXs.SNoverS < 0)
                {
                    tXs.SNoverS = System.Math.PI * System.Math.Pow(tNozzle.Dout, 2) / 4 / tTube.HeadAreaO;
                }
                flOUT[1] = w.lngCode;
                flOUT[2] = w.flConc;
                flOUT[3] = R.lngCode;
                flOUT[6] = Convert.ToSingle(w.Ti);
                flOUT[8] = Convert.ToSingle(R.DTsuph);
                flOUT[9] = Convert.ToSingle(R.TCbub);
                flOUT[10] = Convert.ToSingle(R.DTsubc);
                flOUT[11] = Convert.ToSingle(R.Xi);
                flOUT[12] = Convert.ToSingle(dblFoulW);
                flOUT[13] = Convert.ToSingle(dblFoulR);
                clShell.cShell.Get_GeoDataSh(tTube, tBaffle, tModel, tShell, ref lngErr, ref sErrMsg);
                if (lngErr > 0){ return; }
                dblQsh = dblSH[2];
                dblUsh = dblSH[8];
                flOUT[73] = Convert.ToSingle(dblQsh);
                flOUT[74] = Convert.ToSingle(dblUsh);
            }
            catch (Exception exc)
            {
                cExceptions.ManageError(sMyName, exc, ref lngErr, ref sErrMsg);
            }
        }
        #endregion
    }
}
