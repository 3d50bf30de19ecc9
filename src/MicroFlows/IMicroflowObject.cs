using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.MicroFlows
{
	/// <summary>
	/// An object inside a microflow (events, activities, splits, parameters, annotations).
	/// </summary>
	public interface IMicroflowObject : IDocumentObject
	{
	}

}
