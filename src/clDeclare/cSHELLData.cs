namespace clDeclare
{
    /// <summary>Shell data: inner diameter, bundle radius, tube pitch and pitches [m]</summary>
    public class cSHELLData
    {
        public double Dsi = -1E+35f, Rsh = -1E+35f, Ltp = -1E+35f, PLTpitch = -1E+35f, PPTpitch = -1E+35f;
    }
}
