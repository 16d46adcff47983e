/*
 * One heatmap cell: row and column labels with a double value.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class Heatmap
    {
        public string Row { get; set; }
        public string Column { get; set; }
        public double Value { get; set; }
    }
}
