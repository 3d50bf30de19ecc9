namespace Zenranix.Modeler.Common
{
  /// <summary>
  /// Definition of regions that can be clicked within an ObjectItem.
  /// Used for ClickRegion and GetClickRegion() in the ObjectValue* Diagram classes
  /// </summary>
  public enum ClickRegion
  {
    /// <summary>
    /// Order and meaning are shared with the ObjectValue diagram hit tests.
    /// </summary>
    ObjectHeader,
    ItemLeftDot,
    ItemText,
    ItemRightDot,
  }
}
