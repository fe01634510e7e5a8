/*
 * Drives EvapDXRate through its public methods on the example water chiller: fluid selection,
 * single-phase and two-phase balances, the mean refrigerant temperature, and the two rating steps.
 * Every test starts from Chiller.NewEvap, which loads the fluid tables and puts water on slot 1
 * and R134a on slot 2; the rating tests also take flIN and flCheckValue from Chiller.Load. Results
 * are read from return values, from oEvap.pRPP and from flOUT positions. A stop shows as lngErr
 * 500000 with a code in sErrMsg, while a warning leaves lngErr at 0 and only adds its code.
 */
using Xunit;

namespace clEvapDX.Tests
{
    /// <summary>The public methods of EvapDXRate, as a caller uses it</summary>
    public class EvapDXRateTests
    {
        [Fact]
        public void SetFluid_picks_library_fluids_and_refuses_an_unknown_code()
        {
            EvapDXRate oEvap = Chiller.NewEvap();
            long lngErr = 0;
            string sErrMsg = "";
            oEvap.SetFluid(134, 0, 2, ref lngErr, ref sErrMsg);
            Assert.Equal(0, lngErr);
            // Selecting R134a on slot 2 again succeeds. Code 4711 is not in the library, so the
            // call stops and quotes that number in the message.
            oEvap.SetFluid(4711, 0, 2, ref lngErr, ref sErrMsg);
            Assert.Equal(500000, lngErr);
            Assert.Contains("4711", sErrMsg);
        }

        [Fact]
        public void BalanceSingPh_balances_library_and_user_brines()
        {
            EvapDXRate oEvap = Chiller.NewEvap();
            long lngErr = 0;
            string sErrMsg = "";
            // The first argument picks the unknown, and 3 solves the volume flow. 100000 W divided
            // by a cp of about 4190 J/(kg·K) and 5 K gives about 4.77 kg/s, which at about 1000
            // kg/m³ is 0.00477 m³/s.
            double dblVFR = oEvap.BalanceSingPh(3, 0, 0, 1, 12, 7, 0, 100000, 1, true, ref lngErr, ref sErrMsg);
            Assert.InRange(dblVFR * 1000, 4.7, 4.85);
            // Mode 2 takes that flow back with no outlet temperature and must return 7 °C. Mode 4
            // then returns the duty from both temperatures and the flow, which closes the loop
            // within 0.5 kW.
            double dblTo = oEvap.BalanceSingPh(2, 0, 0, 1, 12, 0, (float)dblVFR, 100000, 1, true, ref lngErr, ref sErrMsg);
            Assert.InRange(dblTo, 6.95, 7.05);
            double dblQ = oEvap.BalanceSingPh(4, 0, 0, 1, 12, 7, (float)dblVFR, 0, 1, true, ref lngErr, ref sErrMsg);
            Assert.InRange(dblQ, 99500, 100500);
            Assert.Equal(0, lngErr);
            //User brine: rho 1000, cp 4000 given; Ti from To
            double dblTi = oEvap.BalanceSingPh(1, 1000, 4000, 9999, 0, 7, 0.005f, 100000, 1, true, ref lngErr, ref sErrMsg);
            // Here the given density 1000 and cp 4000 are used. 0.005 m³/s is 5 kg/s, and
            // 100000/(5·4000) = 5 K above the 7 °C outlet gives 12 °C.
            Assert.Equal(12, dblTi, 3);
        }

        [Fact]
        public void BalanceTwoPh_gives_the_refrigerant_enthalpy_rise()
        {
            EvapDXRate oEvap = Chiller.NewEvap();
            long lngErr = 0;
            string sErrMsg = "";
            // The result is in J/kg. About 150 kJ/kg matches the rise shH − Hi that MakeEvapRating
            // stores for the same chiller in the test below.
            double dblQ = oEvap.BalanceTwoPh(1, 3, 5, 45, 5, ref lngErr, ref sErrMsg);
            Assert.Equal(0, lngErr);
            Assert.InRange(dblQ / 1000, 145, 155);
        }

        [Fact]
        public void CalculateMeanRefTemperature_follows_its_three_branches()
        {
            EvapDXRate oEvap = Chiller.NewEvap();
            long lngErr = 0;
            string sErrMsg = "";
            float flTDew = 3, flTMean = 0, flTX = 0, flTCB = 0;
            // There are three cases. A normal dew temperature is copied into flTCB. A dew of −300,
            // below absolute zero, is replaced by flTCB's 40. With the glide flag and the extra 5,
            // R134a has no glide, so flTX and flTMean both equal the dew of 3.
            oEvap.CalculateMeanRefTemperature(false, ref flTDew, ref flTMean, ref flTX, ref lngErr, ref sErrMsg, ref flTCB);
            Assert.Equal(3, flTCB, 2);
            flTDew = -300;
            flTCB = 40;
            oEvap.CalculateMeanRefTemperature(false, ref flTDew, ref flTMean, ref flTX, ref lngErr, ref sErrMsg, ref flTCB);
            Assert.Equal(40, flTDew, 2);
            flTDew = 3;
            flTCB = 45;
            oEvap.CalculateMeanRefTemperature(true, ref flTDew, ref flTMean, ref flTX, ref lngErr, ref sErrMsg, ref flTCB, 5);
            Assert.Equal(3, flTX, 2);
            Assert.Equal(3, flTMean, 2);
            Assert.Equal(0, lngErr);
        }

        [Fact]
        public void CalculateMeanRefTemperature_refuses_a_dew_temperature_above_the_critical_one()
        {
            EvapDXRate oEvap = Chiller.NewEvap();
            long lngErr = 0;
            string sErrMsg = "";
            float flTDew = 105, flTMean = 0, flTX = 0, flTCB = 0;
            // 105 °C lies above R134a's critical temperature of about 101 °C, so the call stops
            // with W5830.
            oEvap.CalculateMeanRefTemperature(false, ref flTDew, ref flTMean, ref flTX, ref lngErr, ref sErrMsg, ref flTCB);
            Assert.Equal(500000, lngErr);
            Assert.Contains("W5830", sErrMsg);
        }

        [Fact]
        public void MakeEvapRating_fills_the_refrigerant_states_and_echoes_the_inputs()
        {
            EvapDXRate oEvap = Chiller.NewEvap();
            var (flIN, _) = Chiller.Load();
            float[] flOUT = new float[235];
            long lngErr = 0;
            string sErrMsg = "";
            // MakeEvapRating on its own fills oEvap.pRPP and echoes inputs into flOUT: position 3
            // holds the fluid code, 4 the duty and 6 the water inlet temperature.
            oEvap.MakeEvapRating(flIN, flOUT, ref lngErr, ref sErrMsg);
            Assert.Equal(0, lngErr);
            Assert.InRange(oEvap.pRPP.Pev, 300000, 306000);      //R134a at 1 °C
            Assert.InRange(oEvap.pRPP.Hi, 256000, 257000);       //liquid at 40 °C
            Assert.InRange(oEvap.pRPP.shH - oEvap.pRPP.Hi, 145000, 155000);
            Assert.Equal(134, flOUT[3]);
            Assert.Equal(12, flOUT[6]);
            Assert.Equal(100000, flOUT[4]);
        }

        [Fact]
        public void MakeSQDRating_rates_the_water_chiller()
        {
            EvapDXRate oEvap = Chiller.NewEvap();
            var (flIN, flCheckValue) = Chiller.Load();
            long lngErr = 0;
            string sErrMsg = "";
            float[] flOUT = Chiller.Rate(oEvap, flIN, flCheckValue, ref lngErr, ref sErrMsg);
            Assert.Equal(0, lngErr);
            // flOUT[76] may be of either sign. Only its size is bounded, by flCheckValue[2] from
            // the file.
            Assert.InRange(System.Math.Abs(flOUT[76]), 0, flCheckValue[2]);
            Assert.InRange(flOUT[74], 0, 6);                     //dew temperature below the water outlet
            // 100000 W over the rise of about 150 kJ/kg gives about 0.67 kg/s, near the middle of
            // this band.
            Assert.InRange(flOUT[92], 0.6, 0.75);                //kg/s of R134a for 100 kW
            Assert.InRange(flOUT[78], 500, 3000);                //U W/(m²K)
            Assert.InRange(flOUT[45], 5000, 100000);             //shell pressure drop Pa
            Assert.InRange(flOUT[64], 1000, 150000);             //refrigerant pressure drop Pa
            Assert.Equal(flOUT[74] + flIN[19], flOUT[81], 3);    //refrigerant outlet: dew + superheat
            Assert.Equal(0, flOUT[223]);                         //freezing point of water

            //More capacity for the same water: a lower dew temperature; a vapour velocity below the given minimum warns
            flIN[11] = 110000;
            flCheckValue[6] = 20;
            float[] flOUT2 = Chiller.Rate(oEvap, flIN, flCheckValue, ref lngErr, ref sErrMsg);
            // lngErr stays 0 even though W0575 is raised, so this warning lets the rating finish
            // and still produces flOUT2.
            Assert.Equal(0, lngErr);
            Assert.True(flOUT2[74] < flOUT[74] - 0.1);
            Assert.Contains("W0575", sErrMsg);
        }

        [Fact]
        public void MakeSQDRating_stops_on_input_and_design_errors()
        {
            EvapDXRate oEvap = Chiller.NewEvap();
            var (flIN, flCheckValue) = Chiller.Load();
            long lngErr = 0;
            string sErrMsg = "";
            // Exchanging the two water temperatures in flIN[12] and flIN[13] makes the water warm
            // up. The rating stops with W5008.
            flIN[12] = 7;
            flIN[13] = 12;
            Chiller.Rate(oEvap, flIN, flCheckValue, ref lngErr, ref sErrMsg);
            Assert.Equal(500000, lngErr);
            Assert.Contains("W5008", sErrMsg);

            (flIN, flCheckValue) = Chiller.Load();
            // A fresh load restores every input. Then flCheckValue[9] = 0.5 alone triggers the
            // design error W5026.
            flCheckValue[9] = 0.5f;
            Chiller.Rate(oEvap, flIN, flCheckValue, ref lngErr, ref sErrMsg);
            Assert.Equal(500000, lngErr);
            Assert.Contains("W5026", sErrMsg);
        }
    }
}
