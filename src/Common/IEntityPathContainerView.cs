using System.Collections.Generic;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// The interface for a view that can insert an entity path at a specific place in its own view.
	/// Used to resolve things within objects that do not know their position within the editor, i.e. expressions. IEntityPathContainer is
	/// the interface for an object that has an entity path.
	/// </summary>
	public interface IEntityPathContainerView
	{
		/// <summary>
		/// The element whose entity path this view places.
		/// </summary>
		IEntityPathContainer Element { get; }
		/// <summary>
		/// disableReason is passed by reference so the view can report why no nodes are offered.
		/// </summary>
		List<Node> GetConnectorNodes(ref string disableReason);
	}
}
