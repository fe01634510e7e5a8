using System;
using System.Globalization;
using System.IO;
using clEvapDX;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace clEvapDX.Tests
{
    /// <summary>
    /// The example's water chiller (example/chiller.txt) and an EvapDXRate set up as a caller does it
    /// </summary>
    internal static class Chiller
    {
        /// <summary>
        /// The fluids folder lies next to the test binaries. Code 1 goes to side 1 and 134 to side
        /// 2. Errors from these calls are not checked.
        /// </summary>
        public static EvapDXRate NewEvap()
        {
            EvapDXRate oEvap = new EvapDXRate();
            long lngErr = 0;
            string sErrMsg = "";
            oEvap.SetPPLWF(Path.Combine(AppContext.BaseDirectory, "fluids"), ref lngErr, ref sErrMsg);
            oEvap.SetFluid(1, 0, 1, ref lngErr, ref sErrMsg);
            oEvap.SetFluid(134, 0, 2, ref lngErr, ref sErrMsg);
            return oEvap;
        }

        /// <summary>flIN and flCheckValue of the file, with the water flow of 100 kW from 12 to 7 °C</summary>
        public static (float[] flIN, float[] flCheckValue) Load()
        {
            float[] flIN = new float[172];
            float[] flCheckValue = new float[26];
            // Entries that the file does not name stay at -1E+35, the "not given" marker.
            Array.Fill(flIN, -1E+35f);
            Array.Fill(flCheckValue, -1E+35f);
            foreach (string sLine in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "chiller.txt")))
            {
                // Text after '#' is a comment. A line needs a kind, an index and a value.
                string[] aWords = sLine.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (aWords.Length < 3) { continue; }
                (aWords[0] == "IN" ? flIN : flCheckValue)[int.Parse(aWords[1])] = float.Parse(aWords[2], CultureInfo.InvariantCulture);
            }
            // Set after the file, so it wins over the file's value. It matches the 4.7 to 4.85 L/s
            // that BalanceSingPh gives for 100 kW from 12 to 7 °C.
            flIN[14] = 0.004771f;
            return (flIN, flCheckValue);
        }

        /// <summary>MakeEvapRating then MakeSQDRating, as a caller joins them</summary>
        public static float[] Rate(EvapDXRate oEvap, float[] flIN, float[] flCheckValue, ref long lngErr, ref string sErrMsg)
        {
            float[] flOUT = new float[235];
            oEvap.MakeEvapRating(flIN, flOUT, ref lngErr, ref sErrMsg);
            if (lngErr > 0) { return flOUT; }
            // MakeSQDRating reads pRPP, which MakeEvapRating filled, so this order is required.
            oEvap.MakeSQDRating(flIN, flCheckValue, flOUT, oEvap.pRPP, ref lngErr, ref sErrMsg);
            return flOUT;
        }
    }
}
