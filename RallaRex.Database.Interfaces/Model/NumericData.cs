/*
 * Characteristic name paired with a double value, which defaults to zero.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class NumericData
    {
        public string StdCharName { get; set; }
        public double StdCharValue { get; set; }
    }
}
