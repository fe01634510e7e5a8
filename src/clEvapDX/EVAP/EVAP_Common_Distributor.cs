/*
 * Computes the refrigerant state at the distributor inlet. It takes the actual evaporating
 * pressure and start quality from tRPP, adds three stage pressure drops and the distribution drop
 * DpRef[0], then derives the quality at the raised pressure from the inlet enthalpy. On success it
 * writes the stage sum to DpRef[13] and the inlet pressure, quality and saturation temperature to
 * tRPP, which the nozzle step and the outputs read afterwards.
 */
using CLDistr;
using clDeclare;
using clShell;
using clTubes;
using clPhysProp;
using System;
using clUtilities;
using clNozzle;
using CLDBDLL;
using clUtilTherm;
using CLMeasUnitSystem;
namespace clEvapDX
{
    public partial class EvapDXRate
    {
        #region "Internal routines"

        private void CalcDistributorIn(double MWtube, CDistributor CDistDataF, CDistributor CDistDataS, CDistributor CDistDataT, ref double xRdi, cFluidPP tRPP, double[] DpRef, ref long lngErr, ref string sErrMsg)
        {
            double dpRD1;
            double dpRD2;
            double dpRD3;
            double flRMI = -1E+35f;
            double flGT1;
            double flGT2;
            double flGT3;
            double flHWout = -1E+35f;
            double flHGout = -1E+35f;
            double flPinx = -1E+35f;
            double flXi = -1E+35f;
            double flDp0 = -1E+35f;
            double flHi = -1E+35f;
            double dblXdiMIN = 0.05;
            double dblADPT_R1 = 800000;//Pa

            string sMyName = "CalcDistributorIn";
            lngErr = 0;
            dpRD1 = CDistDataF.D;
            dpRD2 = CDistDataS.D;
            dpRD3 = CDistDataT.D;
            flPinx = tRPP.PevReal;
            flXi = tRPP.Xstart;
            flDp0 = DpRef[0];
            flHi = tRPP.Hi;
            try
            {
                double dblROL = oPPClc.GetOnePP("DenL", -1E+35f, flPinx, 0, 2, ref lngErr, ref sErrMsg);
                double dblROV = oPPClc.GetOnePP("DenV", -1E+35f, flPinx, 1, 2, ref lngErr, ref sErrMsg);
                // Homogeneous mixture density at quality flXi. For example, x=0.2, vapour 20 and
                // liquid 1200 give 1/(0.01+0.000667), about 93.8.
                flRMI = 1 / (flXi / dblROV + (1 - flXi) / dblROL);
                flGT1 = clUtilTherm.cUtilTherm.Get_Gt(MWtube, dpRD1);
                flGT2 = clUtilTherm.cUtilTherm.Get_Gt(MWtube, dpRD2);
                flGT3 = clUtilTherm.cUtilTherm.Get_Gt(MWtube, dpRD3);

                double dpD1 = CDistrCalc.GetDpDistr(flGT1, flRMI);
                // The second and third stages are weighted by 0.5 and 0.81.
                double dpD2 = 0.5 * CDistrCalc.GetDpDistr(flGT2, flRMI);
                double dpD3 = 0.81 * CDistrCalc.GetDpDistr(flGT3, flRMI);
                double dblPdistributors = dpD1 + dpD2 + dpD3;
                // A stage sum above 800000 Pa stops the run with W5904 before anything is written
                // back.
                if (dblPdistributors - dblADPT_R1 > 0)
                {
                    lngErr = 500000;
                    sErrMsg = cExceptions.FormatMessage("", "W5904", dblADPT_R1, -1E+35f);
                    return;
                }

                // The inlet pressure is the actual evaporating pressure plus the distribution drop
                // and the stage sum.
                flPinx = flPinx + flDp0 + dblPdistributors;
                flHWout = oPPClc.GetOnePP("HL", -1E+35f, flPinx, 0, 2, ref lngErr, ref sErrMsg);
                flHGout = oPPClc.GetOnePP("HV", -1E+35f, flPinx, 1, 2, ref lngErr, ref sErrMsg);
                xRdi = (flHi - flHWout) / (flHGout - flHWout);
                // A quality below 0.05 is an error, and DpRef and tRPP stay unchanged.
                if (xRdi < dblXdiMIN)
                {
                    lngErr = 500000;
                    sErrMsg = cExceptions.FormatMessage("", "W5903", dblXdiMIN);
                    return;
                }
                DpRef[13] = dblPdistributors;
                tRPP.Xdi = xRdi;
                tRPP.Pdi = flPinx;
                tRPP.Tdi = oPPClc.GetOnePP("Tsat", -1E+35f, flPinx, 1, 2, ref lngErr, ref sErrMsg);
                CDistDataF.G = flGT1;
                CDistDataS.G = flGT2;
                CDistDataT.G = flGT3;
            }
            catch (Exception exc)
            {
                cExceptions.ManageError(sMyName, exc, ref lngErr, ref sErrMsg);
            }
        }


        #endregion
    }
}
