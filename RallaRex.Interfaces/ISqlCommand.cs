/*
 * Contract for a named command executed asynchronously with one untyped argument.
 */
using System.Threading.Tasks;

namespace RallaRex.Interfaces
{
	public interface ISqlCommand
	{
		string Name { get; }

		Task Execute(object obj);
	}
}
