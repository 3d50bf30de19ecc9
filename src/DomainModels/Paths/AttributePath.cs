/*
 * Identifies an attribute, reached either directly or at the end of an EntityPath of steps, and
 * resolves its identifier against a context. FromString and ToString share the
 * "entityPath/attributeId" text form. The class also builds description, client and runtime
 * strings, checks member access, and exposes the path's identifiers and steps.
 * EntityPathConverter, defined below, turns an EntityPath into its description text for
 * TypeConverter-based display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using System.Diagnostics;
using System.Linq;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.DomainModels.Paths
{
  [UINameAttribute("Attribute")]
  [DebuggerDisplay("{DebuggerDisplay, nq}")]
  [TypeConverter(typeof(AttributePathConverter))]
  public sealed class AttributePath : IPath, IHasContext
  {
    /// <summary>
    /// Resolution of the attribute and GetProject both go through this context.
    /// </summary>
    private readonly IHasContext context;
    [CanBeNull]
    // EntityPath of the object on which the attribute identified by attributeId is accessed from
    private readonly EntityPath entityPath;
    [NotNull]
    private readonly AttributeIdentifier attributeId;

    public AttributePath(AttributeIdentifier attributeId, IHasContext context)
      : this(null, attributeId, context)
    {}

    public AttributePath(IAttr attribute)
      : this(attribute.Identifier, attribute)
    {}

    /// <summary>
    /// A path without steps is stored as null, so "no path" and "empty path" behave the same, and
    /// every other member needs only a null check.
    /// </summary>
    public AttributePath(EntityPath entityPath, AttributeIdentifier attributeId, IHasContext context)
    {
      this.context = context;
      this.entityPath = entityPath == null || !entityPath.HasSteps
                          ? null
                          : entityPath;
      this.attributeId = attributeId;
    }

    public AttributePath(EntityPath entityPath, IAttr attribute)
      : this(entityPath, attribute.Identifier, attribute)
    {}

    /// <summary>
    /// The text splits at the last '/': "a/b/c" gives entity path "a/b" and attribute "c", while
    /// text with no slash is all attribute. An empty string gives null, and container must
    /// implement IHasContext or the cast throws.
    /// </summary>
    [FromStorage]
    public static AttributePath FromString(string text, object container)
    {
      if (text == "")
      {
        return null;
      }

      int index = text.LastIndexOf('/');
      var context = (IHasContext) container;

      if (index == -1)
      {
        return new AttributePath(AttributeIdentifier.FromString(text), context);
      }

      EntityPath entityPath = EntityPath.FromString(text.Substring(0, index), context);
      AttributeIdentifier attributeIdentifier = AttributeIdentifier.FromString(text.Substring(index + 1));

      // Only reached when a slash exists, so a part that fails to parse throws FormatException
      // instead of returning null.
      if (entityPath == null || attributeIdentifier == null)
      {
        throw new FormatException("AttributePath cannot be parsed: " + text);
      }

      return new AttributePath(entityPath, attributeIdentifier, context);
    }

    /// <summary>
    /// When the entity path's own check fails, no attribute check follows. changedDate and
    /// createdDate, the system attribute names NoGeneralization creates, are never checked; other
    /// attributes are checked on the path's end entity, or on contextEntity when there is no path.
    /// </summary>
    public void CheckSecurity(ISecurityCheckInfo info, IDocumentObject origin, string propertyName, IEntity contextEntity)
    {
      if (EntityPath != null && !EntityPath.CheckSecurity(info, origin, propertyName, contextEntity)) return;
      if (AttributeId.Name == "changedDate" || AttributeId.Name == "createdDate") return;

      IEntity entity = EntityPath == null
                         ? contextEntity
                         : EntityPath.EndPoint;
      info.CheckMemberAccess(origin, propertyName, entity, AttributeId, false);
    }

    public EntityPath EntityPath
    {
      get { return entityPath; }
    }

    public IAttr Attribute
    {
      get { return IdentifierUtil.ApplyResolve(AttributeId, context); }
    }

    public IEntity GetLastStepEntity()
    {
      return EntityPath == null ? null : EntityPath.EndPoint;
    }

    public IAttr Resolve()
    {
      return IdentifierUtil.Resolve(AttributeId, context);
    }

    /// <summary>
    /// Compares resolved attributes rather than identifiers, so the result depends on what the
    /// context resolves.
    /// </summary>
    public bool Equals(AttributePath other)
    {
      return Equals(EntityPath, other.EntityPath)
             && Equals(Attribute, other.Attribute);
    }

    public override bool Equals(object obj)
    {
      var other = obj as AttributePath;
      return other != null && Equals(other);
    }

    public override int GetHashCode()
    {
      return HashUtil.Combine(
        entityPath == null ? 0 : entityPath.GetHashCode(),
        attributeId.GetHashCode());
    }

    [UsedImplicitly]
    public string Name
    {
      get { return attributeId.ToString(); }
    }

    public AttributeIdentifier AttributeId
    {
      get { return attributeId; }
    }

    /// <summary>
    /// Yields the attribute identifier first, then the entity path's identifiers in the order that
    /// path gives them.
    /// </summary>
    public IEnumerable<IIdentifier> Identifiers
    {
      get
      {
        yield return attributeId;
        if (entityPath != null)
        {
          foreach (IIdentifier id in entityPath.Identifiers)
            yield return id;
        }
      }
    }

    public bool HasSteps
    {
      get { return entityPath != null; }
    }

    /// <summary>
    /// With no entity path, each call returns a new empty read-only list.
    /// </summary>
    public IList<EntityPathStep> Steps
    {
      get { return entityPath == null ? EnumerableUtil.ReadOnly(new List<EntityPathStep>()) : entityPath.Steps; }
    }

    public string GetDescription()
    {
      if(entityPath != null)
        return entityPath.GetDescription() + "/" + attributeId.Name;
      return attributeId.Name;
    }

    /// <summary>
    /// Prefixes the start entity's identifier: entity "E" and path "a/b/c" give "E/a/b/c". Both
    /// arguments must be non-null.
    /// </summary>
    public static string ToRuntimeStringWithStartpoint(Identifier<IEntity> entityId, AttributePath attributePath)
    {
      Validate.ArgumentNotNull(entityId, "entityId");
      Validate.ArgumentNotNull(attributePath, "attributePath");
      return String.Format("{0}/{1}", entityId, attributePath);
    }

    public static string ToRuntimeStringWithStartpoint(IEntity startEntity, AttributePath attributePath)
    {
      return ToRuntimeStringWithStartpoint(startEntity.Identifier, attributePath);
    }

    /// <summary>
    /// Joins only the parts present: with no start entity and no entity path, the result is just
    /// the attribute name.
    /// </summary>
    public string GetClientPath(IEntity startEntity)
    {
      var parts = new List<string>();
      if (startEntity != null)
        parts.Add(startEntity.Identifier.ToString());
      if (entityPath != null)
        parts.Add(entityPath.ToString());
      parts.Add(attributeId.Name);
      return StringUtil.Join("/", parts);
    }

    /// <summary>
    /// Produces the text that FromString splits again at the last '/'.
    /// </summary>
    public override string ToString()
    {
      if (entityPath != null)
        return string.Format("{0}/{1}", entityPath, attributeId);
      return attributeId.ToString();
    }

    public string DebuggerDisplay
    {
      get { return string.Format("{0} ({1})", Name, GetType().Name); }
    }

    public IProject GetProject()
    {
      return context.GetProject();
    }
  }

  public class EntityPathConverter : TypeConverter
  {
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value,
                                     Type destinationType)
    {
      // Null converts to an empty string, and any other value must be an EntityPath, whose
      // description is used; other target types fall back to the base converter.
      if (destinationType == typeof (string))
      {
        if(value == null)
          return "";
        return ((EntityPath) value).GetDescription();
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      return destinationType == typeof (string) || base.CanConvertTo(context, destinationType);
    }
  }
}
