namespace clDeclare
{
    /// <summary>Brine data of the rating (shell side)</summary>
    public class cBrineData
    {
        public long lngCode;
        public float flConc = -1E+35f;
        public double Ti = -1E+35f, To = -1E+35f, VFR = -1E+35f, NPasses = -1E+35f;
    }
}
