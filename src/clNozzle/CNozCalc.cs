using System;
using clUtilities;
using CLMeasUnitSystem;

namespace clNozzle
{
    public static class CNozCalc
    {
        /// <summary>
        /// Vapour velocity in the outlet nozzle of one active circuit above Vmax (where given): warning
        /// </summary>
        public static void CheckNozVelocity(double dblRMFR, double NC, double NC_ON, double dblD, double dblROV, int iVmin, double dblVmax, ref long lngErr, ref string sErrMsg)
        {
            // Flow of one active circuit over its vapour density times the circular area πD²/4
            // gives the velocity [m/s].
            double dblV = dblRMFR / NC_ON / (dblROV * Math.PI * Math.Pow(dblD, 2) / 4);
            if (dblVmax > 0 && dblV > dblVmax)
            {
                // Appended to the earlier messages with lngErr left as it is, so this stays a
                // warning.
                sErrMsg = cExceptions.FormatMessage(sErrMsg, "W0031", dblV, dblVmax, (int)CMeasUnitSystem.eUNITS.VEL);
            }
        }
    }
}
