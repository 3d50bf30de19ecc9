/*
 * Persisted record that a named one-time conversion has been applied to a project, kept with its
 * name and ID.
 */
using System;
using System.Diagnostics;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects.Conversions
{
  /// <summary>
  /// Marker for a certain OneTimeConversion with certain name
  /// </summary>
  [ModelClass("Projects", "OneTimeConversion")]
  [DebuggerDisplay("OneTimeConversion '" + "{Name}" + "' '" + "{ID}" + "'")]
  public class OneTimeConversionMarker : StorageObject
  {
    /// <summary>
    /// Marked as used implicitly; it sets neither ID nor Name, which only the public constructor
    /// assigns.
    /// </summary>
    [UsedImplicitly]
    private OneTimeConversionMarker(ProjectConversion container)
    {
    }

    public OneTimeConversionMarker(ProjectConversion container, Guid id, string name)
      : this(container)
    {
      ID = id;
      Name = name;
    }

    [ModelProperty("Name", RetentionType.ModelAndDatabase)]
    public string Name { get; private set; }
  }
}
