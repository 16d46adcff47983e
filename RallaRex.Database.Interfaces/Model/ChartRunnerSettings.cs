/*
 * Chart query defaults: 300 rows, from seven days before to one day after local creation time.
 */
using System;

namespace RallaRex.Database.Interfaces.Model
{
    public class ChartRunnerSettings
    {
        public int RowCount { get; set; } = 300;
        public DateTime StartDateTime { get; set; } = DateTime.Now.AddDays(-7);
        public DateTime EndDateTime { get; set; } = DateTime.Now.AddDays(1);
    }
}
