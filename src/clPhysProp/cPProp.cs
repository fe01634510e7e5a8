using System;
using System.Globalization;
using clDeclare;
using clUtilities;
using PPLib;

namespace clPhysProp
{
    /// <summary>
    /// The project's wrapper over the property library PPLib. Side 1 = brine, side 2 = refrigerant.
    /// </summary>
    public class cPProp
    {
        /// <summary>
        /// Hands the folder of the fluid files (sDrive before sPath when given) to PPLib
        /// </summary>
        public void SetWorkingFolderPPLIB(string sPath, ref long lngErr, ref string sErrMsg, string sDrive = "")
        {
            // Plain concatenation: no separator is inserted, so sDrive must end where sPath
            // begins.
            cPPLib.SetWorkingFolder(sDrive + sPath);
        }

        /// <summary>
        /// Selects the fluid of a side
        /// </summary>
        public void SetFluidPPLib(int iCode, float flConc, short shSide, ref long lngErr, ref string sErrMsg)
        {
            // Any status other than OK is error 500000. Only the fluid code goes into the message,
            // not flConc.
            if (cPPLib.SetFluid(iCode, flConc, shSide) != cPPLib.OK)
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5001", iCode.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// One property of the side's fluid at T [°C] or P [Pa], whichever is given (the other is -1E+35);
        /// x = 0 liquid/bubble, 1 vapour/dew. Viscosities in mPa·s.
        /// </summary>
        public double GetOnePP(string sProp, double dblT, double dblP, double dblX, short shSide, ref long lngErr, ref string sErrMsg)
        {
            double dblValue;
            // The out value is returned even when the library fails, so callers must look at
            // lngErr before using it.
            if (cPPLib.GetProp(sProp, dblT, dblP, dblX, shSide, out dblValue) != cPPLib.OK)
            {
                lngErr = 500000;
                // The -1E+30 threshold keeps the -1E+35 'not given' marker out of the message,
                // also when it arrives as a float.
                string sAt = dblT > -1E+30 ? "T = " + dblT.ToString("0.00", CultureInfo.InvariantCulture) + " °C" : "";
                sAt += dblP > -1E+30 ? " P = " + dblP.ToString("0", CultureInfo.InvariantCulture) + " Pa" : "";
                // Trim drops the leading blank when only P is given.
                sErrMsg = cExceptions.FormatMessage("", "W5002", sProp, sAt.Trim());
            }
            return dblValue;
        }

        /// <summary>
        /// Liquid density [kg/m³] and cp [J/(kg·K)] of the side's fluid at flT into adblRoCp[0] and [1]
        /// </summary>
        public void CalcSPh(int iCode, float flT, ref double[] adblRoCp, short shSide, ref long lngErr, ref string sErrMsg)
        {
            // Resize makes the array exactly two long and keeps any existing values. A null array
            // is allocated here.
            Array.Resize(ref adblRoCp, 2);
            // The fluid comes from whatever SetFluidPPLib selected for shSide, so that call must
            // come first.
            adblRoCp[0] = GetOnePP("DenL", flT, -1E+35f, 0, shSide, ref lngErr, ref sErrMsg);
            adblRoCp[1] = GetOnePP("CpL", flT, -1E+35f, 0, shSide, ref lngErr, ref sErrMsg);
        }

        /// <summary>
        /// The evaporator's refrigerant states into tRPP: saturation at Tdew, the inlet (liquid at TCbub - DTsubc
        /// when iUse == 1 or Xi is not given, else the given Xi), the dew vapour and the outlet vapour at Tdew + DTsuph.
        /// </summary>
        public void CalcTPh_E(double dblTdew, double dblDTsuph, double dblTCbub, double dblDTsubc, double dblXi, double dblDPvap,
                              double dblDPsuph, cFluidPP tRPP, ref long lngErr, ref string sErrMsg, int iUse)
        {
            // Side 2 is the refrigerant.
            const short shRef = 2;
            tRPP.dewT = dblTdew;
            // Pev is the dew pressure (Psat at x = 1). It must be computed first because bubT,
            // bubH and dewH are all read at it.
            tRPP.Pev = GetOnePP("Psat", dblTdew, -1E+35f, 1, shRef, ref lngErr, ref sErrMsg);
            // For a fluid with a glide, bubT differs from dewT at the same pressure. For a pure
            // fluid the two agree.
            tRPP.bubT = GetOnePP("Tsat", -1E+35f, tRPP.Pev, 0, shRef, ref lngErr, ref sErrMsg);
            tRPP.bubH = GetOnePP("HL", -1E+35f, tRPP.Pev, 0, shRef, ref lngErr, ref sErrMsg);
            tRPP.dewH = GetOnePP("HV", -1E+35f, tRPP.Pev, 1, shRef, ref lngErr, ref sErrMsg);
            // Latent heat at Pev. It is the divisor of Xi below, so it must not be zero.
            tRPP.LH = tRPP.dewH - tRPP.bubH;
            // Rounding the difference to three decimals detects the -1E+35 'not given' marker,
            // also in its float form.
            if (iUse == 1 || Math.Round(dblXi - -1E+35f, 3) == 0)
            {
                // Liquid at the condenser bubble point less the subcooling. With DTsubc 0 the
                // liquid is saturated at TCbub.
                tRPP.Hi = GetOnePP("HL", dblTCbub - dblDTsubc, -1E+35f, 0, shRef, ref lngErr, ref sErrMsg);
            }
            else
            {
                tRPP.Hi = tRPP.bubH + dblXi * tRPP.LH;
            }
            // Xi is recomputed from Hi so that it also covers a subcooled inlet. For example, Hi =
            // bubH + 0.25·LH gives 0.25. An inlet below bubH gives a negative Xi.
            tRPP.Xi = (tRPP.Hi - tRPP.bubH) / tRPP.LH;

            // Negative drops count as zero, so the outlet pressure never exceeds Pev.
            double dblPout = tRPP.Pev - Math.Max(dblDPvap, 0) - Math.Max(dblDPsuph, 0);
            double dblTout = dblTdew + dblDTsuph;
            tRPP.To = dblTout;
            tRPP.shH = GetOnePP("HV", dblTout, dblPout, 1, shRef, ref lngErr, ref sErrMsg);
            tRPP.shROV = GetOnePP("DenV", dblTout, dblPout, 1, shRef, ref lngErr, ref sErrMsg);
            // Dividing by 1000 turns mPa·s into Pa·s.
            tRPP.shMUV = GetOnePP("ViscV", dblTout, dblPout, 1, shRef, ref lngErr, ref sErrMsg) / 1000;
            tRPP.shCTV = GetOnePP("CondV", dblTout, dblPout, 1, shRef, ref lngErr, ref sErrMsg);
            tRPP.shCPV = GetOnePP("CpV", dblTout, dblPout, 1, shRef, ref lngErr, ref sErrMsg);
            // The dew vapour properties are taken at Pev, not at the outlet pressure.
            tRPP.dewROV = GetOnePP("DenV", -1E+35f, tRPP.Pev, 1, shRef, ref lngErr, ref sErrMsg);
            tRPP.dewMUV = GetOnePP("ViscV", -1E+35f, tRPP.Pev, 1, shRef, ref lngErr, ref sErrMsg) / 1000;
            tRPP.dewCTV = GetOnePP("CondV", -1E+35f, tRPP.Pev, 1, shRef, ref lngErr, ref sErrMsg);
            tRPP.dewCPV = GetOnePP("CpV", -1E+35f, tRPP.Pev, 1, shRef, ref lngErr, ref sErrMsg);
        }
    }
}
