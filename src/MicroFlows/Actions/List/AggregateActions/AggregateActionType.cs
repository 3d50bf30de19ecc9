/*
 * Registers "Aggregate list" as a microflow action type through an Export attribute; it creates an
 * AggregateAction for a given activity and supplies its name, icon and category, and it allows the
 * action in rules.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.List.AggregateActions {
	[Export(typeof(IMicroflowActionType))]
	class AggregateActionType : IMicroflowActionType {
		public MicroflowAction Create(ActionActivity container) {
			return new AggregateAction(container);
		}

		/// <summary>
		/// Loaded once and shared by all instances of this type.
		/// </summary>
		private static readonly Image icon = Resources.list_aggregate;

		public string Name {
			get { return "Aggregate list"; }
		}

		public Image Icon {
			get { return icon; }
		}

		public string Category {
			get { return "List activities"; }
		}

		public bool AllowedInRules {
			get { return true; }
		}
	}
}
