using System;
using clDeclare;
using clPhysProp;
using clUtilities;

namespace clShell
{
    /// <summary>
    /// The brine's crossflow over the bundle that the shell correlations share: properties at the bulk and at the
    /// wall, mass velocity and Reynolds number in Sm, pitches (of the disposition, or PPTpitch and PLTpitch where PLTpitch is given) and the tube rows
    /// </summary>
    internal class cCrossFlow
    {
        public double CPw, CTw, MUw, G, Re, ST, SL, Ntcc, Ntcw, rss;
        public bool boStaggered;

        /// <summary>
        /// The crossflow of equation 0 (another one is an error); a library brine (code other than 9999) gets its
        /// properties and freezing point into wPP at Tbulk. Null after an error.
        /// </summary>
        public static cCrossFlow Get(int iEq, string sFor, double dblVFR, double dblCode, cFluidPP wPP, double dblTbulk, double dblTwall, int iTubeDisposition,
                                     cSHELLData tShell, cBUNDLEData tModel, cBAFFLEData tBaffle, ref long lngErr, ref string sErrMsg)
        {
            if (iEq != 0)
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5010", iEq, sFor);
                return null;
            }
            cCrossFlow oCF = new cCrossFlow();
            if (!cBUNDLEGeo.Pitchs(iTubeDisposition, tShell.Ltp, out oCF.ST, out oCF.SL, ref lngErr, ref sErrMsg)) { return null; }
            if (tShell.PLTpitch >= 0) { oCF.ST = tShell.PPTpitch; oCF.SL = tShell.PLTpitch; }
            oCF.boStaggered = iTubeDisposition != 2;
            oCF.CPw = wPP.CPL;
            oCF.CTw = wPP.CTL;
            oCF.MUw = wPP.MUL;
            if (Math.Round(dblCode - 9999, 3) != 0)
            {
                cPProp oPP = new cPProp();
                wPP.ROL = oPP.GetOnePP("DenL", dblTbulk, -1E+35f, 0, 1, ref lngErr, ref sErrMsg);
                wPP.CPL = oPP.GetOnePP("CpL", dblTbulk, -1E+35f, 0, 1, ref lngErr, ref sErrMsg);
                wPP.CTL = oPP.GetOnePP("CondL", dblTbulk, -1E+35f, 0, 1, ref lngErr, ref sErrMsg);
                wPP.MUL = oPP.GetOnePP("ViscL", dblTbulk, -1E+35f, 0, 1, ref lngErr, ref sErrMsg) / 1000;
                wPP.Freeze = oPP.GetOnePP("FP", dblTbulk, -1E+35f, 0, 1, ref lngErr, ref sErrMsg);
                double dblTw = dblTwall > -1E+30 ? dblTwall : dblTbulk;
                oCF.CPw = oPP.GetOnePP("CpL", dblTw, -1E+35f, 0, 1, ref lngErr, ref sErrMsg);
                oCF.CTw = oPP.GetOnePP("CondL", dblTw, -1E+35f, 0, 1, ref lngErr, ref sErrMsg);
                oCF.MUw = oPP.GetOnePP("ViscL", dblTw, -1E+35f, 0, 1, ref lngErr, ref sErrMsg) / 1000;
                if (lngErr > 0) { return null; }
            }
            cGeoData tGeo = tModel.tGeo;
            oCF.G = wPP.ROL * dblVFR / tGeo.Sm;
            oCF.Re = oCF.G * tGeo.Do / wPP.MUL;
            oCF.Ntcc = tShell.Dsi * (1 - 2 * tBaffle.Bc) / oCF.SL;
            oCF.Ntcw = 0.8 / oCF.SL * (tShell.Dsi * tBaffle.Bc - (tShell.Dsi - tGeo.Dctl) / 2);
            oCF.rss = tBaffle.Nss / oCF.Ntcc;
            return oCF;
        }
    }
}
