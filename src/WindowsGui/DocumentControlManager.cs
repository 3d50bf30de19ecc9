/*
 * Gives access to the main form's tabbed editors and returns empty or null results when no main
 * form exists.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui
{
  [Service]
  internal class DocumentControlManager : IDocumentControlManager
  {
    [CanBeNull]
    private static IMainForm MainForm => ModelerGui.Instance.MainForm;

    public bool RaiseTabChangedEvents { get; set; }

    public IEnumerable<TabbedEditorControl> GetTabbedEditorControls()
    {
      if (MainForm != null)
        return MainForm.GetTabbedEditorControls();
      return Enumerable.Empty<TabbedEditorControl>();
    }

    public TabbedEditorControl FindTabbedEditorControl(IDocument document)
    {
      return MainForm?.GetTabbedEditorControls().Find(c => c.Document == document);
    }

    public TabbedEditorControl GetActiveTabbedEditorControl()
    {
      return MainForm?.GetActiveTabbedEditorControl();
    }

    public bool CloseAllTabs()
    {
      // Without a main form there are no tabs, so closing counts as successful and returns true.
      // Otherwise the main form's result is returned.
      return MainForm == null || MainForm.CloseAllTabs();
    }
  }
}
