/*
 * Document type exported through MEF for project settings, with a modal editor and no
 * user-interface texts. The constructor stores itself in the static Instance, so Instance is null
 * until one is built and points to the most recently constructed one.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Settings;

namespace Zenranix.Modeler.Projects
{
  [Export(typeof(IDocumentType))]
  internal class ProjectSettingsType : ProjectDocumentType<ProjectSettings>
  {
    private static readonly Bitmap icon = Properties.Resources.settings;

    public static ProjectSettingsType Instance { get; private set;}
    public ProjectSettingsType()
    {
      Instance = this;
    }

    public override float Weight
    {
      get { return 1f; }
    }

    public override string Name
    {
      get { return "Settings"; }
    }

    public override Image Icon
    {
      get { return icon; }
    }

    public override bool HasUserInterfaceTexts
    {
      get { return false; }
    }

    public override bool HasModalEditor
    {
      get { return true; }
    }

    /// <summary>
    /// Wraps a settings form in a modal properties editor control titled "Project Settings".
    /// </summary>
    protected override Control CreateEditor(ProjectSettings publishedWebService)
    {
      var settingsForm = new ProjectSettingsForm(publishedWebService);
      return new ModalPropertiesEditorControl(publishedWebService, settingsForm, "Project Settings");
    }
  }
}
