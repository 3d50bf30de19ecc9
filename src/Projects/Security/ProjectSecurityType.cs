/*
 * Registers ProjectSecurity as a project document type through a MEF export, with its name, icon,
 * weight and a modal editor.
 */
using Zenranix.Modeler.Common;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Projects;
using System.Drawing;
using Zenranix.Modeler.Properties;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects.Security
{
	    [Export(typeof(IDocumentType))]
    class ProjectSecurityType : ProjectDocumentType<ProjectSecurity>
    {
		public override float Weight { get { return 2; } }
		public override string Name { get { return "Security"; } }
		public override System.Drawing.Image Icon { get { return Resources.key; } }
		/// <summary>
		/// False keeps security out of ProjectUtil.GetTextContainers, which only yields documents
		/// whose type has user interface texts.
		/// </summary>
		public override bool HasUserInterfaceTexts { get { return false; } }
		public override bool HasModalEditor { get { return true; } }

		protected override Control CreateEditor(ProjectSecurity publishedWebService) {
			// The editor is a modal properties panel, 800 wide, around a ProjectSecurityForm.
			return new ModalPropertiesEditorControl(publishedWebService,  new ProjectSecurityForm(publishedWebService), this.TypeAndName(false, true), null) { Width = 800 };
        }

	}
}
