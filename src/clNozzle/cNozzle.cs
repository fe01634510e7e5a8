namespace clNozzle
{
    /// <summary>Nozzle diameters [m], maximum mass velocity [kg/(m²·s)], velocities [m/s] and Reynolds numbers</summary>
    public class cNozzle
    {
        public double Din = -1E+35f, Dout = -1E+35f, GMax = -1E+35f, velIn = -1E+35f, velOut = -1E+35f, REYin = -1E+35f, REYout = -1E+35f;
    }
}
