/*
 * Data holder describing one area: numeric id, name, description and a flag marking it as the
 * default.
 */
namespace RallaRex.Module.Teardown.ViewModels
{
	public class Area
	{
		public short AreaId { get; set; }

		public string AreaName { get; set; }

		public string AreaDesc { get; set; }

		public bool IsDefault { get; set; }
	}
}
