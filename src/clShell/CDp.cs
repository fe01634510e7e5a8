using System;
using clDeclare;
using clNozzle;
using clUtilTherm;
using CLMeasUnitSystem;

namespace clShell
{
    /// <summary>
    /// Shell-side (brine) pressure drop
    /// </summary>
    public static class CDp
    {
        //Taborek's ideal tube bank friction coefficients (HEDH 3.3.5): b3, b4, then b1, b2 for Re >= 1E+04, 1E+03, 1E+02, 10 and below
        private static readonly double[] adbl30 = { 7.00, 0.500, 0.372, -0.123, 0.486, -0.152, 4.570, -0.476, 45.100, -0.973, 48.000, -1.000 };
        private static readonly double[] adbl45 = { 6.59, 0.520, 0.303, -0.126, 0.333, -0.136, 3.500, -0.476, 26.200, -0.913, 32.000, -1.000 };
        private static readonly double[] adbl90 = { 6.30, 0.378, 0.391, -0.148, 0.0815, 0.022, 6.0900, -0.602, 32.100, -0.963, 35.000, -1.000 };

        /// <summary>
        /// Shell-side pressure drop [Pa], equation 0: the Bell-Delaware method (Taborek, HEDH 3.3.5): crossflow ShellC,
        /// end zones ShellE, windows ShellW (laminar form below Re 100), pass turns Bend (one window loss a turn); brine nozzles with one velocity head
        /// at the inlet and half of one at the outlet. Shell and Total are multiplied by Dp.CorrectiveFactor.
        /// </summary>
        public static void Get_DPSHELL(int iEq, double dblVFR, double dblCode, cFluidPP wPP, double dblTbulk, double dblTwall, int iShells, double dblNPasses, double dblTubeDisposition, bool boFinned,
                                       cTUBEData tTube, cSHELLData tShell, cBUNDLEData tModel, cBAFFLEData tBaffle, cNozzle tNozzleR, CDpData Dp, ref long lngErr, ref string sErrMsg)
        {
            int iTubeDisposition = (int)dblTubeDisposition;
            cCrossFlow oCF = cCrossFlow.Get(iEq, "the shell-side pressure drop", dblVFR, dblCode, wPP, dblTbulk, dblTwall, iTubeDisposition, tShell, tModel, tBaffle, ref lngErr, ref sErrMsg);
            if (oCF == null) { return; }
            cGeoData tGeo = tModel.tGeo;
            double dblRO = wPP.ROL;
            // Disposition 2 takes the 90° row and 3 the 45° row; any other value takes the 30°
            // row.
            double[] adblB = iTubeDisposition == 2 ? adbl90 : (iTubeDisposition == 3 ? adbl45 : adbl30);
            // The bands select b1 and b2 at indexes 2 + 2·iBand and 3 + 2·iBand. For example, Re
            // 500 is band 2, so indexes 6 and 7 are used.
            int iBand = oCF.Re >= 1E+04 ? 0 : (oCF.Re >= 1E+03 ? 1 : (oCF.Re >= 100 ? 2 : (oCF.Re >= 10 ? 3 : 4)));
            // Exponent a = b3/(1 + 0.14·Re^b4) of the pitch-ratio term.
            double dblA = adblB[0] / (1 + 0.14 * Math.Pow(oCF.Re, adblB[1]));
            double dblF = adblB[2 + 2 * iBand] * Math.Pow(1.33 / (tShell.Ltp / tGeo.Do), dblA) * Math.Pow(oCF.Re, adblB[3 + 2 * iBand]);
            // Ideal crossflow drop of one central section, with the viscosity correction
            // (μw/μ)^0.14.
            double dblDPbi = 2 * dblF * oCF.Ntcc * Math.Pow(oCF.G, 2) / dblRO * Math.Pow(oCF.MUw / wPP.MUL, 0.14);

            bool boTurbulent = oCF.Re >= 100;
            // Exponent of the leakage correction Rl.
            double dblP = -0.15 * (1 + tGeo.rs) + 0.8;
            double dblRl = Math.Exp(-1.33 * (1 + tGeo.rs) * Math.Pow(tGeo.rlm, dblP));
            // At rss of 0.5 or more the bypass factor is 1. Below that, rss must not be negative,
            // or the cube root gives NaN.
            double dblRb = oCF.rss >= 0.5 ? 1 : Math.Exp(-(boTurbulent ? 3.7 : 4.5) * tGeo.Fsbp * (1 - Math.Pow(2 * oCF.rss, 1.0 / 3)));
            double dblRs = 2 * Math.Pow(tBaffle.Lbc / tGeo.Lbe, boTurbulent ? 1.8 : 1.0);
            // ρ·VFR is the mass flow, so VFR is volumetric. The window mass velocity uses the
            // geometric mean of Sm and Sw.
            double dblGw = dblRO * dblVFR / Math.Sqrt(tGeo.Sm * tGeo.Sw);
            double dblDPwi = boTurbulent ? (2 + 0.6 * oCF.Ntcw) * Math.Pow(dblGw, 2) / (2 * dblRO)
                : 26 * wPP.MUL * dblGw / dblRO * (oCF.Ntcw / (tShell.Ltp - tGeo.Do) + tBaffle.Lbc / Math.Pow(tGeo.Dw, 2)) + Math.Pow(dblGw, 2) / dblRO;

            // NB baffles leave NB - 1 central crossflow sections; the two end sections go to
            // ShellE.
            Dp.ShellC = dblDPbi * (tBaffle.NB - 1) * dblRb * dblRl;
            // The end zones take the bypass and end-spacing factors but no leakage factor.
            Dp.ShellE = dblDPbi * (1 + oCF.Ntcw / oCF.Ntcc) * dblRb * dblRs;
            Dp.ShellW = tBaffle.NB * dblDPwi * dblRl;
            // Each pass turn after the first counts as one window drop; for example, 3 passes give
            // 2 drops.
            Dp.Bend = (dblNPasses - 1) * dblDPwi * dblRl;

            tNozzleR.velIn = dblVFR / (Math.PI * Math.Pow(tNozzleR.Din, 2) / 4);
            tNozzleR.velOut = dblVFR / (Math.PI * Math.Pow(tNozzleR.Dout, 2) / 4);
            tNozzleR.REYin = dblRO * tNozzleR.velIn * tNozzleR.Din / wPP.MUL;
            tNozzleR.REYout = dblRO * tNozzleR.velOut * tNozzleR.Dout / wPP.MUL;
            tNozzleR.GMax = dblRO * Math.Max(tNozzleR.velIn, tNozzleR.velOut);
            Dp.NozzleIN = dblRO * Math.Pow(tNozzleR.velIn, 2) / 2;
            // Half a velocity head at the outlet.
            Dp.NozzleOUT = 0.5 * dblRO * Math.Pow(tNozzleR.velOut, 2) / 2;

            Dp.Shell = (Dp.ShellC + Dp.ShellE + Dp.ShellW + Dp.Bend) * Dp.CorrectiveFactor;
            // Shell already holds the factor, so the factor is applied only to the nozzle drops
            // here and counts once in Total.
            Dp.Total = Dp.Shell + (Dp.NozzleIN + Dp.NozzleOUT) * Dp.CorrectiveFactor;
            Dp.ShellwG = oCF.G;
            Dp.ShellwGw = dblGw;
            Dp.ShellVs = oCF.G / dblRO;
            Dp.ShellVw = dblGw / dblRO;
            Dp.ShellREs = oCF.Re;
        }

        /// <summary>
        /// Shell pressure drop above the smaller of the given limits dblChk1, dblChk2 [Pa]: error when boStop, else
        /// warning; no limit given, nothing
        /// </summary>
        public static void CheckDpShell(double dblDp, double dblTwall, double dblNPasses, ref long lngErr, ref string sErrMsg, bool boStop, double dblChk2, double dblChk1)
        {
            double dblLimit = Math.Min(dblChk1 > 0 ? dblChk1 : double.MaxValue, dblChk2 > 0 ? dblChk2 : double.MaxValue);
            if (dblLimit == double.MaxValue || dblDp <= dblLimit) { return; }
            cUtilTherm.Raise(boStop, "025", dblDp, dblLimit, (int)CMeasUnitSystem.eUNITS.P, ref lngErr, ref sErrMsg);
        }
    }
}
