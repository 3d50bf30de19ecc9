/*
 * Exports through MEF the "Cast object" action type in the object category. Unlike the change,
 * commit, create and delete types shown, it is allowed in rules. Each Create call returns a new
 * CastAction owned by the given activity.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Cast
{
	[Export(typeof(IMicroflowActionType))]
	class CastActionType : IMicroflowActionType
	{
		private static readonly Image castObjectIcon = Resources.entity_cast;

		public MicroflowAction Create(ActionActivity container)
		{
			return new CastAction(container);
		}

		public string Name
		{
			get { return "Cast object"; }
		}

		public Image Icon
		{
			get { return castObjectIcon; }
		}

		public string Category
		{
			get { return ObjectCategory.NAME; }
		}

		public bool AllowedInRules
		{
			get { return true; }
		}
	}
}
