namespace CLDistr
{
    public static class CDistrCalc
    {
        //Loss coefficient of a distributor stage: entrance contraction (0.5) and exit expansion (1.0) velocity heads
        private const double dblK = 1.5;

        /// <summary>
        /// Pressure drop [Pa] of one distributor stage: K·G²/(2ρ)
        /// </summary>
        public static double GetDpDistr(double dblG, double dblRO)
        {
            return dblK * dblG * dblG / (2 * dblRO);
        }
    }
}
