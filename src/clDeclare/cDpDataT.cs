namespace clDeclare
{
    /// <summary>Tube-side pressure drop data: outlet nozzle area over head area</summary>
    public class cDpDataT
    {
        public double SNoverS = -1E+35f;
    }
}
