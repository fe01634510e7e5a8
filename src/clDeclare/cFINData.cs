namespace clDeclare
{
    /// <summary>Fin data of one tube surface: diameter at the fin base and at the fin tip, fin height [m]</summary>
    public class cFINData
    {
        public double Dbase = -1E+35f, Dtip = -1E+35f, Height = -1E+35f;
    }
}
