/*
 * Contract for a named export file whose content is built from a string-to-string dictionary.
 */
using System.Collections.Generic;

namespace RallaRex.Interfaces
{
	public interface IExportableFile
	{
		string Name { get; }

		string Create(IDictionary<string, string> dictionary);
	}
}
