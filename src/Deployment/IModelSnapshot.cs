/*
 * A snapshot whose Changes are held in a set of Guids, so each Guid appears only once.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility.Progress;
using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.Deployment
{
    public interface IModelSnapshot : ISnapshot
	{
		HashSet<Guid> Changes { get; }
	}
}
