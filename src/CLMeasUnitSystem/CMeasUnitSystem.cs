namespace CLMeasUnitSystem
{
    public class CMeasUnitSystem
    {
        /// <summary>Units of the values in the messages</summary>
        public enum eUNITS
        {
            ST = 0,     //temperature difference
            T = 1,      //temperature
            VEL = 16,   //velocity
            P = 30      //pressure
        }
    }
}
