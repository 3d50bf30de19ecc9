/*
 * Base class for documents that belong to the whole project rather than to a module. The project
 * is the storage container, and the display name and icon come from the document type registered
 * for the concrete class.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Texts;
using System;

namespace Zenranix.Modeler.Projects
{
	[ModelClass("Projects", "ProjectDocument")]
	public abstract class ProjectDocument : Document, IProjectLevelTextContainer {

		protected ProjectDocument(IProject container) : base(container) {}

		public override IModule GetModule() {
			return null;
		}

		public override IProject GetProject() {
			return (IProject) StorageContainer;
		}

		public IProjectDocumentType Type {
			// The type is looked up in the registry on every access rather than stored.
			get { return DocumentTypeRegistry.Instance.Get(this); }
		}

		public string Name {
			get { return Type.Name; }
		}

		public System.Drawing.Image Image {
			get { return Type.Icon; }
		}
	}
}
