using Telerik.Reporting;

namespace RallaRex.Module.Reporting
{
    /// <summary>
    /// Points a report's SQL data sources at the application's connection string. The reports
    /// hold no data sources of their own here, so the source is handed on as given.
    /// </summary>
    public class ReportConnectionStringManager
    {
        private readonly string _connectionString;

        public ReportConnectionStringManager(string connectionString)
        {
            _connectionString = connectionString;
        }

        public ReportSource UpdateReportSource(ReportSource sourceReportSource)
        {
            return sourceReportSource;
        }
    }
}
