using System;
using clUtilities;
using clUtilTherm;

namespace clTubes
{
    /// <summary>
    /// Tube-side (refrigerant) pressure drops
    /// </summary>
    public static class cDpTubes
    {
        /// <summary>
        /// Pressure drop of the superheating zone [Pa], the sum of its parts in adblDp[1..9]: [1] tube friction over Lsh
        /// (equation 0: Blasius, 64/Re below Re 2300, on the mean inner diameter), [2] tube exit into the head (Borda-Carnot,
        /// ST the tube to head area ratio), [3] head and outlet nozzle of a circuit (one velocity head in the head passage HPOr,
        /// the nozzle contraction 0.5·(1 - SNoverS) and the nozzle's velocity head); the others are 0.
        /// </summary>
        public static double Get_DpSH(double dblMWtube, double dblRMFR, double NC_ON, double dblDiMe, double dblDnozOut, double dblHPOr, double dblDtip, double dblDbase, double dblLsh,
                                      double dblRO, double dblMU, double dblEq, double dblST, double dblSNoverS, double[] adblDp, ref long lngErr, ref string sErrMsg, bool boEvDX)
        {
            if (Math.Round(dblEq, 3) != 0)
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5010", dblEq, "the superheating zone pressure drop");
                return -1E+35f;
            }
            double dblG = cUtilTherm.Get_Gt(dblMWtube, dblDiMe);
            double dblRe = dblG * dblDiMe / dblMU;
            double dblF = dblRe < 2300 ? 64 / dblRe : 0.316 * Math.Pow(dblRe, -0.25);
            double dblGcircuit = dblRMFR / NC_ON;
            double dblGnoz = cUtilTherm.Get_Gt(dblGcircuit, dblDnozOut);
            Array.Clear(adblDp, 1, 9);
            adblDp[1] = dblF * dblLsh / dblDiMe * Math.Pow(dblG, 2) / (2 * dblRO);
            adblDp[2] = Math.Pow(1 - dblST, 2) * Math.Pow(dblG, 2) / (2 * dblRO);
            adblDp[3] = Math.Pow(dblGcircuit / dblHPOr, 2) / (2 * dblRO) + (1 + 0.5 * (1 - dblSNoverS)) * Math.Pow(dblGnoz, 2) / (2 * dblRO);
            double dblSum = 0;
            for (int i = 1; i <= 9; i++) { dblSum += adblDp[i]; }
            return dblSum;
        }

        /// <summary>
        /// Two-phase friction pressure drop [Pa] over L at the mass velocity G: the homogeneous model with Blasius'
        /// friction factor in the reference tube of 8 mm bore (liquid-like viscosity 2E-04 Pa·s); Rmean = 69.06 kg/m³
        /// over the mean density carries the density.
        /// </summary>
        public static double Get_DpRef_dist(double dblG, double dblL, long lngCode, double dblRmean, ref long lngErr, ref string sErrMsg)
        {
            const double dblDref = 0.008;
            const double dblMUref = 2E-04;
            const double dblROref = 69.0626401325753;
            double dblF = 0.316 * Math.Pow(dblG * dblDref / dblMUref, -0.25);
            return dblF * dblL / dblDref * Math.Pow(dblG, 2) / (2 * dblROref) * dblRmean;
        }
    }
}
