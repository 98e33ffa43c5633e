namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The choices of Settings.PartitionManageAfterProcessing: each closes the program, and all but
    /// ExitProgram then act on the computer.
    /// </summary>
    public static class PartitionManagerAfterProcess
    {
        public const string CloseProgramCloseComputer = nameof(CloseProgramCloseComputer);
        public const string CloseProgramCloseMonitor = nameof(CloseProgramCloseMonitor);
        public const string CloseProgramDormant = nameof(CloseProgramDormant);
        public const string CloseProgramExitProgram = nameof(CloseProgramExitProgram);
        public const string CloseProgramHibernationComputer = nameof(CloseProgramHibernationComputer);
        public const string CloseProgramRebootComputer = nameof(CloseProgramRebootComputer);
        public const string CloseProgramRebootComputerPE = nameof(CloseProgramRebootComputerPE);
    }
}
