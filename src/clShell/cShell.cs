using System;
using clDeclare;
using clNozzle;
using clPhysProp;
using clUtilities;
using CLMeasUnitSystem;

namespace clShell
{
    /// <summary>
    /// Shell side (brine) of the evaporator: inputs, geometry, heat transfer and checks
    /// </summary>
    public static class cShell
    {
        /// <summary>
        /// Bundle inputs: flIN[66] NTT, [67] NC, [68] NC_ON, [70] NTTxR
        /// </summary>
        public static void AssignModelData(cBUNDLEData tModel, float[] flIN)
        {
            tModel.NTT = flIN[66];
            tModel.NC = flIN[67];
            tModel.NC_ON = flIN[68];
            // flIN[69] belongs to AssignTubeData (SextM).
            tModel.NTTxR = flIN[70];
        }

        /// <summary>
        /// Baffle inputs: flIN[71] central spacing, [72] cut (fraction of Dsi), [73] number, [74] tube-to-baffle and
        /// [75] shell-to-baffle diametral clearances, [76] sealing strip pairs; the window height from the cut and Dsi (flIN[46])
        /// </summary>
        public static void AssignBaffleData(cBAFFLEData tBaffle, float[] flIN, bool boCC)
        {
            tBaffle.Lbc = flIN[71];
            tBaffle.Bc = flIN[72];
            tBaffle.NB = flIN[73];
            // Negative clearances or strip counts are read as zero.
            tBaffle.Ltb = Math.Max(flIN[74], 0);
            tBaffle.Lsb = Math.Max(flIN[75], 0);
            tBaffle.Nss = Math.Max(flIN[76], 0);
            // Hbw = cut × Dsi; for example, 0.25 × 0.5 m = 0.125 m.
            tBaffle.Hbw = tBaffle.Bc * flIN[46];
        }

        /// <summary>
        /// Shell geometry of the Bell-Delaware method (Taborek, HEDH 3.3.5) into tModel.tGeo. The crossflow area Sm takes
        /// the pitch normal to the flow as Ltp (exact for the 30° and 90° layouts); the outer tube limit is 2·Rsh.
        /// </summary>
        public static void Get_GeoDataSh(cTUBEData tTube, cBAFFLEData tBaffle, cBUNDLEData tModel, cSHELLData tShell, ref long lngErr, ref string sErrMsg)
        {
            cGeoData tGeo = tModel.tGeo;
            double dblDsi = tShell.Dsi;
            double dblDotl = 2 * tShell.Rsh;
            tGeo.Do = tTube.tEFIN.Dtip;
            // Dctl is the diameter of the circle through the centres of the outermost tubes.
            tGeo.Dctl = dblDotl - tGeo.Do;
            // Dsi - Dotl is the bypass gap between bundle and shell. The second term is the free
            // width between the tubes.
            tGeo.Sm = tBaffle.Lbc * (dblDsi - dblDotl + tGeo.Dctl / tShell.Ltp * (tShell.Ltp - tGeo.Do));
            // If the Acos argument leaves [-1, 1] the result is NaN, which reaches Fc and is
            // caught by the check below.
            double dblThetaCtl = 2 * Math.Acos(dblDsi * (1 - 2 * tBaffle.Bc) / tGeo.Dctl);
            // Fw is the share of the tubes standing in one window.
            double dblFw = (dblThetaCtl - Math.Sin(dblThetaCtl)) / (2 * Math.PI);
            tGeo.Fc = 1 - 2 * dblFw;
            double dblThetaDs = 2 * Math.Acos(1 - 2 * tBaffle.Bc);
            // Gross window area of the circular segment cut at Bc.
            double dblSwg = Math.Pow(dblDsi, 2) / 8 * (dblThetaDs - Math.Sin(dblThetaDs));
            // The net window area subtracts the tubes in the window. It must stay positive, as the
            // check below requires.
            tGeo.Sw = dblSwg - tModel.NTT * dblFw * Math.PI * Math.Pow(tGeo.Do, 2) / 4;
            tGeo.Dw = 4 * tGeo.Sw / (Math.PI * tGeo.Do * tModel.NTT * dblFw + dblDsi * dblThetaDs / 2);
            // Lsb is diametral, so it is halved to give the radial gap along the uncut part of the
            // shell.
            double dblSsb = Math.PI * dblDsi * tBaffle.Lsb / 2 * (1 - dblThetaDs / (2 * Math.PI));
            double dblStb = Math.PI / 4 * (Math.Pow(tGeo.Do + tBaffle.Ltb, 2) - Math.Pow(tGeo.Do, 2)) * tModel.NTT * (1 - dblFw);
            // rs is the shell-to-baffle share of the total leakage area.
            tGeo.rs = dblSsb / (dblSsb + dblStb);
            tGeo.rlm = (dblSsb + dblStb) / tGeo.Sm;
            tGeo.Fsbp = tBaffle.Lbc * (dblDsi - dblDotl) / tGeo.Sm;
            // Active length less the central spacings, split equally between the two ends. For
            // example, (3 - 0.1 - 4·0.5)/2 = 0.45 m.
            tGeo.Lbe = (tTube.Length - tTube.DeltaL - (tBaffle.NB - 1) * tBaffle.Lbc) / 2;
            // Only Lbe goes into the message, even when Fc or Sw raised the error.
            if (tGeo.Lbe <= 0 || double.IsNaN(tGeo.Fc) || tGeo.Sw <= 0)
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5014", tGeo.Lbe);
            }
        }

        /// <summary>
        /// Shell-side heat transfer coefficient [W/(m²·K)] referred to the tube outer surface SextM. Equation 0:
        /// Zukauskas' tube-bank correlation Nu = C·Re^m·Pr^0.36·(Pr/Prw)^0.25 (wall correction at Twall), times the
        /// Bell-Delaware corrections (Taborek) for the baffle window Jc (into Lq_Jw), leakage Jl, bypass Jb, end spacing Js
        /// and laminar flow Jr (up to Re 20, then linear to 1 at Re 100) (their product into Lq_Jtot). For a library brine it fills wPP at Tbulk.
        /// </summary>
        public static double Get_HTCsh(int iEq, double dblVFR, double dblCode, cFluidPP wPP, double dblTbulk, double dblTwall, double dblNPasses, int iTubeDisposition, bool boFinned,
                                       cTUBEData tTube, cSHELLData tShell, cBUNDLEData tModel, cBAFFLEData tBaffle, cHTCData tHTC, ref long lngErr, ref string sErrMsg)
        {
            cCrossFlow oCF = cCrossFlow.Get(iEq, "the shell-side heat transfer", dblVFR, dblCode, wPP, dblTbulk, dblTwall, iTubeDisposition, tShell, tModel, tBaffle, ref lngErr, ref sErrMsg);
            // cCrossFlow.Get has already set the error, so only the -1E+35 marker is returned.
            if (oCF == null) { return -1E+35f; }
            cGeoData tGeo = tModel.tGeo;
            double dblPr = wPP.CPL * wPP.MUL / wPP.CTL;
            // Wall Prandtl number from the properties at Twall held in oCF.
            double dblPrw = oCF.CPw * oCF.MUw / oCF.CTw;
            double dblC, dblM;
            // The Zukauskas bands run below 100, 100-1000, 1000-2E+05, and from 2E+05 up.
            if (oCF.Re < 100) { dblC = oCF.boStaggered ? 0.9 : 0.8; dblM = 0.4; }
            else if (oCF.Re < 1000) { dblC = 0.51; dblM = 0.5; }
            else if (oCF.Re < 2E+05)
            {
                dblC = oCF.boStaggered ? (oCF.ST / oCF.SL < 2 ? 0.35 * Math.Pow(oCF.ST / oCF.SL, 0.2) : 0.40) : 0.27;
                dblM = oCF.boStaggered ? 0.6 : 0.63;
            }
            else { dblC = oCF.boStaggered ? 0.022 : 0.021; dblM = 0.84; }
            // Nu is based on the tube diameter Do.
            double dblNu = dblC * Math.Pow(oCF.Re, dblM) * Math.Pow(dblPr, 0.36) * Math.Pow(dblPr / dblPrw, 0.25);

            double dblJc = 0.55 + 0.72 * tGeo.Fc;
            double dblJl = 0.44 * (1 - tGeo.rs) + (1 - 0.44 * (1 - tGeo.rs)) * Math.Exp(-2.2 * tGeo.rlm);
            double dblJb = oCF.rss >= 0.5 ? 1 : Math.Exp(-(oCF.Re < 100 ? 1.35 : 1.25) * tGeo.Fsbp * (1 - Math.Pow(2 * oCF.rss, 1.0 / 3)));
            double dblN = oCF.Re < 100 ? 1.0 / 3 : 0.6;
            double dblLbeRatio = tGeo.Lbe / tBaffle.Lbc;
            double dblJs = (tBaffle.NB - 1 + 2 * Math.Pow(dblLbeRatio, 1 - dblN)) / (tBaffle.NB - 1 + 2 * dblLbeRatio);
            // Capped at 1 so that the laminar factor never raises the coefficient.
            double dblJr20 = Math.Min(1, Math.Pow(10 / ((oCF.Ntcc + oCF.Ntcw) * (tBaffle.NB + 1)), 0.18));
            // Linear between Re 20 and 100; for example, Re 60 gives the midpoint of Jr20 and 1.
            double dblJr = oCF.Re <= 20 ? dblJr20 : (oCF.Re < 100 ? dblJr20 + (20 - oCF.Re) / 80 * (dblJr20 - 1) : 1);
            tHTC.Lq_Jw = dblJc;
            tHTC.Lq_Jtot = dblJc * dblJl * dblJb * dblJs * dblJr;
            // h is taken per metre of π·Do and rescaled to SextM, so SextM must also be per metre
            // of tube.
            return dblNu * wPP.CTL / tGeo.Do * tHTC.Lq_Jtot * Math.PI * tGeo.Do / tTube.SextM;
        }

        /// <summary>
        /// Brine crossflow velocity VFR/Sm [m/s] into WVelRes; above the limit WVelChk (where given) an error
        /// </summary>
        public static void CheckShellFlowRate(double dblVFR, ref double dblWVelChk, ref double dblWVelRes, double dblCode, cFluidPP wPP, cNozzle tNozzle, double dblSm, double dblTmean, ref long lngErr, ref string sErrMsg)
        {
            // VFR is volumetric [m³/s], so dividing by the crossflow area Sm gives m/s.
            dblWVelRes = dblVFR / dblSm;
            if (dblWVelChk > 0 && dblWVelRes > dblWVelChk)
            {
                // This is an error, unlike the nozzle velocity check, which only warns.
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5026", dblWVelRes, dblWVelChk, (int)CMeasUnitSystem.eUNITS.VEL);
            }
        }
    }
}
