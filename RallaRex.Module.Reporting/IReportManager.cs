namespace RallaRex.Module.Reporting
{
    /// <summary>
    /// Adds the Reports menu entries for the report classes of this module.
    /// </summary>
    public interface IReportManager
    {
        void Initialize();
    }
}
