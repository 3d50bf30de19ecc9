/*
 * A plugin that stores factory functions and, for a given project, produces one variable from each
 * factory in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.MicroFlows;

namespace Zenranix.Modeler.MicroFlows
{
	[Export(typeof(IPlugin))]
	public class GlobalVariableRegistry : PluginBase<GlobalVariableRegistry>
	{
		private readonly List<Func<IProject, Variable>> globalVariables = new List<Func<IProject, Variable>>();

		public void Add(Func<IProject, Variable> getVariable)
		{
			globalVariables.Add(getVariable);
		}

		public IEnumerable<Variable> GetGlobalVariables(IProject project)
		{
			// The Select is lazy, so the factories run again on every enumeration and include any
			// factory added before that enumeration began.
			return globalVariables.Select(f => f(project));
		}
	}
}
