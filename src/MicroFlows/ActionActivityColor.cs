/*
 * Colour choices for an action activity: Default plus seven named colours.
 */
namespace Zenranix.Modeler.MicroFlows
{
	public enum ActionActivityColor
	{
		Default,
		Red,
		Orange,
		Yellow,
		Green,
		Blue,
		Purple,
		Gray
	}
}
