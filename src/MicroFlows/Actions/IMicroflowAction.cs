/*
 * Microflow action contracts. An action knows its containing ActionActivity, and a category
 * carries a weight, name, icon and Flexible flag. An action type has a name, icon, category name
 * and rule permission, and creates an action inside the ActionActivity passed to Create.
 */
using System.Drawing;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.MicroFlows.Actions
{
	public interface IMicroflowAction : IDocumentObject
	{
		ActionActivity Container { get; }
	}

	public interface IMicroflowActionCategory
	{
		float Weight { get; }
		string Name { get; }
		Image Icon { get; }
		bool Flexible { get; }
	}

	public interface IMicroflowActionType
	{
		MicroflowAction Create(ActionActivity container);
		string Name { get; }
		Image Icon { get; }
		string Category { get; }
		bool AllowedInRules { get; }
	}
}
