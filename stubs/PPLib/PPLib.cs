// STAND-IN for the outside property library PPLib, which cannot be had here.
// It does the real work from data: each fluid is a file <code>.txt in the working folder
// (a saturation table against T for a refrigerant, a liquid table against T for a brine,
// plus the critical temperature Tcrt or the freezing point FP), interpolated linearly in T.
// A blend gives its bubble and dew pressures as columns PL and PV instead of P; its saturation
// temperature and pressure at a quality x lie linearly between the bubble (x = 0) and dew (x = 1) ones.
// Units as the files give them: T °C, P Pa, density kg/m³, enthalpy J/kg, cp J/(kg·K),
// viscosity mPa·s, conductivity W/(m·K). No extrapolation: outside the table is an error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PPLib
{
    public static class cPPLib
    {
        public const int OK = 0;
        public const int UNKNOWN_FLUID = 1;
        public const int OUT_OF_RANGE = 2;

        private class cFluidTable
        {
            public Dictionary<string, double> Constants = new Dictionary<string, double>();
            public string[] Columns;
            public List<double[]> Rows = new List<double[]>();
        }

        private static string sFolder = "";
        private static readonly Dictionary<short, cFluidTable> oSides = new Dictionary<short, cFluidTable>();

        public static void SetWorkingFolder(string sPath)
        {
            sFolder = sPath;
        }

        /// <summary>Reads the file of the fluid into the side; UNKNOWN_FLUID when there is none.</summary>
        public static int SetFluid(int iCode, float flConc, short shSide)
        {
            string sFile = Path.Combine(sFolder, iCode.ToString(CultureInfo.InvariantCulture) + ".txt");
            if (!File.Exists(sFile)) { return UNKNOWN_FLUID; }
            cFluidTable oTable = new cFluidTable();
            foreach (string sLine in File.ReadAllLines(sFile))
            {
                string[] aWords = sLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (aWords.Length == 0 || aWords[0].StartsWith("#")) { continue; }
                if (aWords[0] == "T") { oTable.Columns = aWords; }
                else if (aWords.Length == 2 && char.IsLetter(aWords[0][0])) { oTable.Constants[aWords[0]] = Parse(aWords[1]); }
                else { oTable.Rows.Add(aWords.Select(Parse).ToArray()); }
            }
            oSides[shSide] = oTable;
            return OK;
        }

        /// <summary>
        /// One property of the side's fluid at T (°C) or P (Pa); a value below -1E+30 is "not given".
        /// Both given with T above Tsat(P): superheated vapour. dblX: the quality of a blend's saturation.
        /// </summary>
        public static int GetProp(string sProp, double dblT, double dblP, double dblX, short shSide, out double dblValue)
        {
            dblValue = -1E+35;
            if (!oSides.TryGetValue(shSide, out cFluidTable oTable)) { return UNKNOWN_FLUID; }
            if (oTable.Constants.TryGetValue(sProp, out dblValue)) { return OK; }
            dblValue = -1E+35;
            bool boT = dblT > -1E+30;
            bool boP = dblP > -1E+30;
            double dblTsat = boP ? AtQuality(oTable, dblX, s => SatTemperature(oTable, s, dblP)) : dblT;
            if (double.IsNaN(dblTsat)) { return OUT_OF_RANGE; }
            if (sProp == "Tsat") { dblValue = dblTsat; return OK; }
            if (sProp == "Psat") { dblValue = Math.Exp(AtQuality(oTable, dblX, s => Interpolate(oTable, s, dblT, true))); return Check(ref dblValue); }
            double dblTx = boT ? dblT : dblTsat;
            bool boSuperheated = boT && boP && sProp.EndsWith("V") && dblT > dblTsat;
            if (boSuperheated) { dblTx = dblTsat; }
            dblValue = Interpolate(oTable, sProp, dblTx, false);
            if (boSuperheated && sProp == "DenV")
            {
                dblValue = dblValue * (dblTsat + 273.15) / (dblT + 273.15);
            }
            else if (boSuperheated && sProp == "HV")
            {
                dblValue = dblValue + Interpolate(oTable, "CpV", dblTsat, false) * (dblT - dblTsat);
            }
            return Check(ref dblValue);
        }

        private static int Check(ref double dblValue)
        {
            if (double.IsNaN(dblValue)) { dblValue = -1E+35; return OUT_OF_RANGE; }
            return OK;
        }

        // Linear in T between the two rows around it (ln of the column where boLog); NaN outside the table.
        private static double Interpolate(cFluidTable oTable, string sColumn, double dblT, bool boLog)
        {
            int iCol = Array.IndexOf(oTable.Columns, sColumn);
            if (iCol < 0) { return double.NaN; }
            for (int i = 1; i < oTable.Rows.Count; i++)
            {
                double[] a0 = oTable.Rows[i - 1];
                double[] a1 = oTable.Rows[i];
                if (dblT < a0[0] || dblT > a1[0]) { continue; }
                double y0 = boLog ? Math.Log(a0[iCol]) : a0[iCol];
                double y1 = boLog ? Math.Log(a1[iCol]) : a1[iCol];
                return y0 + (y1 - y0) * (dblT - a0[0]) / (a1[0] - a0[0]);
            }
            return double.NaN;
        }

        // f of the pressure column P, or for a blend f of PL and PV weighted by the quality
        private static double AtQuality(cFluidTable oTable, double dblX, Func<string, double> f)
        {
            return Array.IndexOf(oTable.Columns, "P") >= 0 ? f("P") : (1 - dblX) * f("PL") + dblX * f("PV");
        }

        // The T whose ln Psat (column sColumn), interpolated linearly in T, is ln P; NaN outside the table.
        private static double SatTemperature(cFluidTable oTable, string sColumn, double dblP)
        {
            int iCol = Array.IndexOf(oTable.Columns, sColumn);
            if (iCol < 0 || dblP <= 0) { return double.NaN; }
            double dblLnP = Math.Log(dblP);
            for (int i = 1; i < oTable.Rows.Count; i++)
            {
                double[] a0 = oTable.Rows[i - 1];
                double[] a1 = oTable.Rows[i];
                double y0 = Math.Log(a0[iCol]);
                double y1 = Math.Log(a1[iCol]);
                if (dblLnP < y0 || dblLnP > y1) { continue; }
                return a0[0] + (a1[0] - a0[0]) * (dblLnP - y0) / (y1 - y0);
            }
            return double.NaN;
        }

        private static double Parse(string s)
        {
            return double.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
