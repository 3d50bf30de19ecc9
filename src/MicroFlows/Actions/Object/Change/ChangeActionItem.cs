/*
 * Represents one member assignment inside a change-object action. The member is either an
 * attribute or an association of the action's entity, with an operation (Set, Add or Remove) and
 * an expression for the new value. Member identifiers, operation and expression live in undo-aware
 * fields, and each setter goes through UndoManager.PropDo. Display properties feed list views, and
 * MemberIsValid and Check validate the member against Container.Entity.
 * GetMicroFlowExpressionContext derives the types the expression should produce from the member,
 * and Postprocess hands that context to the expression before its errors are read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Actions.Object.ChangeItemsActions;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Change
{
  [ModelClass("Microflows", "ChangeActionItem")]
  public class ChangeActionItem : DocumentObject<ChangeItemsAction>, IPostprocess
  {
    private static readonly Image attributeImage = Resources.attribute;
    private static readonly Image associationImage = Resources.association;
    private static readonly Image errorImage = Resources.error;
    private readonly UndoAware<AttributeIdentifier> attributeId;
    private readonly UndoAware<AssociationIdentifier> associationId;
    private readonly UndoAware<ChangeActionItemType> type;
    private readonly UndoAware<MicroFlowExpression> value;

    /// <summary>
    /// A new item starts with the operation Set and no expression. Callers of the public
    /// constructor get both identifiers null, so no member is chosen yet.
    /// </summary>
    private ChangeActionItem(ChangeItemsAction container, AttributeIdentifier attributeId, AssociationIdentifier associationId)
      : base(container)
    {
      this.attributeId = new UndoAware<AttributeIdentifier>(this, attributeId);
      this.associationId = new UndoAware<AssociationIdentifier>(this, associationId);
      this.type = new UndoAware<ChangeActionItemType>(this, ChangeActionItemType.Set);
      this.value = new UndoAware<MicroFlowExpression>(this, null);
    }

    public ChangeActionItem(ChangeItemsAction container)
      : this(container, null, null)
    {
    }

    public IAttr Attribute
    {
      get
      {
        // Only the identifier is stored; the attribute is resolved again on every read.
        return AttributeId.ApplyResolve(this);
      }
      set
      {
        AttributeId = value.Apply(v => v.Identifier, (AttributeIdentifier)null);
      }
    }

    [ModelProperty("Attribute", RetentionType.LinkToMissing)]
    public AttributeIdentifier AttributeId
    {
      get
      {
        return this.attributeId.Value;
      }
      set
      {
        // AttributeId and AssociationId share the undo label "member", since together they
        // describe the single member being changed.
        UndoManager.PropDo(this, "member", () => this.attributeId.Value = value);
      }
    }

    public IAssociation Association
    {
      get
      {
        return AssociationId.ApplyResolve(this);
      }
      set
      {
        AssociationId = value.Apply(v => v.Identifier, (AssociationIdentifier)null);
      }
    }

    [ModelProperty("Association", RetentionType.LinkToMissing)]
    public AssociationIdentifier AssociationId
    {
      get
      {
        return this.associationId.Value;
      }
      set
      {
        UndoManager.PropDo(this, "member", () => this.associationId.Value = value);
      }
    }

    [ModelProperty("Type", RetentionType.LinkToMissing)]
    public ChangeActionItemType Type
    {
      get
      {
        return this.type.Value;
      }
      set
      {
        UndoManager.PropDo(this, "type", () => this.type.Value = value);
      }
    }

    [ModelProperty("Value", RetentionType.LinkToMissing)]
    public MicroFlowExpression Value
    {
      get
      {
        return this.value.Value;
      }
      set
      {
        UndoManager.PropDo(this, "expression", () => this.value.Value = value);
      }
    }

    public Image MemberTypeImage
    {
      get
      {
        // Postprocessing first lets the expression be checked against a context built from the
        // current member, not a stale one.
        Postprocessor.Postprocess(this);
        if ((Value == null) || !Value.IsValid || Value.CheckForErrors(this).HasErrors)
          return errorImage;
        if (!MemberIsValid().Successful)
          return errorImage;
        // The item counts as an association whenever AttributeId is null, so the association image
        // is the fallback.
        return AttributeId != null ? attributeImage : associationImage;
      }
    }

    public string MemberAsString
    {
      get
      {
        return AttributeId != null ? AttributeId.Name : AssociationId.ToString();
      }
    }

    public string MemberType
    {
      get
      {
        // The caption is the attribute's type or the entity on the far side of the association. It
        // stays empty when the member or that entity cannot be resolved.
        string lblCaption = "";
        if (AttributeId != null)
        {
          IAttr firstAttr = AttributeId.Resolve(this);
          if (firstAttr != null)
          {
            lblCaption = firstAttr.Type.ToString();
          }
        } else
        {
          IEntity otherSideEntity = GetOtherSideEntity(Association);
          if (otherSideEntity != null)
          {
            lblCaption = otherSideEntity.Identifier.ToString();
          }
        }
        return lblCaption;
      }
    }

    public string Operator
    {
      get
      {
        string operation = "";
        // Any Type value other than the three handled cases yields an empty string.
        switch (Type)
        {
          case ChangeActionItemType.Set:
            operation = "Set";
            break;
          case ChangeActionItemType.Add:
            operation = "Add";
            break;
          case ChangeActionItemType.Remove:
            operation = "Remove";
            break;
        }
        return operation;
      }
    }

    /// <summary>
    /// Takes the member explicitly, so the edit form can ask for a context for a selection that is
    /// not yet stored. For an attribute, the expected type comes from the attribute. For an
    /// association from Customer to Order, the expected type is Object(Order), and List(Order) is
    /// added only for a reference set. A null attribute, or an unresolvable far side, leaves the
    /// expected list empty.
    /// </summary>
    public MicroFlowExpressionContext GetMicroFlowExpressionContext(IAttr attr, IAssociation assoc, bool useAttr)
    {
      List<DataType> expectedDataTypes = new List<DataType>();

      if (useAttr)
      {
          if (attr != null)
            expectedDataTypes.Add(DataType.FromAttribute(attr));
      }
      else
      {
        IEntity otherSideEntity = GetOtherSideEntity(assoc);
        if (otherSideEntity != null)
        {
          expectedDataTypes.Add(DataType.Object(otherSideEntity));
          // assoc is non-null here, because GetOtherSideEntity returns null for a null
          // association.
          if (assoc.Type == AssociationType.ReferenceSet)
          {
            expectedDataTypes.Add(DataType.List(otherSideEntity));
          }
        }
      }
      return new MicroFlowExpressionContext(this, true, Container.ScopeVariables, expectedDataTypes.ToArray());
    }

    /// <summary>
    /// Returns null when there is no association or the owning action has no entity.
    /// </summary>
    [CanBeNull]
    private IEntity GetOtherSideEntity(IAssociation assoc)
    {
      if (assoc == null)
        return null;
      IEntity entityFrom = Container.Entity;
      return entityFrom == null ? null : assoc.OtherSide(entityFrom);
    }

    /// <summary>
    /// Attribute checks run in order: the identifier must resolve, the entity must list the
    /// attribute, the attribute must be writable, and it must not be Binary. The first failure is
    /// returned. Associations must resolve and be owned by the entity. When the action has no
    /// entity, the containment and ownership checks are skipped.
    /// </summary>
    private Result MemberIsValid()
    {
      IEntity entity = Container.Entity;
      if (AttributeId != null)
      {
        IAttr attr = AttributeId.Resolve(this);
        if (attr == null)
        {
          return Result.Failure("Unknown {0}.", Description.TypeAndName(AttributeId, true, true));
        }
        if (entity != null && entity.GetAttributes(true, true, false).All(a => a != attr))
        {
          return Result.Failure("{0} does not contain {1}.", Description.TypeAndName(entity, false, true), Description.TypeAndName(attr, true, true));
        }
        Result writeable = attr.CanWrite();
        if (!writeable.Successful)
        {
          return Result.Failure("{0} cannot be changed, because it {1}.", Description.TypeAndName(attr, false, true), writeable.ErrorMessage);
        }
        if (attr.Type == AttributeType.Binary)
        {
          return Result.Failure("Attributes of type '{0}' cannot be changed.", attr.Type);
        }
      }
      else
      {
        IAssociation assoc = AssociationId.Resolve(this);
        if (assoc == null)
        {
          return Result.Failure("Unknown {0}.", Description.TypeAndName(AssociationId, true, true));
        }
        if (entity != null && !entity.IsOwnerOf(assoc))
        {
          return Result.Failure("{0} is not reachable from {1}.", Description.TypeAndName(assoc, false, true), Description.TypeAndName(entity, true, true));
        }
      }
      return Result.Success();
    }

    internal void RenameVariable(string oldName, string newName)
    {
      // Wrapping the rewrite in UndoManager.Do makes the rename one undoable step, with the Value
      // setter's own PropDo nested inside it.
      UndoManager.Do(this, string.Format("rename variable '{0}' to '{1}'", oldName, newName),
                     () =>
                       {
                         if (Value != null)
                           Value = Value.RenameVariable(oldName, newName);
                       });
    }

    internal List<string> GetUsedVariables()
    {
      List<string> result = new List<string>();
      // Returns an empty list when no expression is set.
      if (Value != null)
        result.AddRange(Value.GetReferredVariables());
      return result;
    }

    public void Postprocess()
    {
      if (Value != null)
        Value.PostProcess(GetMicroFlowExpressionContext(Attribute, Association, AttributeId != null));
    }

    public void CollectUsages(Usages usages)
    {
      // Both identifiers are registered, whichever of them is in use.
      usages.AddUsage(this, AttributeId, "");
      usages.AddUsage(this, AssociationId, "");

      if (Value != null)
        Value.CollectUsages(this, usages, "");
    }

    /// <summary>
    /// Member errors end the check early, so the operation and the expression are not judged
    /// against a broken member.
    /// </summary>
    public void Check(Problems problems)
    {
      string location = string.Format("Member '{0}'", MemberAsString);

      Result isValid = MemberIsValid();
      if (isValid.Failed)
      {
        problems.AddError(isValid).At(this, location);
        return;
      }

      // isList is true only for a reference-set association. Add or Remove on anything else is
      // reported, and checking still continues to the expression.
      bool isList = AssociationId != null && AssociationId.Resolve(this).Type == AssociationType.ReferenceSet;
      if (!isList && Type != ChangeActionItemType.Set)
      {
        problems.AddError("Change type cannot be '{0}'.", Type).At(this, location);
      }
      
      if (Value != null)
        Value.Check(this, problems, location);
      else
        problems.AddError("No expression specified.").At(this, location);
    }
  }
}
