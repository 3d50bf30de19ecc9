/*
 * A snapshot whose Changes are held in a set of strings, so each entry appears only once.
 */
using System.Collections.Generic;

namespace Zenranix.Modeler.Deployment
{
    public interface IFileSystemSnapshot : ISnapshot
	{
		HashSet<string> Changes { get; }
	}
}
