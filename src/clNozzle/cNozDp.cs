namespace clNozzle
{
    public static class cNozDp
    {
        /// <summary>
        /// Pressure rise [Pa] of a two-phase flow through a sudden expansion of area ratio Sigma (below 1), G the mass
        /// velocity in the small section: the homogeneous model (Collier and Thome), G²·σ·(1 - σ)·(x/ρv + (1 - x)/ρl)
        /// </summary>
        public static double Get_DP2ph_Expansion(double dblX, double dblROV, double dblROL, double dblSigma, double dblG, ref long lngErr, ref string sErrMsg)
        {
            return dblG * dblG * dblSigma * (1 - dblSigma) * (dblX / dblROV + (1 - dblX) / dblROL);
        }
    }
}
