/*
 * A document type that creates a ProjectDocument for a project and builds its project explorer
 * node. It also has a float Weight and a flag for whether it has user interface texts.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects.ProjectExplorers;

namespace Zenranix.Modeler.Projects
{
    public interface IProjectDocumentType : IDocumentType
    {
        float Weight { get; }

        bool HasUserInterfaceTexts { get; }

        ProjectDocument CreateDocument(IProject project);

        ProjectExplorerNode CreateProjectExplorerNode(ProjectDocument document, ProjectExplorerTreeInfo info);
    }
}
