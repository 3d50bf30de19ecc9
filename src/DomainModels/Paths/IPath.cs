/*
 * Declares path contracts: an undo-aware object that holds one AttributePath, a view that offers a
 * node tree of candidate attribute paths and accepts connectors and drops, and a general path that
 * exposes its identifiers and a debugger string.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.Paths
{
	public interface IAttributePathContainer : IDocumentObject, IUndoManagerProvider
	{
		AttributePath AttributePath { get; set; }
	}

	[Utility.OldStyle("Please generate nodes from AttributePathConfig using utility methods. Consider using IAttributePathContextProvider instead.")]
	public interface IOldAttributePathContextProvider
	{
		Utility.Result<Utility.Trees.Node> GetAttributePathsNode(AttributePath targetPath);
	}

	public interface IAttributePathContainerView : IOldAttributePathContextProvider, IConnectorTarget, IDragDropTarget
	{
		IAttributePathContainer Element { get; }
	}

	public interface IPath
	{
		IEnumerable<IIdentifier> Identifiers { get; }
		string DebuggerDisplay { get; }
	}

	/// <summary>
	/// Ref and RefSet each match one association kind, and RefOrRefSet accepts either.
	/// </summary>
	public enum PathAssociationType
	{
		Ref,
		RefSet,
		RefOrRefSet,
		Arbitrary
	}
}
