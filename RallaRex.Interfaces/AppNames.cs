/*
 * Constant application names; the auto-start key is the unsolicited name with a dotted suffix.
 */
namespace RallaRex.Interfaces
{
	public static class AppNames
	{
		public const string PollingControlLogix = "PollingControlLogix";
		public const string UnsolicitedControlLogix = "UnsolicitedControlLogix";
		public const string UnsolicitedControlLogixAutoStart = "UnsolicitedControlLogix.AutoStart";
	}
}
