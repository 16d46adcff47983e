/*
 * Plain data holder for a state code within an area, with its description and two boolean flags.
 */
namespace RallaRex.Module.Configuration.Models
{
    public class StateCodeEntity
    {
        public short AreaId { get; set; }

        public short StateCode { get; set; }

        public string StateCodeDesc { get; set; }

        public bool IsShared { get; set; }

        public bool IsOperator { get; set; }
    }
}
