/*
 * Contract for a named parser that maps one string to another.
 */
namespace RallaRex.Interfaces
{
	public interface IParser
	{
		string Name { get; }
		string Parse(string str);
	}
}
