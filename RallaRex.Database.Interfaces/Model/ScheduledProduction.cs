/*
 * Per-area row: area id, name and description, plus whether production is scheduled.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class ScheduledProduction
    {
        public short AreaId { get; set; }
        public string AreaName { get; set; }
        public string AreaDesc { get; set; }
        public bool IsScheduledProduction { get; set; }
    }
}
