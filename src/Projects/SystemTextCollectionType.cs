/*
 * Document type exported through MEF for system text collections, which has user-interface texts
 * and a non-modal editor.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Texts;

namespace Zenranix.Modeler.Projects
{
  [Export(typeof(IDocumentType))]
  internal class SystemTextCollectionType : ProjectDocumentType<SystemTextCollection>
  {
    private static readonly Bitmap systemMessage = Zenranix.Modeler.Properties.Resources.system_message;

    public override float Weight
    {
      get { return 4f; }
    }

    public override string Name
    {
      get { return "System texts"; }
    }

    public override Image Icon
    {
      get { return systemMessage; }
    }

    public override bool HasUserInterfaceTexts
    {
      get { return true; }
    }

    public override bool HasModalEditor
    {
      get { return false; }
    }

    protected override Control CreateEditor(SystemTextCollection systemTextCollection)
    {
      // The form is built for the SystemTextCollection reached through the given document's
      // project, not for the argument itself.
      return new SystemTextsForm(systemTextCollection.GetProject().SystemTextCollection);
    }
  }
}
