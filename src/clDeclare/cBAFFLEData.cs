namespace clDeclare
{
    /// <summary>Baffle data: window height, central spacing [m], cut [-], number, clearances [m], sealing strip pairs</summary>
    public class cBAFFLEData
    {
        public double Hbw = -1E+35f, Lbc = -1E+35f, Bc = -1E+35f, NB = -1E+35f, Ltb = -1E+35f, Lsb = -1E+35f, Nss = -1E+35f;
    }
}
