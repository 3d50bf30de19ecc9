/*
 * Adapts an IAttributePathConfig so it can also serve as an IEntityPathConfig, forwarding every
 * member to the wrapped config.
 */
using System.Collections.Generic;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.DomainModels.Paths;
using Zenranix.Modeler.DomainModels.Paths.AttributePathConfig;
using Zenranix.Modeler.DomainModels.Paths.EntityPathConfig;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Forms.EntityWidgets.AttributePathConfig
{
  internal class AttributePathAsEntityPath : IEntityPathConfig, IAttributePathConfig
  {
    private readonly IAttributePathConfig config;

    public AttributePathAsEntityPath(IAttributePathConfig config)
    {
      this.config = config;
    }

    public IEnumerable<AttributeType> AllowedTypes
    {
      get { return config.AllowedTypes; }
    }

    public Result IsValidAssociation(EntityPath path, IAssociation association)
    {
      return config.IsValidAssociation(path, association);
    }

    /// <summary>
    /// Entity path checks reuse the attribute path rule, so a path is judged by the same rules as
    /// an attribute path.
    /// </summary>
    public Result IsValidPath(IEntity enclosingEntity, EntityPath entityPath)
    {
      return IsValidAttributePath(enclosingEntity, entityPath);
    }

    public Result IsValidAttributePath(IEntity enclosingEntity, EntityPath entityPath)
    {
      return config.IsValidAttributePath(enclosingEntity, entityPath);
    }
  }
}
