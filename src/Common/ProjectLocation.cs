/*
 * A navigable location that wraps one storage unit, such as the project, a folder or a document.
 * GoTo selects that unit in the project explorer of the main window. The module, document and
 * element texts are built by testing the unit's runtime type, with a dash for texts that do not
 * apply.
 */
using System.Text;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// Represents a location in the project that can be navigated to.
    /// </summary>
    public class ProjectLocation : Location
    {
        private readonly IStorageUnit unit;

        /// <summary>
        /// Each typed constructor only checks its argument for null and stores it as the single
        /// storage unit.
        /// </summary>
        public ProjectLocation(Core.IProject project)
        {
            Validate.ArgumentNotNull(project, "project");
            unit = project;
        }

        public ProjectLocation(IFolder folderBase)
        {
            Validate.ArgumentNotNull(folderBase, "folderBase");
            unit = folderBase;
        }

        public ProjectLocation(IDocument document)
        {
            Validate.ArgumentNotNull(document, "document");
            unit = document;
        }

        public ProjectLocation(IStorageUnit unit)
        {
            Validate.ArgumentNotNull(unit, "unit");
            this.unit = unit;
        }

        public IStorageUnit Unit
        {
            get { return unit; }
        }

        public override string ToString()
        {
            return Description.TypeAndName(unit);
        }

        public override void GoTo()
        {
            ModelerGui.Instance.MainForm.ProjectExplorerControl.SelectObject(unit);
        }

        public override string GetModuleText()
        {
            // For a folder the module name is read directly. A document without a module falls
            // through to the dash.
            if (Unit is FolderBase)
                return ((FolderBase) Unit).GetModule().Name;

            if (Unit is IDocument)
            {
                Core.IModule mx = ((IDocument)Unit).GetModule();
                if (mx != null)
                    return mx.Name;
            }

            return "-";
        }

        public override string GetDocumentText()
        {
            var DocumentText = new StringBuilder();

            // Only a Folder or a document gives text; any other unit, including the project, gives
            // a dash.
            if (Unit is Folder)
            {
                DocumentText.Append(Description.TypeAndName(Unit));
            }
            else if (Unit is IDocument)
            {
                DocumentText.Append(Description.Type(Unit));

                // Only named documents get their name, in single quotes after the type text.
                if (Unit is NamedDocument)
                    DocumentText.Append(" '").Append(((NamedDocument)Unit).Name).Append("'");
            }

            if (DocumentText.Length == 0)
                DocumentText.Append("-");

            return DocumentText.ToString();
        }

        public override string GetElementText()
        {
            // A project location never points inside a document, so there is no element text.
            return "-";
        }
    }
}
