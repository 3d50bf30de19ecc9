/*
 * Represents an entity that has no generalization, so its system members come only from five
 * boolean flags held in this object. Each flag is an UndoAware value, written through a Db*
 * property that passes the assignment to UndoManager.PropDo and read back by the matching
 * overridden Has* property. When a caller asks for system members, the changedDate and createdDate
 * attributes and the owner and changedBy associations are built once, cached, and returned only
 * while their flag is set.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
	[ModelClass("DomainModels", "NoGeneralization", IndependentProperties=true)]
  internal class NoGeneralization : GeneralizationBase
  {
    /// <summary>
    /// Starting values for the flags: every system member is off, and persistence is on.
    /// </summary>
    public const bool DEFAULT_HAS_CREATED_DATE = false;
    public const bool DEFAULT_HAS_OWNER = false;
    public const bool DEFAULT_HAS_CHANGED_BY = false;
    public const bool DEFAULT_HAS_CHANGED_DATE = false;
    public const bool DEFAULT_PERSISTABLE = true;
    
    private readonly UndoAware<bool> _hasOwnerAttr;
    private readonly UndoAware<bool> _hasCreatedDateAttr;
    private readonly UndoAware<bool> _hasChangedByAttr;
    private readonly UndoAware<bool> _hasChangedDateAttr;
    private readonly UndoAware<bool> _persistable;
    /// <summary>
    /// Built lazily by CollectSystemAttributes and GetSystemAssociations, then kept for later
    /// calls, so repeated collections return the same instances.
    /// </summary>
    private Attr _changedDate;
    private Attr _createdDate;
    private CrossAssociation _changedByAssoc;
    private CrossAssociation _ownerAssoc;

    public NoGeneralization(IEntity container) : base(container)
    {
      _hasOwnerAttr = new UndoAware<bool>(this, DEFAULT_HAS_OWNER);
      _hasCreatedDateAttr = new UndoAware<bool>(this, DEFAULT_HAS_CREATED_DATE);
      _hasChangedByAttr = new UndoAware<bool>(this, DEFAULT_HAS_CHANGED_BY);
      _hasChangedDateAttr = new UndoAware<bool>(this, DEFAULT_HAS_CHANGED_DATE);
      _persistable = new UndoAware<bool>(this, DEFAULT_PERSISTABLE);
    }
    
    public override bool Persistable
    {
      get { return DbPersistable; }
    }

    public override bool HasCreatedDateAttr
    {
      get { return DbHasCreatedDateAttr; }
    }

    public override bool HasChangedDateAttr
    {
      get { return DbHasChangedDateAttr; }
    }

    public override bool HasOwnerAttr
    {
      get { return DbHasOwnerAttr; }
    }

    public override bool HasChangedByAttr
    {
      get { return DbHasChangedByAttr; }
    }

    /// <summary>
    /// Null because no parent entity exists to identify.
    /// </summary>
    public override EntityIdentifier GeneralizationId
    {
      get { return null; }
    }

    /// <summary>
    /// Db* properties are the stored form of the flags; each setter hands UndoManager.PropDo the
    /// property name and a delegate that makes the assignment, instead of writing the field
    /// directly.
    /// </summary>
    [ModelProperty("HasChangedDateAttr", RetentionType.Volatile)]
    public bool DbHasChangedDateAttr
    {
      get { return _hasChangedDateAttr.Value; }
      set
      {
        UndoManager.PropDo(this, "HasChangedDateAttr",
                           delegate { _hasChangedDateAttr.Value = value; });
      }
    }

    [ModelProperty("HasCreatedDateAttr",RetentionType.Volatile)]
    public bool DbHasCreatedDateAttr
    {
      get { return _hasCreatedDateAttr.Value; }
      set
      {
        UndoManager.PropDo(this, "HasCreatedDateAttr",
                           delegate { _hasCreatedDateAttr.Value = value; });
      }
    }

    [ModelProperty("HasOwnerAttr",RetentionType.Volatile)]
    public bool DbHasOwnerAttr
    {
      get { return _hasOwnerAttr.Value; }
      set
      {
        UndoManager.PropDo(this, "HasOwnerAttr",
                           delegate { _hasOwnerAttr.Value = value; });
      }
    }

    [ModelProperty("HasChangedByAttr",RetentionType.Volatile)]
    public bool DbHasChangedByAttr
    {
			get { return _hasChangedByAttr.Value; }
      set
      {
        UndoManager.PropDo(this, "HasChangedByAttr",
                           delegate { _hasChangedByAttr.Value = value; });
      }
    }

    [ModelProperty("Persistable",RetentionType.Volatile)]
    public bool DbPersistable
    {
      get { return _persistable.Value; }
      set
      {
        UndoManager.PropDo(this,"persistable", delegate { _persistable.Value = value; });
      }
    }

    /// <summary>
    /// includeInherited is not read, since there is no generalization to inherit from; the result
    /// stays unchanged unless includeSystem is true.
    /// </summary>
    public override void CollectAttributes(bool includeInherited, bool includeSystem,
                                           HashSet<IEntity> beenThere,
                                           List<IAttr> result)
    {
      if (includeSystem)
      {
        CollectSystemAttributes(beenThere, result);
      }
    }

    public override void CollectAssociations(bool includeInherited, AssociationDirection direction, AssociationType allowedTypes,
                                            bool includeSystem,
                                            HashSet<IEntity> beenThere,
                                            List<IAssociation> result)
    {
      if (includeSystem)
      {
        CollectSystemAssociations(direction, allowedTypes, beenThere, result);
      }
    }

    /// <summary>
    /// Filters the enabled system associations by direction and type. One counts as reversed when
    /// its Parent is not this Container and its Owner is Default. Normal skips reversed ones and
    /// Reversed skips the rest; any other direction keeps both. allowedTypes is a flag mask, so a
    /// Reference association survives only if the mask includes Reference.
    /// </summary>
    protected internal override void CollectSystemAssociations(AssociationDirection direction, AssociationType allowedTypes,
                                                               HashSet<IEntity> beenThere, List<IAssociation> result)
    {
      foreach (var association in GetSystemAssociations())
      {
        bool isReverse = association.Parent != Container && association.Owner == AssociationOwner.Default;
        if (isReverse && direction == AssociationDirection.Normal)
          continue;
        if (!isReverse && direction == AssociationDirection.Reversed)
          continue;
        if ((association.Type & allowedTypes) == 0)
          continue;
        result.Add(association);
      }
    }

    protected internal override void CollectSystemAttributes(HashSet<IEntity> beenThere, List<IAttr> result)
    {
      // Only _changedDate is tested because both attributes are always assigned together here, so
      // one null check covers the pair.
      if(_changedDate == null)
      {
        _changedDate = new Attr(Container,"changedDate",AttributeType.DateTime);
        _createdDate = new Attr(Container,"createdDate",AttributeType.DateTime);
      }
      // Flags are read on every call, so toggling one changes later results without rebuilding the
      // cached attributes.
      if (HasChangedDateAttr)
        result.Add(_changedDate);
      if (HasCreatedDateAttr)
        result.Add(_createdDate);
    }

    /// <summary>
    /// As an iterator, this body runs only when the result is enumerated; the project lookup and
    /// lazy construction happen then, not at the call. Both associations point from Container to
    /// the entity resolved from SystemModule.UserId, as Reference types.
    /// </summary>
    private IEnumerable<AbstractAssociation> GetSystemAssociations()
    {
      IDomainModel systemDomainModel = GetProject().MySystemModule.DomainModel;
      if (_ownerAssoc == null)
      {
        _ownerAssoc = new CrossAssociation(systemDomainModel, Guid.Empty, "owner",
                                           Container, IdentifierUtil.Resolve<IEntity>(SystemModule.UserId, this),
                                           AssociationType.Reference, AssociationOwner.Default,
                                           DeletingBehavior.DeleteMeButKeepReferences,
                                           DeletingBehavior.DeleteMeButKeepReferences, "");
      }
      if (_changedByAssoc == null)
      {
        _changedByAssoc = new CrossAssociation(systemDomainModel, Guid.Empty, "changedBy",
                                               Container, IdentifierUtil.Resolve<IEntity>(SystemModule.UserId, this),
                                               AssociationType.Reference, AssociationOwner.Default,
                                               DeletingBehavior.DeleteMeButKeepReferences,
                                               DeletingBehavior.DeleteMeButKeepReferences, "");
      }
      // Yields owner before changedBy, and only those whose flag is currently set; with neither
      // flag on, the sequence is empty.
      if (HasOwnerAttr)
        yield return _ownerAssoc;
      if (HasChangedByAttr)
        yield return _changedByAssoc;
    }

    public override void Check(Problems problems)
    {
    }
  }
}
