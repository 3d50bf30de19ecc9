using System.Collections.Generic;

namespace Zenranix.Modeler.DomainModels
{
  public class MemberTreeConfig
  {
    public bool AllowDraggingEntities { get; set; }

    /// <summary>
    /// Entity type the picked member is expected to match.
    /// </summary>
    public IEntity ExpectedEntity { get; set; }

    /// <summary>
    /// if false, only entities will be shown
    /// </summary>
    public bool IncludeAttributes { get; set; }

    public IEnumerable<AttributeType> AllowedAttributeTypes { get; set; }

    public AssociationType AllowedAssociationTypes { get; set; }

    /// <summary>
    /// if true, allow the selection of any association (including any entity), regardless of the issuing context
    /// </summary>
    public bool AllowArbitraryAssociations { get; set; }

    /// <summary>
    /// if true, we are talking about a reversed association
    /// </summary>
    public bool RequireReversedAssociations { get; set; }

    /// <summary>
    /// Settings for a nested or follow-on member tree.
    /// </summary>
    public MemberTreeConfig AssociatedConfig { get; set; }
  }
}
