namespace clDeclare
{
    /// <summary>
    /// Shell geometry of the Bell-Delaware method (Taborek) that cShell.Get_GeoDataSh computes:
    /// tube outer diameter, centre-line diameter, end baffle spacing [m]; crossflow and window areas [m²]; the window's hydraulic diameter [m];
    /// the fraction of tubes in crossflow and the leakage and bypass ratios.
    /// </summary>
    public class cGeoData
    {
        public double Do = -1E+35f, Dctl = -1E+35f, Lbe = -1E+35f, Sm = -1E+35f, Sw = -1E+35f, Dw = -1E+35f;
        public double Fc = -1E+35f, rs = -1E+35f, rlm = -1E+35f, Fsbp = -1E+35f;
    }
}
