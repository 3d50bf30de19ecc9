/*
 * A named subfolder in the project tree; it answers module and project lookups by asking its
 * container. Rename passes the container's sibling folder names to Refactoring, and the field
 * change and save happen only inside the delegate it supplies.
 */
using System.Diagnostics;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects
{
  [ModelClass("Projects", "Folder")]
  [DebuggerDisplay("Folder {Name}")]
  public sealed class Folder : FolderBase, IConcreteFolder
  {
    private static readonly NameConfig nameConfig = new NameConfig { AllowEverything = true };

    private string name;

    public Folder(FolderBase container, string name)
      : base(container)
    {
      this.name = name;
    }

    [UsedImplicitly]
    private Folder(FolderBase container)
      : this(container, "")
    {
    }

    public new IFolder Container
    {
      get
      {
        // The getter casts to FolderBase and the setter to IStorageUnit, so a container of another
        // type throws InvalidCastException.
        return (FolderBase)StorageContainer;
      }
      set
      {
        StorageContainer = (IStorageUnit)value;
      }
    }

    [ModelProperty("Name", RetentionType.ModelAndDatabase)]
    public override string Name
    {
      get
      {
        return name;
      }
      protected set
      {
        name = value;
      }
    }

    public bool Rename(ActionMode mode, string newName)
    {
      // The new name is assigned and saved only inside this delegate, with sibling folder names
      // supplied for clash checks.
      return Refactoring.Rename(mode, this, nameConfig, name, newName, Container.GetFolderNames(), delegate
      {
        name = newName;
        StorageUI.Save(this);
      });
    }

    public override IModule GetModule()
    {
      return Container.GetModule();
    }

    public override IProject GetProject()
    {
      return Container.GetProject();
    }
  }
}
