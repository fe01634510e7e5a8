namespace clDeclare
{
    /// <summary>Shell-side selectors: configuration, correlations, tube disposition, flow type</summary>
    public class cSHELLFlags
    {
        public int iConfiguration = -1, HTCsh = -1, DpShell = -1, TubeDisposition = -1;
        public short FlowType = -1, UTube = -1;
    }
}
