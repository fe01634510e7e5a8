using System;
using clUtilities;

namespace clShell
{
    /// <summary>
    /// Pitches of the tube dispositions. The disposition codes (flIN[51]) give the angle of the layout,
    /// measured as TEMA does against the crossflow:
    /// 0 = 30° triangular, 1 = 60° rotated triangular, 2 = 90° square (in line), 3 = 45° rotated square.
    /// </summary>
    public static class cBUNDLEGeo
    {
        /// <summary>
        /// Checks the disposition: one it doesn't know is an error
        /// </summary>
        public static void Get_Pitchs(int iTubeDisposition, double dblLtp, double dblPPTpitch, double dblPLTpitch, ref long lngErr, ref string sErrMsg)
        {
            double dblST, dblSL;
            Pitchs(iTubeDisposition, dblLtp, out dblST, out dblSL, ref lngErr, ref sErrMsg);
        }

        /// <summary>
        /// Transverse pitch ST and longitudinal pitch SL (parallel to the flow) from the tube pitch Ltp [m]
        /// </summary>
        internal static bool Pitchs(int iTubeDisposition, double dblLtp, out double dblST, out double dblSL, ref long lngErr, ref string sErrMsg)
        {
            double[] adblFactors;
            switch (iTubeDisposition)
            {
                case 0: adblFactors = new double[] { 1, Math.Sqrt(3) / 2 }; break;
                case 1: adblFactors = new double[] { Math.Sqrt(3), 0.5 }; break;
                case 2: adblFactors = new double[] { 1, 1 }; break;
                case 3: adblFactors = new double[] { Math.Sqrt(2), Math.Sqrt(2) / 2 }; break;
                default:
                    dblST = dblSL = -1E+35f;
                    lngErr = 500000;
                    sErrMsg = cExceptions.FormatMessage("", "W5013", iTubeDisposition);
                    return false;
            }
            dblST = adblFactors[0] * dblLtp;
            dblSL = adblFactors[1] * dblLtp;
            return true;
        }
    }
}
