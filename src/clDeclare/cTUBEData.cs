namespace clDeclare
{
    /// <summary>Tube data: lengths [m], surfaces per metre [m²/m], head areas [m²], end diameter [m], wall conductivity [W/(m·K)]</summary>
    public class cTUBEData
    {
        public double Length = -1E+35f, DeltaL = -1E+35f, SintM = -1E+35f, SextM = -1E+35f, HeadAreaO = -1E+35f, HPOr = -1E+35f, DEend = -1E+35f, ThCond = -1E+35f;
        public cFINData tIFIN = new cFINData();
        public cFINData tEFIN = new cFINData();
    }
}
