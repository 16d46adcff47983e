/*
 * Hub connection settings reduced to a single read-only URL.
 */
namespace RallaRex.Interfaces
{
	public interface IHubConnectionSettings
	{
		string Url { get; }
	}
}
