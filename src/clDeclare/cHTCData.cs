namespace clDeclare
{
    /// <summary>Correction factors of the shell correlation: total and window</summary>
    public class cHTCData
    {
        public double Lq_Jtot = -1E+35f, Lq_Jw = -1E+35f;
    }
}
