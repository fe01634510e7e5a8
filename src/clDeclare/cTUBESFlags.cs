namespace clDeclare
{
    /// <summary>Tube-side correlation selectors (flIN[32], flIN[33])</summary>
    public class cTUBESFlags
    {
        public double HTCtSH = -1E+35f, DPsuph = -1E+35f;
    }
}
