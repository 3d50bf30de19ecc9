/*
 * Declares two model-persisted classes: a storage unit that holds lists of rename items and GUID
 * mappings, and the GUID mapping record itself. The constructor creates both lists empty, so
 * callers can add to them right away. The private setters mean the list instances can't be
 * replaced from outside, though their contents can change.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Runtime
{
  [ModelClass("Runtime", "DataConversionInfo")]
  public class DataConversionInfo : StorageUnit
  {
    public DataConversionInfo(IProject container) : base(container)
    {
      RenameItems = new List<RenameItem>();
      GuidMappings = new List<GuidMapping>();
    }

    [ModelProperty("RenameItems", RetentionType.Model)]
    public List<RenameItem> RenameItems { get; private set; }

    [ModelProperty("GUIDMappings", RetentionType.Model)]
    public List<GuidMapping> GuidMappings { get; private set; }
  }


  [ModelClass("Runtime", "GUIDMapping")]
  public class GuidMapping : StorageObject
  {
    public GuidMapping(ObjectType type, string name, Guid guid)
    {
      Type = type;
      Name = name;
      Guid = guid;
    }

    /// <summary>
    /// Chains to the public constructor with an Entity type, an empty name and Guid.Empty as
    /// default values. The container argument is not stored anywhere.
    /// </summary>
    [UsedImplicitly]
    private GuidMapping(DataConversionInfo container)
      : this(ObjectType.Entity, "", System.Guid.Empty)
    {
    }

    [ModelProperty("Type", RetentionType.Model)]
    public ObjectType Type { get; set; }

    [ModelProperty("Name", RetentionType.Model)]
    public string Name { get; set; }

    [ModelProperty("GUID", RetentionType.Model)]
    public Guid Guid { get; set; }
  }
}
