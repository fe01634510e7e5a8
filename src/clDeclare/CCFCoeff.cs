namespace clDeclare
{
    /// <summary>Polynomial coefficients of the distribution and oil correction factors</summary>
    public class CCFCoeff
    {
        public double[] Dist, GRef, Theo, X;
    }
}
