/*
 * A drag-drop target that supplies connector nodes, or a reason through the ref string.
 */
namespace Zenranix.Modeler.Common
{
    using Zenranix.Modeler.Utility.Trees;
    using System.Collections.Generic;

    public interface IConnectorTarget : IDragDropTarget
    {
        List<Node> GetConnectorNodes(ref string disableReason);
    }
}
