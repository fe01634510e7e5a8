namespace clDeclare
{
    /// <summary>Shell-side pressure drops [Pa] and the mass velocities, velocities and Reynolds number behind them</summary>
    public class CDpData
    {
        public double CorrectiveFactor = -1E+35f, Total = -1E+35f, Shell = -1E+35f, ShellC = -1E+35f, ShellE = -1E+35f, ShellW = -1E+35f, Bend = -1E+35f;
        public double NozzleIN = -1E+35f, NozzleOUT = -1E+35f, ShellwG = -1E+35f, ShellwGw = -1E+35f, ShellVs = -1E+35f, ShellVw = -1E+35f, ShellREs = -1E+35f;
    }
}
