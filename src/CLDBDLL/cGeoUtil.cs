using System;
using clUtilities;

namespace CLDBDLL
{
    /// <summary>
    /// Surfaces and area ratios of the tubes and heads
    /// </summary>
    public static class cGeoUtil
    {
        /// <summary>
        /// Surface [m²] of the active tubes: (L - DeltaL)·SperM·NTT·NC_ON/NC
        /// </summary>
        public static double CalculateTubesSurface(double dblL, double dblDeltaL, double dblSperM, double NTT, double NC, double NC_ON)
        {
            return (dblL - dblDeltaL) * dblSperM * NTT * NC_ON / NC;
        }

        /// <summary>
        /// Area ratio (below 1) of the refrigerant inlet nozzle to the inlet head of one circuit, the segment of height Hbw
        /// across the shell bore Dsi shared by the NC circuits
        /// </summary>
        public static double Get_SurfRatioNoz(double dblDsi, double dblHbw, double NC, double dblDin, ref long lngErr, ref string sErrMsg)
        {
            double dblR = dblDsi / 2;
            double dblHead = (Math.Pow(dblR, 2) * Math.Acos((dblR - dblHbw) / dblR) - (dblR - dblHbw) * Math.Sqrt(2 * dblR * dblHbw - Math.Pow(dblHbw, 2))) / NC;
            double dblNoz = Math.PI * Math.Pow(dblDin, 2) / 4;
            if (!(dblNoz < dblHead))
            {
                lngErr = 500000;
                sErrMsg = cExceptions.FormatMessage("", "W5012", dblNoz, dblHead);
                return -1E+35f;
            }
            return dblNoz / dblHead;
        }

        /// <summary>
        /// Ratio of the flow area of a circuit's tubes (NTTperC of mean inner diameter DiMe) to the head area
        /// </summary>
        public static double Get_SurfaceRatio(double dblRsh, int iTubeDisposition, double dblHeadAreaO, double dblDiMe, double dblNTTperC)
        {
            return dblNTTperC * Math.PI * Math.Pow(dblDiMe, 2) / 4 / dblHeadAreaO;
        }
    }
}
