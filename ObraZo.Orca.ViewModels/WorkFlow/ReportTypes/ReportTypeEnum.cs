namespace ObraZo.Orca.ViewModels.WorkFlow.ReportTypes
{
    /// <summary>
    /// The kind of report a process task's actor writes when acting on a work order.
    /// </summary>
    public enum ReportTypeEnum : byte
    {
        None = 0,
        Text = 1,
        Form = 2
    }
}
