// How a caller starts the library: reads flIN and flCheckValue from a file, points the property library at the
// stand-in's fluid files, picks the fluids and runs each public method once, printing lngErr, sErrMsg and the main figures.
using System;
using System.Globalization;
using System.IO;
using clEvapDX;

float[] flIN = new float[172];
float[] flCheckValue = new float[26];
float[] flOUT = new float[235];
// Every slot starts at -1E+35, the library's "not given" value (GetOnePP treats only values above
// -1E+30 as given), so entries the file leaves out stay unset.
Array.Fill(flIN, -1E+35f);
Array.Fill(flCheckValue, -1E+35f);
foreach (string sLine in File.ReadAllLines(args[0]))
{
    // Text after '#' is dropped and the rest is split on whitespace. For example, "IN 5 12.5" sets
    // flIN[5] = 12.5, and lines with fewer than three words are skipped.
    string[] aWords = sLine.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
    if (aWords.Length < 3) { continue; }
    // Any first word other than "IN" fills flCheckValue. An index out of range or a number that
    // won't parse throws.
    float[] flTarget = aWords[0] == "IN" ? flIN : flCheckValue;
    flTarget[int.Parse(aWords[1])] = float.Parse(aWords[2], CultureInfo.InvariantCulture);
}

EvapDXRate oEvap = new EvapDXRate();
long lngErr = 0;
string sErrMsg = "";
// Report clears only the message, not lngErr, so a code set by one call is still there for the
// calls after it.
void Report(string sMethod)
{
    Console.WriteLine($"{sMethod}: lngErr {lngErr} {sErrMsg}");
    sErrMsg = "";
}
void Show(string sName, double dblValue, string sUnit) => Console.WriteLine($"  {sName,-32} {dblValue,12:0.###} {sUnit}");

// The fluid files are looked up in a "fluids" folder beside the executable, and this is set before
// the fluids are chosen.
oEvap.SetPPLWF(Path.Combine(AppContext.BaseDirectory, "fluids"), ref lngErr, ref sErrMsg);
Report("SetPPLWF");
oEvap.SetFluid((int)flIN[1], flIN[2], 1, ref lngErr, ref sErrMsg);
Report("SetFluid brine " + flIN[1]);
oEvap.SetFluid((int)flIN[8], 0, 2, ref lngErr, ref sErrMsg);
Report("SetFluid refrigerant " + flIN[8]);

// The result is written back into flIN[14], which the ratings below read; the display multiplies
// it by 1000 to show L/s.
flIN[14] = (float)oEvap.BalanceSingPh(3, flIN[5], flIN[3], (int)flIN[1], flIN[12], flIN[13], -1E+35f, flIN[11], 1, true, ref lngErr, ref sErrMsg);
Report("BalanceSingPh");
Show("brine flow", flIN[14] * 1000, "L/s");

// flTDew is passed by ref, so the call can change this copy while flIN[18] stays as read.
float flTDew = flIN[18], flTMean = 0, flTX = 0, flTCB = 0;
oEvap.CalculateMeanRefTemperature(false, ref flTDew, ref flTMean, ref flTX, ref lngErr, ref sErrMsg, ref flTCB);
Report("CalculateMeanRefTemperature");
Show("bubble temperature at the dew pressure", flTCB, "°C");
Show("mean refrigerant temperature", flTMean, "°C");

oEvap.MakeEvapRating(flIN, flOUT, ref lngErr, ref sErrMsg);
Report("MakeEvapRating");
Show("evaporating pressure", oEvap.pRPP.Pev, "Pa");
Show("inlet quality", oEvap.pRPP.Xi, "");
// MakeSQDRating reads oEvap.pRPP as filled here, so it only runs when this rating raised no error.
if (lngErr > 0) { return 1; }

oEvap.MakeSQDRating(flIN, flCheckValue, flOUT, oEvap.pRPP, ref lngErr, ref sErrMsg);
Report("MakeSQDRating");
if (lngErr > 0) { return 1; }
Show("nominal capacity", flOUT[4], "W");
Show("calculated capacity", flOUT[75], "W");
Show("capacity deviation", flOUT[76], "%");
Show("dew temperature found", flOUT[74], "°C");
Show("evaporation start temperature", flOUT[73], "°C");
Show("refrigerant mass flow", flOUT[92], "kg/s");
Show("tube mass velocity", flOUT[93], "kg/(m²s)");
Show("vapour velocity at the outlet", flOUT[58], "m/s");
Show("U (internal area, LMTD)", flOUT[78], "W/(m²K)");
Show("U (external area)", flOUT[232], "W/(m²K)");
Show("shell-side HTC", flOUT[66], "W/(m²K)");
Show("evaporation HTC", flOUT[67], "W/(m²K)");
Show("LMTD", flOUT[77], "K");
Show("internal area", flOUT[7], "m²");
Show("external area", flOUT[221], "m²");
Show("superheating zone length", flOUT[18], "m");
Show("refrigerant outlet temperature", flOUT[81], "°C");
Show("brine freezing point", flOUT[223], "°C");
Show("brine crossflow velocity", flOUT[230], "m/s");
Show("shell pressure drop", flOUT[45], "Pa");
Show("refrigerant pressure drop", flOUT[64], "Pa");
Show("distributor pressure drop", flOUT[59], "Pa");

// Feeds the rating's refrigerant mass flow (flOUT[92]) and dew temperature (flOUT[74]) back in to
// recompute a capacity.
double dblQ = oEvap.BalanceTwoPh(flOUT[92], flOUT[74], flIN[19], flIN[20], flIN[21], ref lngErr, ref sErrMsg);
Report("BalanceTwoPh");
Show("capacity of that refrigerant flow", dblQ, "W");
return 0;
