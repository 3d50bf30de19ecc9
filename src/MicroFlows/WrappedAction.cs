/*
 * Holds one microflow action, exposed internally through Action. ToString puts the action's own
 * string form in quotes after the words 'Wrapped action'.
 */
using System;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.MicroFlows
{
	/// <summary>
	/// Wrapper for a microflow action.
	/// </summary>
	public class WrappedAction
	{
		readonly MicroflowAction action;

		internal WrappedAction(MicroflowAction action)
		{
			this.action = action;
		}

		internal MicroflowAction Action
		{
			get { return action; }
		}

		public override string ToString()
		{
			return "Wrapped action '" + action + "'";
		}
	}
}
