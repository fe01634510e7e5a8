namespace clDeclare
{
    /// <summary>
    /// Physical properties of a fluid: the brine's (liquid) and the refrigerant's states in the evaporator.
    /// Every field starts at -1E+35 ("not computed").
    /// </summary>
    public class cFluidPP
    {
        //Brine
        public double CPL = -1E+35f, CTL = -1E+35f, ROL = -1E+35f, MUL = -1E+35f, Freeze = -1E+35f;
        //Refrigerant
        public long lngCode;
        public double dewT = -1E+35f, bubT = -1E+35f, Pev = -1E+35f, Xi = -1E+35f, Hi = -1E+35f, bubH = -1E+35f, dewH = -1E+35f, LH = -1E+35f, shH = -1E+35f;
        public double dewROV = -1E+35f, shROV = -1E+35f, dewMUV = -1E+35f, shMUV = -1E+35f, dewCTV = -1E+35f, shCTV = -1E+35f, dewCPV = -1E+35f, shCPV = -1E+35f;
        public double PevReal = -1E+35f, Pstart = -1E+35f, Tstart = -1E+35f, Xstart = -1E+35f, Poch = -1E+35f, TochD = -1E+35f, Pot = -1E+35f, TotD = -1E+35f, Tot = -1E+35f, To = -1E+35f;
        public double Pdi = -1E+35f, Tdi = -1E+35f, Xdi = -1E+35f;

        public cFluidPP() { }

        /// <summary>A copy of every field of tSource</summary>
        public cFluidPP(cFluidPP tSource)
        {
            foreach (System.Reflection.FieldInfo oField in typeof(cFluidPP).GetFields())
            {
                oField.SetValue(this, oField.GetValue(tSource));
            }
        }
    }
}
