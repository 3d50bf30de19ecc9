/*
 * Describes retrieving objects from the database inside a retrieve action, by holding an entity,
 * an XPath constraint, a range and a sortings list. Checks, usage collection, variable renaming
 * and used-variable listing each pass through the constraint (when set), the range and the
 * sortings, where each applies. The entity picker builds a tree of scope variables, expanded along
 * persistable associations into XPath paths, and of persistable entities per module. Choosing a
 * node sets both the entity and the constraint. XPath contexts pair the resolved entity with every
 * scope variable.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Actions.Object;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve.Limits;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.XPathConstraints;
using Node = Zenranix.Modeler.Utility.Trees.Node;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.MicroFlows.Expressions;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve
{
  [UIName("From database")]
  [ModelClass("Microflows", "DatabaseRetrieveSource")]
  public class DatabaseRetrieveSource : RetrieveSource, IXPathConstraintContextProvider, IRangeContainer, ISortingsListContainer, IEntityContainer, IPostprocess
  {
    /// <summary>
    /// Icon for the "Variables" root node in the entity selector tree.
    /// </summary>
    static readonly Image variablesImage = Resources.entities;

    private readonly UndoAware<EntityIdentifier> _entityId;
    private readonly UndoAware<Limits.Range> _range;
    private readonly UndoAware<XPathConstraint> _xPathConstraint;

    /// <summary>
    /// Exposed through the "Sortings" model property, while the sorting shown in the editor and
    /// checked comes from sortingsContainer.
    /// </summary>
    readonly IList<RetrieveSorting> oldSortings;

    SortingsList sortingsContainer;

    public DatabaseRetrieveSource(RetrieveAction container)
      : base(container)
    {
      _xPathConstraint = new UndoAware<XPathConstraint>(this);
      _entityId = new UndoAware<EntityIdentifier>(this);
      // The range starts as a ConstantRange owned by this source, so Range is non-null from the
      // start; VariableDataType, Check, RenameVariable and GetUsedVariables dereference it without
      // a null test.
      _range = new UndoAware<Limits.Range>(this, new ConstantRange(this));

      oldSortings = new List<RetrieveSorting>();
      sortingsContainer = new SortingsList(this);
    }

    [ModelProperty("XpathConstraint")]
    public XPathConstraint XPathConstraint
    {
      get => _xPathConstraint.Value;
      // Routed through UndoManager.PropDo with a label, so each assignment, including renames and
      // picker results, becomes one undoable step.
      set => UndoManager.PropDo(this, "XPath constraint", () => _xPathConstraint.Value = value);
    }

    [ModelProperty("NewSortings")]
    public SortingsList Sortings
    {
      get => sortingsContainer;
      set => sortingsContainer = value;
    }

    IEntity Entity
    {
      get => this.GetEntity();
      // Stores only the identifier; the getter resolves the entity again through GetEntity.
      set => EntityId = value.Apply(v => v.Identifier);
    }

    [ModelProperty("Sortings")]
    public IList<RetrieveSorting> OldSortings => oldSortings;

    [ModelProperty("Entity")]
    public EntityIdentifier EntityId
    {
      get => _entityId.Value;
      set => UndoManager.PropDo(this, "entity", () => _entityId.Value = value);
    }

    [ModelProperty("Range")]
    public Limits.Range Range
    {
      get => _range.Value;
      set => _range.Value = value;
    }

    /// <summary>
    /// With an entity, the range decides the shape: a CustomRange, whose IsList is always true,
    /// yields a list of the entity.
    /// </summary>
    public override DataType VariableDataType => Entity == null ? DataType.Unknown : (Range.IsList ? DataType.List(Entity) : DataType.Object(Entity));

    /// <summary>
    /// Resolves the constraint against a context built from the current entity and scope variables.
    /// </summary>
    public void Postprocess()
    {
      if (XPathConstraint != null)
        XPathConstraint.PostProcess(GetXPathConstraintContext());
    }

    public override void CollectUsages(Usages usages)
    {
      if (XPathConstraint != null)
        XPathConstraint.CollectUsages(this, "XPath constraint", usages);

      sortingsContainer.CollectUsages(usages);

      Range.CollectUsages(usages);

      usages.AddUsage(this, EntityId);
    }

    public override void Check(Problems problems)
    {
      if (XPathConstraint != null)
        XPathConstraint.Check(problems, Container);
      sortingsContainer.Check(problems);

      // Taken from VariableDataType, so no persistability error is raised while no entity
      // resolves.
      var entity = VariableDataType.Entity;
      if (entity != null && !entity.Persistable)
      {
        problems.AddError("Entity '{0}' cannot be retrieved from the database because it is not persistable.", entity)
          .At(this)
          .At(entity);
      }
      Range.Check(problems);
    }

    public override void RenameVariable(string oldName, string newName)
    {
      if (XPathConstraint != null)
        XPathConstraint = XPathConstraint.RenameVariable(oldName, newName);
      Range.RenameVariable(oldName, newName);
    }

    public override IList<string> GetUsedVariables()
    {
      var result = new List<string>();
      if (XPathConstraint != null)
        result.AddRange(XPathConstraint.GetReferredVariables());
      result.AddRange(Range.GetUsedVariables());
      return result;
    }

    public override void CollectControls(IGroup form, GroupBoxSpec retrieveGrp)
    {
      // SelectEntityPath is the picker, so choosing an entity can also replace the XPath
      // constraint.
      retrieveGrp.AddIdentifierSelector<EntityIdentifier, IEntity>(this, "Entity", SelectEntityPath)
        .Get(() => EntityId)
        .Set(v => EntityId = v)
        .Validate(() => EntityId != null ? null : Validation.BlockingError("Please select an entity."));

      var rangeGroup = form.AddGroupBox("Options");
      Range.CollectRangeControls(rangeGroup, PointerUtil.New(() => Range, v => Range = v), true);

      var xpathGroup = form.AddGroupBox("XPath constraint");
      // The editor works on text: GetXPathConstraintAsString shows the constraint and
      // SetXPathConstraint parses edits; its language context is built once, from the entity
      // resolved when controls are collected.
      xpathGroup.AddFormControl("XPath constraint", new TextEditorController(new XPathConstraintLanguage(GetXPathConstraintContext()), false).SetHeight(200)).Get(GetXPathConstraintAsString).Set(SetXPathConstraint).ShowLabel(false).Resizable(true);

      sortingsContainer.CollectControls(form.AddGroupBox("Sorting"));
    }

    string GetXPathConstraintAsString()
    {
      // An empty string stands for "no constraint" in the editor.
      if (XPathConstraint == null)
        return "";

      return XPathConstraint.ToString();
    }

    private Option<IEntity> SelectEntityPath(IEntity oldSelection)
    {
      // The current entity and constraint are passed to the tree builder so the path matching the
      // current constraint is expanded.
      var selectedObj = new EntityAndConstraint(oldSelection, XPathConstraint);
      var retrieveNodes = GetNodesForRetrieveFromDatabaseDialog(selectedObj);

      var result = GeneralSelector.OldSelect<EntityAndConstraint>("Select entity", retrieveNodes, false, selectedObj, true,
        defaultSelection: new List<object> { GetModule(), RetrieveAction.ObjectForVariablesNode }
      );

      // Cancel leaves everything unchanged; a null pick yields a present but null option without
      // touching entity or constraint.
      if (!result.Successful)
        return Option.Empty<IEntity>();
      var objectAndConstraint = result.Value;
      if (objectAndConstraint == null)
        return Option.New((IEntity)null);
      if (objectAndConstraint.Object != null)
        Entity = objectAndConstraint.Object;
      // The constraint is always replaced: a module entity node carries "", clearing it, while a
      // node under a variable carries a path such as "[A1 = $V]".
      XPathConstraint = XPathConstraint.FromString(objectAndConstraint.XPath);

      return Option.New(objectAndConstraint.Object);
    }

    IList<Node> GetNodesForRetrieveFromDatabaseDialog(EntityAndConstraint currentSelection)
    {
      var result = new List<Node>();
      var vars = new Node(RetrieveAction.ObjectForVariablesNode, "Variables", variablesImage);

      foreach (var var in Container.ScopeVariables)
        vars.Add(GetVariableNode(var, currentSelection));

      result.Add(vars);

      // Each persistable entity of system and user modules becomes a leaf with an empty
      // constraint.
      foreach (var module in GetProject().GetModules(ModuleCategory.SystemAndUser))
      {
        var moduleNode = new Node(module, module.Name, ImageRegistry.Get(module));
        foreach (var entity in module.DomainModel.Entities.Where(e => e.Persistable))
        {

          var entityNode = new Node(new EntityAndConstraint(entity, ""), entity.Name, ImageRegistry.Get(entity));
          moduleNode.Add(entityNode);
        }

        result.Add(moduleNode);
      }

      return result;
    }


    Node GetVariableNode(Variable var, EntityAndConstraint currentSelection)
    {
      var node = new Node(var, var.DisplayMember, ImageRegistry.Get(var));
      // Only object-typed variables with a known entity get children; lists and other types stay
      // leaves.
      if (var.DataType.IsUnknown)
        return node;

      if (var.DataType.Kind != DataTypeKind.Object)
        return node;

      var entityCopy = var.DataType.Entity;

      if (entityCopy == null)
        return node;

      // Trailing fragment of the constraint for variable V: " = $V]". GetEntityNode prepends
      // association steps and "[" to it.
      var xPath = string.Format(" = ${0}]", var.Name);
      // Only the children (association nodes) are attached, so the variable node does not repeat
      // its own entity.
      node.AddRange(GetEntityNode(entityCopy, xPath, true, currentSelection).GetChildren());
      return node;
    }

    Node GetEntityNode(IEntity metaObj, string xPath, bool first, EntityAndConstraint currentSelection)
    {
      var metaObjCopy = new EntityAndConstraint(metaObj, "[" + xPath);

      var result = new Node(metaObjCopy, metaObj.Name, ImageRegistry.Get(metaObj));

      // Associations in both directions, of reference and reference-set type, kept only when
      // persistable.
      var associations = metaObj.GetAssociations(true, AssociationDirection.Both, AssociationType.Reference | AssociationType.ReferenceSet).Where(a => a.Persistable);
      foreach (var association in associations)
      {
        var node = new Node(association, association.Name, ImageRegistry.Get(association));
        var otherSide = association.OtherSide(metaObj);
        if (otherSide == null)
          continue;
        var assoCopy = association;
        // A branch is built eagerly only when the current constraint ends with this path, so the
        // tree opens down to the current pick; other branches are built lazily on expansion, which
        // also stops cyclic associations from recursing without end.
        if (currentSelection.XPath != null && currentSelection.XPath.EndsWith(xPath))
        {
          node.AddRange(AssociatedEntityNodes(first, assoCopy, otherSide, metaObj, xPath, currentSelection));
        }
        else
          node.MakeLazy(() => AssociatedEntityNodes(first, assoCopy, otherSide, metaObj, xPath, currentSelection));
        result.Add(node);
      }
      return result;
    }

    List<Node> AssociatedEntityNodes(bool first, IAssociation assoCopy, IEntity otherSide, IEntity metaObj, string xPath, EntityAndConstraint currentSelection)
    {
      // First step: association A1 from V gives "A1 = $V]", so the far entity's constraint is "[A1
      // = $V]". A further step A2 from entity E1 prepends "A2/E1/", giving "[A2/E1/A1 = $V]".
      var prefix = first ? assoCopy.Identifier.ToString() : assoCopy.Identifier + "/" + metaObj.Identifier.ToString() + "/";
      return new List<Node> { GetEntityNode(otherSide, prefix + xPath, false, currentSelection) };
    }

    void SetXPathConstraint(string s)
    {
      XPathConstraint = XPathConstraint.FromString(s);
    }

    XPathConstraintContext GetXPathConstraintContext(IEntity entity)
    {
      var result = new XPathConstraintContext(entity, false, this);
      // Every scope variable is declared with its type so the constraint may refer to it as $name.
      foreach (var v in Container.ScopeVariables)
        result.AddVariable(v.Name, v.DataType);
      return result;
    }

    public IList<Variable> ScopeVariables => Container.ScopeVariables;

    /// <summary>
    /// Lets a CustomRange show an offset editor and accept an offset with no limit.
    /// </summary>
    public bool UseOffset => true;

    public XPathConstraintContext GetXPathConstraintContext()
    {
      IEntity entity = null;
      if (EntityId != null)
        entity = EntityId.Resolve(this);

      return GetXPathConstraintContext(entity);
    }
    /// <summary>
    /// Attributes plus reference associations, with one more nested level configured the same way.
    /// </summary>
    public MemberTreeConfig MemberTreeConfig => new MemberTreeConfig
    {
      IncludeAttributes = true,
      AllowedAssociationTypes = AssociationType.Reference,
      AssociatedConfig = new MemberTreeConfig
      {
        IncludeAttributes = true,
        AllowedAssociationTypes = AssociationType.Reference
      }
    };
    public bool AllowVirtualAttribute => false;


  }
}
