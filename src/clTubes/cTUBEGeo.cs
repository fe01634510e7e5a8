namespace clTubes
{
    public static class cTUBEGeo
    {
        /// <summary>
        /// The external surface of the tubes whose internal surface is Aint
        /// </summary>
        public static float FromInt2ExtSurface(float flAint, float flSintM, float flSextM)
        {
            return flAint * flSextM / flSintM;
        }
    }
}
