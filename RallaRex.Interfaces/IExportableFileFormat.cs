/*
 * Contract that formats a string-to-string dictionary into a single string.
 */
using System.Collections.Generic;

namespace RallaRex.Interfaces
{
	public interface IExportableFileFormat
	{
		string Format(IDictionary<string, string> dictionary);
	}
}
