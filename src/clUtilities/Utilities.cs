namespace clUtilities
{
    public static class Utilities
    {
        /// <summary>Every element to -1E+35 ("not computed")</summary>
        public static void InitArrayFl(float[] flArray)
        {
            System.Array.Fill(flArray, -1E+35f);
        }

        /// <summary>Every element to -1E+35 ("not computed")</summary>
        public static void InitArrayD(double[] dblArray)
        {
            System.Array.Fill(dblArray, -1E+35f);
        }

        public static T Iif<T>(bool boCondition, T whenTrue, T whenFalse)
        {
            return boCondition ? whenTrue : whenFalse;
        }
    }
}
