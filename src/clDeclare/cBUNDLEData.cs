namespace clDeclare
{
    /// <summary>Bundle data: all tubes, circuits, active circuits, tubes in the central row, and its shell geometry</summary>
    public class cBUNDLEData
    {
        public double NTT = -1E+35f, NC = -1E+35f, NC_ON = -1E+35f, NTTxR = -1E+35f;
        public cGeoData tGeo = new cGeoData();
    }
}
