/*
 * Dialog for creating a new document: the user picks a document type from a grouped list and a
 * target folder in the project tree, and OK creates the document there. The tree is built in the
 * constructor, while the type list is filled only when the form is shown. A change in either
 * control re-evaluates whether OK is enabled. After a successful OK, DocumentToEdit holds the
 * created document and DialogResult is OK.
 */
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
    public partial class NewDocumentForm : ModelerForm
    {
        private IDocument documentToEdit;

        public NewDocumentForm(IFolder selectedLocation)
        {
            InitializeComponent();

            genericTree.RootIsSorted = false;
            // Builds the tree from the current project and preselects the given folder if one is
            // passed, otherwise leaving the selection as built.
            genericTree.BuildTree(ProjectNode.GetProjectTree(true, ModelerGui.Instance.Project));
            genericTree.ExpandFirstLevel();
            if (selectedLocation != null)
                genericTree.SelectedObject = selectedLocation;
        }

        public IDocument DocumentToEdit
        {
            get { return documentToEdit; }
        }

        private void NewModelForm_Shown(object sender, System.EventArgs e)
        {
            UpdateTypes();
        }

        private void UpdateTypes()
        {
            imageList.Images.Clear();
            lstModelTypes.Items.Clear();

            bool first = true;
            // index follows the image list, since each item's image is added just before the item
            // that refers to it by that position; only the first item across all groups is
            // preselected.
            int index = 0;
            foreach (var group in DocumentTypeRegistry.Instance.GetAllCategorized().KeyValuePairs)
            {
                var listViewGroup = new ListViewGroup(group.Key);
                lstModelTypes.Groups.Add(listViewGroup);

                foreach (INamedDocumentType elem in group.Value)
                {
                    var image = ImageRegistry.Get(elem.Type);
                    imageList.Images.Add(image);
                    var item = new ListViewItem(elem.Name, index, listViewGroup) { Tag = elem };
                    lstModelTypes.Items.Add(item);
                    index++;
                    if (first)
                    {
                        item.Selected = true;
                        first = false;
                    }
                }
            }
        }

        #region Event Handlers

        private void genericTree_SelectionChanged(object obj)
        {
            UpdateOKButton();
        }

        private void UpdateOKButton()
        {
            // OK requires a FolderBase selection in the tree and a selected type, which also keeps
            // the casts and SelectedItems[0] in btnOK_Click from failing.
            btnOK.Enabled = (genericTree.SelectedObject is FolderBase) && (lstModelTypes.SelectedItems.Count > 0);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            var registry = (INamedDocumentType)lstModelTypes.SelectedItems[0].Tag;
            var newDocumentLocation = ((FolderBase)genericTree.SelectedObject);

            var newDocument = registry.CreateDocument(newDocumentLocation);
            // When CreateDocument yields no value, the dialog stays open and nothing is added to
            // the folder.
            if (!newDocument.HasValue) return;

            var newDocumentValue = newDocument.Value;
            newDocumentLocation.AddDocument(newDocumentValue, true, true);

            documentToEdit = newDocumentValue;
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        private void lstModelTypes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateOKButton();
        }

        private void txtName_TextChanged(object sender, System.EventArgs e)
        {
            UpdateOKButton();
        }
    }
}
