/*
 * Contract for a named label that formats a string dictionary into one string.
 */
using System.Collections.Generic;

namespace RallaRex.Interfaces
{
	public interface IPrintableLabel
	{
		string Name { get; }

		string Format(IDictionary<string, string> dictionary);
	}
}
