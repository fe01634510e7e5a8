/*
 * Builds every message text of the library from a code and up to two values. Warnings are appended
 * to the text the caller already holds, so they pile up one per line. Errors set lngErr to 500000
 * and start the text afresh. A code missing from the table still yields a message. ManageError,
 * for caught exceptions, likewise replaces the text with the routine name and the exception's
 * message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CLMeasUnitSystem;

namespace clUtilities
{
    /// <summary>
    /// Messages of the library: errors (W5xxx, they stop the calculation) and warnings (W0xxx).
    /// </summary>
    public static class cExceptions
    {
        /// <summary>
        /// The W0 and W5 entries sharing a suffix (020–023, 025, 575, 576) give cUtilTherm.Raise
        /// the same wording whether boStop makes the message a warning or an error. Each text takes
        /// at most the two placeholders {0} and {1}.
        /// </summary>
        private static readonly Dictionary<string, string> oMessages = new Dictionary<string, string>
        {
            { "W0020", "The mean wall temperature {0} is at or below the brine freezing point {1}" },
            { "W0021", "The calculated mean wall temperature {0} is at or below the brine freezing point {1}" },
            { "W0022", "The mean of brine outlet and dew temperature {0} is below the minimum wall temperature {1}" },
            { "W0023", "The brine-side fouling {0} is outside the range {1} m²K/W" },
            { "W0024", "The shell-side Reynolds number {0} is outside the range of the correlation ({1})" },
            { "W0025", "The shell-side pressure drop {0} is above the maximum {1}" },
            { "W0030", "The refrigerant mass velocity {0} is below the minimum {1} kg/(m²s)" },
            { "W0031", "The refrigerant velocity in the outlet nozzle {0} is above the maximum {1}" },
            { "W0032", "The brine temperature iteration did not converge" },
            { "W0508", "The pressure iteration of the superheating zone did not converge" },
            { "W0510", "The quality iteration at the evaporation start did not converge" },
            { "W0535", "An inner iteration of the rating (evaporation start or wall temperature) did not converge" },
            { "W0536", "The rating did not reach the tolerance: the capacity deviation is within twice of it" },
            { "W0539", "The superheat {0} is above the maximum {1} that the brine temperatures allow" },
            { "W0575", "The refrigerant vapour velocity {0} is below the minimum {1}" },
            { "W0576", "The refrigerant vapour velocity {0} is above the maximum {1}" },
            { "W0900", "The pressure drop of the piping {0} Pa is above that left to the expansion valve {1} Pa" },
            { "W0901", "The refrigerant pressure drop {0} is above the maximum {1}" },
            { "W0903", "The calculated dew temperature {0} is below the minimum {1}" },
            { "W0904", "The calculated dew temperature {0} is above the maximum {1}" },
            { "W0905", "The condensing bubble temperature less the calculated dew temperature {0} is below {1}" },
            { "W0906", "The brine outlet temperature less the calculated dew temperature {0} is below the minimum approach {1}" },
            { "W5001", "The fluid {0} is not in the property library" },
            { "W5002", "The property {0} is outside the range of the property data at {1}" },
            { "W5008", "The brine outlet temperature {0} is not below the inlet temperature {1}" },
            { "W5010", "The correlation {0} is not available for {1}" },
            { "W5011", "Temperature cross: the temperature differences {0} and {1} must be above zero" },
            { "W5012", "The refrigerant inlet nozzle area {0} m² is not smaller than the inlet head of a circuit {1} m²" },
            { "W5013", "The tube disposition {0} is not known" },
            { "W5014", "The baffles do not fit in the tube length: the end baffle spacing would be {0} m" },
            { "W5015", "The LMTD correction factor cannot be computed for R = {0} and P = {1}" },
            { "W5020", "The mean wall temperature {0} is at or below the brine freezing point {1}" },
            { "W5021", "The calculated mean wall temperature {0} is at or below the brine freezing point {1}" },
            { "W5022", "The mean of brine outlet and dew temperature {0} is below the minimum wall temperature {1}" },
            { "W5023", "The brine-side fouling {0} is outside the range {1} m²K/W" },
            { "W5025", "The shell-side pressure drop {0} is above the maximum {1}" },
            { "W5026", "The brine crossflow velocity {0} is above the maximum {1}" },
            { "W5509", "The superheating zone length {0} m reaches the tube length {1} m" },
            { "W5526", "This number of brine and refrigerant passes is not available" },
            { "W5545", "The rating does not converge" },
            { "W5564", "The condensing bubble temperature less the dew temperature {0} is below {1}" },
            { "W5565", "The superheat {0} is above the maximum {1}" },
            { "W5566", "The brine outlet temperature less the dew temperature {0} is below the minimum approach {1}" },
            { "W5575", "The refrigerant vapour velocity {0} is below the minimum {1}" },
            { "W5576", "The refrigerant vapour velocity {0} is above the maximum {1}" },
            { "W5830", "The dew temperature {0} is above the critical temperature {1}" },
            { "W5832", "The condensing temperature {0} is above the critical temperature {1}" },
            { "W5900", "The condensing pressure leaves no pressure drop to the expansion valve" },
            { "W5903", "The quality at the distributor inlet is below {0}" },
            { "W5904", "The distributor pressure drop is above {0} Pa" },
        };

        /// <summary>
        /// An unexpected exception stops the calculation
        /// </summary>
        public static void ManageError(string sRoutine, Exception exc, ref long lngErr, ref string sErrMsg)
        {
            // Same error code as the W5 messages, so callers test one value, lngErr > 0, for any
            // stop.
            lngErr = 500000;
            // Replaces, not appends, so warnings gathered in sErrMsg before the exception are
            // lost.
            sErrMsg = sRoutine + ": " + exc.Message;
        }

        /// <summary>
        /// The message of sCode with the values (and the unit's symbol after them), on a new line after sErrMsg
        /// </summary>
        public static string FormatMessage(string sErrMsg, string sCode, object oVal1 = null, object oVal2 = null, int iUnit = -999)
        {
            // Stays empty for a unit with no case below, e.g. the default -999, so the values then
            // print bare.
            string sUnit = "";
            switch ((CMeasUnitSystem.eUNITS)iUnit)
            {
                // ST is a temperature difference, hence kelvin; T below is an absolute temperature
                // in °C.
                case CMeasUnitSystem.eUNITS.ST: sUnit = " K"; break;
                case CMeasUnitSystem.eUNITS.T: sUnit = " °C"; break;
                case CMeasUnitSystem.eUNITS.VEL: sUnit = " m/s"; break;
                case CMeasUnitSystem.eUNITS.P: sUnit = " Pa"; break;
            }
            string sText;
            if (!oMessages.TryGetValue(sCode, out sText))
            {
                // Falls back to a generic text that still shows both values, so an unlisted code
                // is never lost.
                sText = "Message " + sCode + " {0} {1}";
            }
            // The unit follows each value, and a null value still gets it. Example:
            // FormatMessage("", "W5011", 1.234, -0.5, ST) gives "W5011: Temperature cross: the
            // temperature differences 1.23 K and -0.50 K must be above zero".
            sText = sCode + ": " + sText.Replace("{0}", FormatValue(oVal1) + sUnit).Replace("{1}", FormatValue(oVal2) + sUnit);
            // A null or empty sErrMsg starts a new text; otherwise the message goes on a new line
            // after the earlier ones.
            return string.IsNullOrEmpty(sErrMsg) ? sText : sErrMsg + Environment.NewLine + sText;
        }

        private static string FormatValue(object oVal)
        {
            // Strings pass through unchanged, so callers can set their own precision.
            // CheckFoulingBrineSide does this with six decimals, which "0.00" would round to 0.00.
            if (oVal == null || oVal is string) { return (string)oVal ?? ""; }
            // Invariant culture keeps the decimal point a dot whatever the machine's locale. Any
            // boxed number (int, float, double) is converted before two-decimal rounding.
            return Convert.ToDouble(oVal).ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
