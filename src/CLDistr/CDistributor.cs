namespace CLDistr
{
    /// <summary>One distributor stage: diameter [m] and mass velocity [kg/(m²·s)]</summary>
    public class CDistributor
    {
        public double D = -1E+35f, G = -1E+35f;
    }
}
