using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Runtime
{
  /// <summary>
  /// A stored rename of a model element (which kind, its old and its new name), kept with the
  /// model beside the GUID mappings so the runtime can carry the data of the old name over.
  /// </summary>
  [ModelClass("Runtime", "RenameItem")]
  public class RenameItem : StorageObject
  {
    public RenameItem(ObjectType type, string oldName, string newName)
    {
      Type = type;
      OldName = oldName;
      NewName = newName;
    }

    /// <summary>
    /// Used when the item is read from storage; the container is not kept.
    /// </summary>
    [UsedImplicitly]
    private RenameItem(DataConversionInfo container)
      : this(ObjectType.Entity, "", "")
    {
    }

    [ModelProperty("Type", RetentionType.Model)]
    public ObjectType Type { get; set; }

    [ModelProperty("OldName", RetentionType.Model)]
    public string OldName { get; set; }

    [ModelProperty("NewName", RetentionType.Model)]
    public string NewName { get; set; }
  }
}
