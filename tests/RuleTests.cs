/*
 * Checks the helper libraries that the evaporator rating calls: log-mean and correction-factor
 * formulas, the dew-temperature iteration, freezing and fouling checks, the property wrapper, tube
 * and shell geometry, and shell and tube correlations. Tests compare calls with hand-computed
 * values or scaling laws, and most also feed an input that must stop or warn. Every call reports
 * through the shared lngErr and sErrMsg fields: 500000 marks a stop, while a warning leaves lngErr
 * alone and only adds its code. Three tests call Chiller.NewEvap first so that the fluid tables
 * and R134a are in place.
 */
using CLDBDLL;
using clDeclare;
using clNozzle;
using clPhysProp;
using clShell;
using clTubes;
using clUtilTherm;
using Xunit;

namespace clEvapDX.Tests
{
    /// <summary>The rules that the public methods rest on, a part at a time</summary>
    public class RuleTests
    {
        /// <summary>
        /// xUnit builds a new RuleTests for every test, so each test starts with lngErr 0 and an
        /// empty message. Within one test the values carry over from call to call, so a later
        /// Assert.Equal(0, lngErr) covers every call before it.
        /// </summary>
        private long lngErr;
        private string sErrMsg = "";

        [Fact]
        public void LMTD_is_the_log_mean_and_a_temperature_cross_is_an_error()
        {
            // (10 − 5)/ln(10/5) = 5/0.6931 = 7.2135. Equal end differences, where that formula
            // would divide zero by zero, give their common value 4. A negative end difference is a
            // temperature cross and stops with W5011.
            Assert.Equal(7.2135, cUtilTherm.CalcLMTD(10, 5, ref lngErr, ref sErrMsg), 4);
            Assert.Equal(4, cUtilTherm.CalcLMTD(4, 4, ref lngErr, ref sErrMsg), 6);
            Assert.Equal(0, lngErr);
            cUtilTherm.CalcLMTD(-1, 5, ref lngErr, ref sErrMsg);
            Assert.Equal(500000, lngErr);
            Assert.Contains("W5011", sErrMsg);
        }

        [Fact]
        public void F_factor_is_one_for_equal_passes_and_follows_the_1_2_formula_otherwise()
        {
            // With hot 20 → 15 and cold 10 → 15, R = 5/5 = 1 and P = 5/10 = 0.5. Configuration 0
            // returns F = 1 whatever the temperatures.
            Assert.Equal(1, cUtilTherm.Get_TFactor(0, 20, 15, 10, 15, ref lngErr, ref sErrMsg));
            //R = 1, P = 0.5: F = 0.80 (Bowman, Mueller and Nagle chart)
            Assert.Equal(0.802, cUtilTherm.Get_TFactor(1, 20, 15, 10, 15, ref lngErr, ref sErrMsg), 3);
            //Configuration 3, two shells in series: P1 = P/(2 - P) = 1/3, F = 0.957, above the one shell's
            Assert.Equal(0.957, cUtilTherm.Get_TFactor(3, 20, 15, 10, 15, ref lngErr, ref sErrMsg), 3);
            Assert.Equal(0, lngErr);
            // Hot 20 → 10 against cold 10 → 20 gives P = 10/10 = 1, a full approach for which no F
            // exists, so W5015 is raised.
            cUtilTherm.Get_TFactor(3, 20, 10, 10, 20, ref lngErr, ref sErrMsg);
            Assert.Contains("W5015", sErrMsg);
        }

        [Fact]
        public void Next_dew_temperature_is_the_secant_else_the_given_guess_else_a_step()
        {
            double[] adblTdew = { 2, 4 };
            double[] adblDev = { 10, -10 };
            // Dew temperatures 2 and 4 give deviations +10 and −10, so the secant crosses zero at
            // 2 + 2·10/20 = 3. At step 0 a given guess of 2.5 is returned as is. The sentinel
            // −1E+35 means no guess, and the result 3 then comes from the first dew temperature.
            Assert.Equal(3, cUtilTherm.CalcNextRefTemp(1, adblTdew, adblDev, -1E+35f), 6);
            Assert.Equal(2.5, cUtilTherm.CalcNextRefTemp(0, adblTdew, adblDev, 2.5), 6);
            Assert.Equal(3, cUtilTherm.CalcNextRefTemp(0, adblTdew, adblDev, -1E+35f), 6);
            //The dew temperature that gives back the LMTD of a known case, counter-current, no glide
            double dblLMTD = cUtilTherm.CalcLMTD(12 - 3, 7 - 3, ref lngErr, ref sErrMsg);
            // The first two arguments carry the LMTD as their ratio. End differences 12 − 3 and 7
            // − 3 give 5/ln(9/4) = 6.166, and inverting that must give back 3 °C.
            Assert.Equal(3, cUtilTherm.CalcTdew_Evap(dblLMTD * 1000, 1000, 12, 7, 0, 0, true), 4);
            //A blend starting 3 K below its dew temperature: counter-current, the dew end may lie above the brine outlet
            dblLMTD = cUtilTherm.CalcLMTD(12 - 8, 7 - 5, ref lngErr, ref sErrMsg);
            // Counter-current, the brine inlet at 12 °C faces the dew end at 8 °C, and the brine
            // outlet at 7 °C faces the refrigerant inlet at 5 °C. That makes end differences of 4
            // and 2 K. The solved dew temperature of 8 lies above the 7 °C outlet and is not
            // refused.
            Assert.Equal(8, cUtilTherm.CalcTdew_Evap(dblLMTD * 1000, 1000, 12, 7, 8, 5, true), 4);
        }

        [Fact]
        public void Wall_and_fouling_checks_stop_or_warn()
        {
            // The freezing check only warns with W0021 and leaves lngErr at 0. The fouling check
            // that follows stops with 500000 and W5023.
            cUtilTherm.CheckFreezPoint(-0.5, 0, false, ref lngErr, ref sErrMsg, false, false);
            Assert.Equal(0, lngErr);
            Assert.Contains("W0021", sErrMsg);
            cUtilTherm.CheckFoulingBrineSide(0.001, 0, 0.0001, ref lngErr, ref sErrMsg, true);
            Assert.Equal(500000, lngErr);
            Assert.Contains("W5023", sErrMsg);
        }

        [Fact]
        public void Property_wrapper_reads_the_tables_and_refuses_out_of_range()
        {
            // The new cPProp answers for R134a on slot 2 without its own fluid call, so the fluids
            // set through NewEvap are held beyond that EvapDXRate. −1E+35 marks the argument that
            // is not given: the pressure for Psat and the temperature for Tsat.
            Chiller.NewEvap();
            cPProp oPP = new cPProp();
            Assert.InRange(oPP.GetOnePP("Psat", 0, -1E+35f, 1, 2, ref lngErr, ref sErrMsg), 292000, 294000);
            Assert.Equal(10, oPP.GetOnePP("Tsat", -1E+35f, 414600, 1, 2, ref lngErr, ref sErrMsg), 3);
            //Superheated vapour: ideal-gas density, enthalpy + cp·ΔT
            double dblP = oPP.GetOnePP("Psat", 0, -1E+35f, 1, 2, ref lngErr, ref sErrMsg);
            // The saturated vapour density at 0 °C, 14.43 kg/m³, is scaled at constant pressure by
            // 273.15/283.15 for 10 K of superheat, as for an ideal gas.
            Assert.Equal(14.43 * 273.15 / 283.15, oPP.GetOnePP("DenV", 10, dblP, 1, 2, ref lngErr, ref sErrMsg), 3);
            // 398600 J/kg is the saturated vapour enthalpy at 0 °C. Adding a cp of 897 J/(kg·K)
            // times the 10 K of superheat gives 407570.
            Assert.Equal(398600 + 897 * 10, oPP.GetOnePP("HV", 10, dblP, 1, 2, ref lngErr, ref sErrMsg), 3);
            Assert.Equal(0, lngErr);
            oPP.GetOnePP("DenL", 70, -1E+35f, 0, 2, ref lngErr, ref sErrMsg);
            Assert.Equal(500000, lngErr);
            // Liquid at 70 °C is refused as out of range with W5002.
            Assert.Contains("W5002", sErrMsg);
            //A blend: bubble (x = 0) and dew (x = 1) saturation differ by its glide
            string sFolder = System.IO.Directory.CreateTempSubdirectory().FullName;
            // The file name 407.txt matches the code passed to SetFluidPPLib. The table has
            // columns T, PL and PV. At 0 °C the bubble pressure is 400000 and the dew pressure
            // 300000, which the x = 0 and x = 1 lookups below must keep apart.
            System.IO.File.WriteAllText(System.IO.Path.Combine(sFolder, "407.txt"), "T PL PV\n-10 300000 200000\n0 400000 300000\n");
            oPP.SetWorkingFolderPPLIB(sFolder, ref lngErr, ref sErrMsg);
            oPP.SetFluidPPLib(407, 0, 2, ref lngErr, ref sErrMsg);
            Assert.Equal(400000, oPP.GetOnePP("Psat", 0, -1E+35f, 0, 2, ref lngErr, ref sErrMsg), 3);
            Assert.Equal(300000, oPP.GetOnePP("Psat", 0, -1E+35f, 1, 2, ref lngErr, ref sErrMsg), 3);
            // These are inverse lookups at 300000 Pa. In the PL column it is the −10 °C row and in
            // the PV column the 0 °C row, so the bubble and dew temperatures differ by 10 K.
            Assert.Equal(-10, oPP.GetOnePP("Tsat", -1E+35f, 300000, 0, 2, ref lngErr, ref sErrMsg), 3);
            Assert.Equal(0, oPP.GetOnePP("Tsat", -1E+35f, 300000, 1, 2, ref lngErr, ref sErrMsg), 3);
            System.IO.Directory.Delete(sFolder, true);
        }

        [Fact]
        public void Tube_surfaces_count_the_active_circuits()
        {
            // (3 − 0.05) m × 0.025133 m per tube × 180 tubes = 13.346 m². With 1 of 2 circuits
            // active, the same call gives half, 6.673.
            Assert.Equal(13.346, cGeoUtil.CalculateTubesSurface(3, 0.05, 0.025133, 180, 2, 2), 3);
            Assert.Equal(6.673, cGeoUtil.CalculateTubesSurface(3, 0.05, 0.025133, 180, 2, 1), 3);
            // The ratio 0.029908/0.025133 = 1.19 converts an inner surface to an outer one.
            Assert.Equal(1.19, cTUBEGeo.FromInt2ExtSurface(1, 0.025133f, 0.029908f), 3);
            cGeoUtil.Get_SurfRatioNoz(0.2, 0.05, 2, 0.1, ref lngErr, ref sErrMsg);
            Assert.Contains("W5012", sErrMsg);
        }

        [Fact]
        public void Shell_correlations_follow_the_flow_and_refuse_unknown_equations_and_dispositions()
        {
            Chiller.NewEvap();
            var (flIN, _) = Chiller.Load();
            cTUBEData tTube = new cTUBEData();
            cSHELLData tShell = new cSHELLData { Dsi = flIN[46], Rsh = flIN[47], Ltp = flIN[48] };
            cBUNDLEData tModel = new cBUNDLEData();
            cBAFFLEData tBaffle = new cBAFFLEData();
            cTubes.AssignTubeData(tTube, flIN);
            cShell.AssignModelData(tModel, flIN);
            cShell.AssignBaffleData(tBaffle, flIN, true);
            // Get_GeoDataSh reads what the three Assign calls filled and writes tModel.tGeo, whose
            // Dctl, rs, rlm and Lbe are used below.
            cShell.Get_GeoDataSh(tTube, tBaffle, tModel, tShell, ref lngErr, ref sErrMsg);
            double[] adblH = new double[2];
            double[] adblDp = new double[2];
            CDpData Dp = new CDpData { CorrectiveFactor = 1 };
            for (int i = 0; i < 2; i++)
            {
                cFluidPP wPP = new cFluidPP();
                // The flow is 0.005 and then 0.010 with everything else equal, so the ratios
                // isolate each correlation's flow exponent. 2^0.6 = 1.516 for heat transfer and
                // 2^1.8 = 3.48 for pressure drop both fall inside the asserted bands.
                adblH[i] = cShell.Get_HTCsh(0, 0.005 * (i + 1), 1, wPP, 9.5, 6, 1, 0, false, tTube, tShell, tModel, tBaffle, new cHTCData(), ref lngErr, ref sErrMsg);
                CDp.Get_DPSHELL(0, 0.005 * (i + 1), 1, wPP, 9.5, 6, 1, 1, 0, false, tTube, tShell, tModel, tBaffle, new cNozzle { Din = 0.065, Dout = 0.065 }, Dp, ref lngErr, ref sErrMsg);
                adblDp[i] = Dp.Total;
            }
            Assert.Equal(0, lngErr);
            Assert.InRange(adblH[1] / adblH[0], 1.45, 1.6);      //Zukauskas: Re^0.6
            Assert.InRange(adblDp[1] / adblDp[0], 3.2, 4.0);     //Bell-Delaware: about G^1.8
            //Both end zones 2·ΔPbi·(1 + Ntcw/Ntcc)·Rb·(Lbc/Lbe)^1.8 against the crossflow ΔPbi·(NB - 1)·Rb·Rl
            cGeoData tGeo = tModel.tGeo;
            // The row pitch in the flow direction is taken as Ltp·√3/2, as for a triangular
            // layout. Ntcc counts the rows crossed between baffle tips and Ntcw the effective rows
            // in one window.
            double dblSL = tShell.Ltp * System.Math.Sqrt(3) / 2;
            double dblNtcc = tShell.Dsi * (1 - 2 * tBaffle.Bc) / dblSL;
            double dblNtcw = 0.8 / dblSL * (tShell.Dsi * tBaffle.Bc - (tShell.Dsi - tGeo.Dctl) / 2);
            double dblRl = System.Math.Exp(-1.33 * (1 + tGeo.rs) * System.Math.Pow(tGeo.rlm, 0.8 - 0.15 * (1 + tGeo.rs)));
            // The bypass factor Rb appears in both zones and cancels. The expected ratio therefore
            // needs only the rows, the baffle spacings and Rl, with the factor 2 counting both end
            // zones.
            Assert.Equal(2 * (1 + dblNtcw / dblNtcc) * System.Math.Pow(tBaffle.Lbc / tGeo.Lbe, 1.8) / ((tBaffle.NB - 1) * dblRl), Dp.ShellE / Dp.ShellC, 4);
            // Equation 1 is refused by the shell heat-transfer routine with W5010.
            cShell.Get_HTCsh(1, 0.005, 1, new cFluidPP(), 9.5, 6, 1, 0, false, tTube, tShell, tModel, tBaffle, new cHTCData(), ref lngErr, ref sErrMsg);
            Assert.Contains("W5010", sErrMsg);
            // Layout code 5 is refused by the pitch routine with W5013.
            cBUNDLEGeo.Get_Pitchs(5, 0.0127, 0, 0, ref lngErr, ref sErrMsg);
            Assert.Contains("W5013", sErrMsg);
        }

        [Fact]
        public void Tube_correlations_grow_with_the_flow()
        {
            Chiller.NewEvap();
            //Gnielinski for R134a vapour at 3 °C in an 8 mm tube
            double dblH1 = cTubes.Get_HTCt1ph(0, 0.0075, 15.5, 910, 0.0119, 1.09E-05, 0.008, 0.008, 0.025133, 6, ref lngErr, ref sErrMsg);
            double dblH2 = cTubes.Get_HTCt1ph(0, 0.015, 15.5, 910, 0.0119, 1.09E-05, 0.008, 0.008, 0.025133, 6, ref lngErr, ref sErrMsg);
            Assert.InRange(dblH1, 250, 450);
            Assert.InRange(dblH2 / dblH1, 1.65, 1.8);
            //Flow boiling: several times the vapour HTC, finite from x = 0
            double dblHev = cTubes.Get_HTCt_vap_SQD(134, dblH1, 0.745, 0.27, 0.008, 0.0075, ref lngErr, ref sErrMsg);
            // The boiling HTC is built on the vapour value dblH1. At 0.27 it must be 3 to 12 times
            // larger, and at 0 it must still lie between dblH1 and that value rather than drop to
            // zero.
            double dblHev0 = cTubes.Get_HTCt_vap_SQD(134, dblH1, 0.745, 0, 0.008, 0.0075, ref lngErr, ref sErrMsg);
            Assert.Equal(0, lngErr);
            Assert.InRange(dblHev / dblH1, 3, 12);
            Assert.InRange(dblHev0, dblH1, dblHev);
        }

        [Fact]
        public void Refrigerant_velocity_checks_stop_or_warn()
        {
            cTubes.CheckRefrigerantVelocity(0.674, 180, 2, 2, 2, 0.008, 0.008, 16, 3, 20, ref lngErr, ref sErrMsg, true, 16);
            Assert.Equal(0, lngErr);
            // Changing the tenth argument from 20 to 5 and the flag to false turns a clean check
            // into warning W0576. The nozzle check adds W0031, and lngErr stays 0 throughout.
            cTubes.CheckRefrigerantVelocity(0.674, 180, 2, 2, 2, 0.008, 0.008, 16, 3, 5, ref lngErr, ref sErrMsg, false, 16);
            Assert.Contains("W0576", sErrMsg);
            CNozCalc.CheckNozVelocity(0.674, 2, 2, 0.02, 15, 0, 20, ref lngErr, ref sErrMsg);
            Assert.Contains("W0031", sErrMsg);
            Assert.Equal(0, lngErr);
        }
    }
}
