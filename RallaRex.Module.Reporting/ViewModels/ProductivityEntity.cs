/*
 * Holds an area description paired with one aggregated numeric value.
 */
namespace RallaRex.Module.Reporting.ViewModels
{
    public class ProductivityEntity
    {
        public string AreaDesc { get; set; }

        public double Aggregate { get; set; }

    }
}
