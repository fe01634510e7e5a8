using System;
using clDeclare;
using clPhysProp;
using clUtilities;
using clUtilTherm;
using CLMeasUnitSystem;

namespace clTubes
{
    /// <summary>
    /// Tube side (refrigerant) of the evaporator: inputs, heat transfer and checks
    /// </summary>
    public static class cTubes
    {
        /// <summary>
        /// Tube inputs: flIN[53] length, [54] DeltaL (inactive length in the tube sheets), [55] inner diameter at the fin base,
        /// [56] at the fin tip, [57] SintM, [58] inner fin height, [59] outer diameter at the fin base, [60] over the fins,
        /// [61] outer fin height, [62] outer diameter of the plain end, [63] wall conductivity, [64] head area of a circuit,
        /// [65] head passage area to the outlet nozzle, [69] SextM
        /// </summary>
        public static void AssignTubeData(cTUBEData tTube, float[] flIN)
        {
            tTube.Length = flIN[53];
            tTube.DeltaL = flIN[54];
            tTube.tIFIN.Dbase = flIN[55];
            tTube.tIFIN.Dtip = flIN[56];
            tTube.SintM = flIN[57];
            tTube.tIFIN.Height = flIN[58];
            tTube.tEFIN.Dbase = flIN[59];
            tTube.tEFIN.Dtip = flIN[60];
            tTube.tEFIN.Height = flIN[61];
            tTube.DEend = flIN[62];
            tTube.ThCond = flIN[63];
            tTube.HeadAreaO = flIN[64];
            tTube.HPOr = flIN[65];
            tTube.SextM = flIN[69];
        }

        /// <summary>
        /// Single-phase (vapour) heat transfer coefficient in a tube [W/(m²·K)] referred to the inner surface SintM.
        /// Equation 0: Gnielinski (turbulent, with the entrance factor 1 + (D/L)^(2/3)), 3.66 for laminar flow,
        /// on the fin-tip diameter; MWtube is the mass flow of one tube [kg/s], MU in Pa·s.
        /// </summary>
        public static double Get_HTCt1ph(double dblEq, double dblMWtube, double dblRO, double dblCP, double dblCT, double dblMU, double dblDtip, double dblDbase, double dblSintM, double dblL, ref long lngErr, ref string sErrMsg)
        {
            // Only equation 0 exists. Rounding to three decimals lets values such as 0.0004 count
            // as 0.
            if (Math.Round(dblEq, 3) != 0)
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5010", dblEq, "the tube-side heat transfer");
                return -1E+35f;
            }
            // Re uses the mass velocity on the fin-tip diameter. MU must be in Pa·s.
            double dblRe = cUtilTherm.Get_Gt(dblMWtube, dblDtip) * dblDtip / dblMU;
            double dblPr = dblCP * dblMU / dblCT;
            double dblNu = 3.66;
            // Below Re 2300 the laminar 3.66 applies, with a step change at 2300.
            if (dblRe >= 2300)
            {
                // Petukhov friction factor; for example, at Re 10000, (0.79·9.21 - 1.64)^-2 ≈
                // 0.0315.
                double dblF = Math.Pow(0.79 * Math.Log(dblRe) - 1.64, -2);
                dblNu = dblF / 8 * (dblRe - 1000) * dblPr / (1 + 12.7 * Math.Sqrt(dblF / 8) * (Math.Pow(dblPr, 2.0 / 3) - 1)) * (1 + Math.Pow(dblDtip / dblL, 2.0 / 3));
            }
            // h is taken per metre of π·Dbase and rescaled to SintM per metre.
            return dblNu * dblCT / dblDtip * Math.PI * dblDbase / dblSintM;
        }

        /// <summary>
        /// Flow-boiling heat transfer coefficient in the tube [W/(m²·K)], by Chen's convective term (Chen, 1966):
        /// h = hl·F, F = max(1, 2.35·(1/Xtt + 0.213)^0.736), hl = hv·Φ·(1 - x)^0.8 the Dittus-Boelter coefficient of the
        /// liquid fraction scaled from the vapour one hv (Φ = (μv/μl)^0.8·(Prl/Prv)^0.4·kl/kv), averaged over the quality from
        /// Xstart to Xstart + EvW·(1 - Xstart), the wetted share of the evaporation. The property groups of Xtt and Φ come
        /// from the refrigerant's saturation data at 0 °C. It grows with the mass velocity through hv and is hv·Φ at x = 0.
        /// </summary>
        public static double Get_HTCt_vap_SQD(long lngCode, double dblHTCv, double dblEvW, double dblXstart, double dblD, double dblMWtube, ref long lngErr, ref string sErrMsg)
        {
            // The new instance reads whatever fluid PPLib currently holds on side 2, which must
            // already be set.
            cPProp oPP = new cPProp();
            double[] adbl = new double[8];
            string[] asProps = { "DenL", "DenV", "ViscL", "ViscV", "CpL", "CpV", "CondL", "CondV" };
            for (int i = 0; i < adbl.Length; i++)
            {
                // Even indexes are liquid (x = 0) and odd ones vapour (x = 1), matching the pairs
                // in asProps. All are read at 0 °C.
                adbl[i] = oPP.GetOnePP(asProps[i], 0, -1E+35f, i % 2 == 0 ? 0 : 1, 2, ref lngErr, ref sErrMsg);
            }
            // Any error already in lngErr before the call also stops here.
            if (lngErr > 0) { return -1E+35f; }
            // (ρv/ρl)^0.5·(μl/μv)^0.1 is the property part of Xtt.
            double dblXttProps = Math.Sqrt(adbl[1] / adbl[0]) * Math.Pow(adbl[2] / adbl[3], 0.1);
            // Viscosities appear only as ratios, so mPa·s can stay unconverted.
            double dblPhi = Math.Pow(adbl[3] / adbl[2], 0.8) * Math.Pow(adbl[4] * adbl[2] * adbl[7] / (adbl[5] * adbl[3] * adbl[6]), 0.4) * adbl[6] / adbl[7];
            int iSteps = 20;
            // For example, Xstart 0.2 with EvW 0.5 gives Xend 0.6.
            double dblXend = dblXstart + dblEvW * (1 - dblXstart);
            double dblSum = 0;
            for (int i = 0; i <= iSteps; i++)
            {
                // The 0.999 cap keeps 1 - x positive. The 1E-6 floor below avoids division by zero
                // at x = 0.
                double dblX = Math.Min(dblXstart + (dblXend - dblXstart) * i / iSteps, 0.999);
                double dblXtt = Math.Pow((1 - dblX) / Math.Max(dblX, 1E-6), 0.9) * dblXttProps;
                double dblF = Math.Max(1, 2.35 * Math.Pow(1 / dblXtt + 0.213, 0.736));
                // Trapezoid weights halve the end points, so dividing by iSteps gives the mean
                // over the quality range.
                dblSum += (i == 0 || i == iSteps ? 0.5 : 1) * dblHTCv * dblPhi * Math.Pow(1 - dblX, 0.8) * dblF;
            }
            return dblSum / iSteps;
        }

        /// <summary>
        /// Refrigerant mass flow [kg/s] at the mass velocity Gmin in the NTT tubes of diameter D
        /// </summary>
        public static double Get_RMFRminG(double dblGmin, double dblD, double NTT, double NC_ON)
        {
            return dblGmin * Math.PI * Math.Pow(dblD, 2) / 4 * NTT;
        }

        /// <summary>
        /// Vapour velocity at the tube outlet outside [Vmin, Vmax] (each where given): error when boStop, else warning
        /// </summary>
        public static void CheckRefrigerantVelocity(double dblRMFR, double NTT, double NPasses, double NC, double NC_ON, double dblDtip, double dblDbase, double dblROV,
                                                    double dblVmin, double dblVmax, ref long lngErr, ref string sErrMsg, bool boStop, int iUnit)
        {
            double dblMWtube = cUtilTherm.Get_rWMT(dblRMFR, NTT, NC, NC_ON, NPasses);
            // The velocity uses the mean of the fin-tip and fin-base diameters.
            double dblV = cUtilTherm.Get_Gt(dblMWtube, (dblDtip + dblDbase) / 2) / dblROV;
            // Only one message is raised; the low bound is checked first.
            if (dblVmin > 0 && dblV < dblVmin)
            {
                cUtilTherm.Raise(boStop, "575", dblV, dblVmin, (int)CMeasUnitSystem.eUNITS.VEL, ref lngErr, ref sErrMsg);
            }
            else if (dblVmax > 0 && dblV > dblVmax)
            {
                cUtilTherm.Raise(boStop, "576", dblV, dblVmax, (int)CMeasUnitSystem.eUNITS.VEL, ref lngErr, ref sErrMsg);
            }
        }

        /// <summary>
        /// Refrigerant mass velocity below the minimum: warning
        /// </summary>
        public static void CheckRefrigerantMassVelocity(double dblG, double dblGmin, long lngCode, ref long lngErr, ref string sErrMsg)
        {
            // Warning only: the message is appended and lngErr is left as it is.
            if (dblG < dblGmin)
            {
                sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0030", dblG, dblGmin);
            }
        }
    }
}
