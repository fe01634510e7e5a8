using System;
using clUtilities;
using CLMeasUnitSystem;

namespace clUtilTherm
{
    /// <summary>
    /// Thermal utilities: temperature differences, mass velocities, correction factors, next guesses and checks
    /// </summary>
    public static class cUtilTherm
    {
        /// <summary>
        /// True for counter-current: FlowType 0 = counter-current (the refrigerant outlet meets the brine inlet),
        /// 1 = co-current, for each configuration of Get_EvaporatorConfiguration
        /// </summary>
        public static bool Get_FlowConfiguration(int iConfiguration, short FlowType)
        {
            return FlowType == 0;
        }

        /// <summary>
        /// Log-mean of two temperature differences; one at or below zero is a temperature cross
        /// </summary>
        public static double CalcLMTD(double dblDT1, double dblDT2, ref long lngErr, ref string sErrMsg)
        {
            if (dblDT1 <= 0 || dblDT2 <= 0)
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5011", dblDT1, dblDT2, (int)CMeasUnitSystem.eUNITS.ST);
                return -1E+35f;
            }
            // The relative tolerance avoids 0/0 in the log form; for example, 10 and 10.000005
            // return 10.
            if (Math.Abs(dblDT1 - dblDT2) < 1E-6 * dblDT1)
            {
                return dblDT1;
            }
            // For example, 10 and 5 K give 5/ln 2 ≈ 7.21 K.
            return (dblDT1 - dblDT2) / Math.Log(dblDT1 / dblDT2);
        }

        /// <summary>
        /// The two terminal temperature differences: counter-current pairs the brine inlet with Tref1 (dew/outlet side),
        /// co-current pairs it with Tref2 (refrigerant inlet side)
        /// </summary>
        public static void CalculateDT(bool boCC, double dblTref1, double dblWTo, double dblTref2, double dblWTi, ref double dblDT1, ref double dblDT2, ref long lngErr, ref string sErrMsg)
        {
            dblDT1 = boCC ? dblWTi - dblTref1 : dblWTi - dblTref2;
            dblDT2 = boCC ? dblWTo - dblTref2 : dblWTo - dblTref1;
            // Unlike CalcLMTD, both differences are still returned when the check fails.
            if (dblDT1 <= 0 || dblDT2 <= 0)
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5011", dblDT1, dblDT2, (int)CMeasUnitSystem.eUNITS.ST);
            }
        }

        /// <summary>
        /// Mass velocity [kg/(m²·s)] of the mass flow MW [kg/s] in a tube of diameter D [m]
        /// </summary>
        public static double Get_Gt(double dblMW, double dblD)
        {
            // For example, 0.01 kg/s in D = 0.02 m gives about 31.8 kg/(m²·s).
            return dblMW / (Math.PI * Math.Pow(dblD, 2) / 4);
        }

        /// <summary>
        /// Mass flow per tube [kg/s]: RMFR over the tubes of one pass of the active circuits
        /// </summary>
        public static double Get_rWMT(double dblRMFR, double NTT, double NC, double NC_ON, double NPasses)
        {
            // Tubes of one pass = NTT/NC·NC_ON/NPasses. For example, 200/4·2/2 = 50 tubes, so RMFR
            // 1 gives 0.02 per tube.
            return dblRMFR / (NTT / NC * NC_ON / NPasses);
        }

        /// <summary>
        /// LMTD correction factor F: 1 for the configurations 0 and 2 (equal passes), else the
        /// one-shell-pass / two-tube-pass formula (Bowman, Mueller and Nagle) in R and P; for configuration 3 (two brine
        /// passes) that formula at the P1 of one of two shells in series: X = ((1 - P·R)/(1 - P))^(1/2),
        /// P1 = (X - 1)/(X - R), and P1 = P/(2 - P) when R = 1
        /// </summary>
        public static double Get_TFactor(int iConfiguration, double dblTwIn, double dblTwOut, double dblTrIn, double dblTrOut, ref long lngErr, ref string sErrMsg)
        {
            if (iConfiguration == 0 || iConfiguration == 2)
            {
                return 1;
            }
            //Taken from the brine side: P its effectiveness, R the refrigerant's temperature change over the brine's
            double P = (dblTwIn - dblTwOut) / (dblTwIn - dblTrIn);
            // The absolute value makes the direction of the refrigerant temperature change
            // irrelevant.
            double R = Math.Abs(dblTrOut - dblTrIn) / (dblTwIn - dblTwOut);
            if (iConfiguration == 3)
            {
                // Turns the overall P of the two shells into the P1 of one shell.
                double X = Math.Sqrt((1 - P * R) / (1 - P));
                P = Math.Abs(R - 1) < 1E-6 ? P / (2 - P) : (X - 1) / (X - R);
            }
            double S = Math.Sqrt(R * R + 1);
            double dblF;
            // R = 1 needs its own limit form, since the general one divides by R - 1.
            if (Math.Abs(R - 1) < 1E-6)
            {
                dblF = S * P / (1 - P) / Math.Log((2 - P * (2 - S)) / (2 - P * (2 + S)));
            }
            else
            {
                dblF = S * Math.Log((1 - P) / (1 - P * R)) / ((R - 1) * Math.Log((2 - P * (R + 1 - S)) / (2 - P * (R + 1 + S))));
            }
            // Logs of non-positive arguments give NaN when P lies beyond the reachable range. The
            // 1.0001 bound allows for rounding.
            if (double.IsNaN(dblF) || dblF <= 0 || dblF > 1.0001)
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5015", R, P);
                return -1E+35f;
            }
            return dblF;
        }

        /// <summary>
        /// The dew temperature that makes U·LMTD = Q/A, keeping the glide Tstart - Tdew (bisection)
        /// </summary>
        public static double CalcTdew_Evap(double dblQperA, double dblU, double dblWTi, double dblWTo, double dblTdew, double dblTstart, bool boCC)
        {
            double dblGlide = dblTstart - dblTdew;
            double dblLMTD = dblQperA / dblU;
            // The upper bracket sits 1E-6 below where a terminal difference reaches zero.
            double dblHigh = (boCC ? Math.Min(dblWTi, dblWTo - dblGlide) : Math.Min(dblWTi - dblGlide, dblWTo)) - 1E-6;
            // The bracket spans 100 K. A root outside it converges to an edge.
            double dblLow = dblHigh - 100;
            // 60 halvings of 100 K reach below double resolution.
            for (int i = 0; i < 60; i++)
            {
                double dblT = (dblLow + dblHigh) / 2;
                double dblDT1 = boCC ? dblWTi - dblT : dblWTi - dblT - dblGlide;
                double dblDT2 = boCC ? dblWTo - dblT - dblGlide : dblWTo - dblT;
                double dblLM = Math.Abs(dblDT1 - dblDT2) < 1E-9 ? dblDT1 : (dblDT1 - dblDT2) / Math.Log(dblDT1 / dblDT2);
                // LMTD falls as T rises, so a too-large value moves the lower bound up.
                if (dblLM > dblLMTD) { dblLow = dblT; } else { dblHigh = dblT; }
            }
            return (dblLow + dblHigh) / 2;
        }

        /// <summary>
        /// Next guess of the dew temperature: the secant through the last two (Tdew, deviation %) points;
        /// with one point, dblTdewP where given, else 1 K up for a capacity above the nominal, down below it
        /// </summary>
        public static double CalcNextRefTemp(int i, double[] adblTdew, double[] adblDev, double dblTdewP)
        {
            // Equal deviations would divide by zero, so the fallbacks below handle them.
            if (i >= 1 && adblDev[i] != adblDev[i - 1])
            {
                return adblTdew[i] - adblDev[i] * (adblTdew[i] - adblTdew[i - 1]) / (adblDev[i] - adblDev[i - 1]);
            }
            if (Math.Round(dblTdewP - -1E+35f, 3) != 0)
            {
                return dblTdewP;
            }
            // A deviation of zero returns the same temperature.
            return adblTdew[i] + Math.Sign(adblDev[i]) * 1.0;
        }

        /// <summary>
        /// Wall at or below the freezing point: error when boStopAll, else warning; boR1/boR1Nom pick the
        /// message of the input check (both true) or of the output check
        /// </summary>
        public static void CheckFreezPoint(double dblTwall, double dblFP, bool boStopAll, ref long lngErr, ref string sErrMsg, bool boR1, bool boR1Nom)
        {
            if (dblTwall > dblFP) { return; }
            string sCode = (boR1 && boR1Nom) ? "020" : "021";
            Raise(boStopAll, sCode, dblTwall, dblFP, (int)CMeasUnitSystem.eUNITS.T, ref lngErr, ref sErrMsg);
        }

        /// <summary>
        /// The mean of brine outlet and dew temperature below the minimum wall temperature: error when boStop, else warning
        /// </summary>
        public static void CheckMinTWall(double dblWTo, double dblTdew, double dblTwMin, ref long lngErr, ref string sErrMsg, bool boStop)
        {
            // The mean of brine outlet and dew temperature stands in for the wall.
            double dblTwall = (dblWTo + dblTdew) / 2;
            if (Math.Round(dblTwMin - -1E+35f, 3) == 0 || dblTwall >= dblTwMin) { return; }
            Raise(boStop, "022", dblTwall, dblTwMin, (int)CMeasUnitSystem.eUNITS.T, ref lngErr, ref sErrMsg);
        }

        /// <summary>
        /// A given brine-side fouling outside [min, max]: error when boStop, else warning
        /// </summary>
        public static void CheckFoulingBrineSide(double dblFoul, double dblMin, double dblMax, ref long lngErr, ref string sErrMsg, bool boStop)
        {
            // A negative fouling means not given. A negative limit disables that side of the
            // check.
            if (dblFoul < 0) { return; }
            bool boLow = dblMin >= 0 && dblFoul < dblMin;
            bool boHigh = dblMax >= 0 && dblFoul > dblMax;
            if (!boLow && !boHigh) { return; }
            // The values are preformatted with six decimals, and -999 marks them as unitless.
            Raise(boStop, "023", dblFoul.ToString("0.000000"), dblMin.ToString("0.000000") + " - " + dblMax.ToString("0.000000"), -999, ref lngErr, ref sErrMsg);
        }

        /// <summary>
        /// Shell Reynolds number outside the range of Zukauskas' correlation (10 to 2E+06): warning
        /// </summary>
        public static void CheckReynoldsN(double dblRe, ref long lngErr, ref string sErrMsg)
        {
            if (dblRe < 10 || dblRe > 2E+06)
            {
                sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0024", dblRe, "10 - 2000000");
            }
        }

        // An error W5+sCode when boStop, else a warning W0+sCode
        internal static void Raise(bool boStop, string sCode, object oVal1, object oVal2, int iUnit, ref long lngErr, ref string sErrMsg)
        {
            if (boStop)
            {
                // An error replaces the earlier messages and sets lngErr.
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5" + sCode, oVal1, oVal2, iUnit);
            }
            else
            {
                // A warning is appended to the earlier messages and leaves lngErr unchanged.
                sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0" + sCode, oVal1, oVal2, iUnit);
            }
        }
    }
}
