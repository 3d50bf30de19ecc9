/*
 * Generic descriptor for one kind of project document. It adds an explorer ordering weight, a text
 * flag, and the means to create a document and its tree node.
 */
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects.ProjectExplorers;
using System;
using System.Reflection;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Projects
{
	public abstract class ProjectDocumentType<T> : DocumentType<T>, IProjectDocumentType where T : ProjectDocument {
		public abstract float Weight { get; }
		public abstract bool HasUserInterfaceTexts { get; }

		public ProjectDocument CreateDocument(IProject project) {
			// The class needs a constructor with one argument that the project's runtime type can
			// bind to, as ProjectSecurity(IProject) has.
			ConstructorInfo constructor = Type.GetConstructor(new[] {project.GetType()});
			return (ProjectDocument)constructor.Invoke(new object[] {project});
		}

		public ProjectExplorerNode CreateProjectExplorerNode(ProjectDocument document, ProjectExplorerTreeInfo info) {
			return DocumentNode.NewNonNamed(document, info, Name);
		}
	}
}
