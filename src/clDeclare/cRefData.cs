namespace clDeclare
{
    /// <summary>Refrigerant data of the rating (tube side)</summary>
    public class cRefData
    {
        public long lngCode;
        public double Tdew = -1E+35f, DTsuph = -1E+35f, TCbub = -1E+35f, TCdew = -1E+35f, DTsubc = -1E+35f, Xi = -1E+35f, Tbub = -1E+35f;
        public double Pev = -1E+35f, Hi = -1E+35f, Hbub = -1E+35f, Hdew = -1E+35f, LH = -1E+35f, NPasses = -1E+35f;
        //No caller sets them: no pressure drop
        public double DPvap = 0, DPsuph = 0;
    }
}
