/*
 * Keeps one module's domain model: its entities, associations and cross-module associations, each
 * held in undo-aware storage so edits can be undone. The public add and delete methods wrap the
 * plain "Unsafe" list changes in undo steps and then raise ApiChanged; association changes and
 * entity deletion also refresh every entity's access rules first. New names come from the
 * project's collected usages and must avoid the names of this module's entities, associations,
 * cross-associations and enumerations. Check reports case-insensitive duplicates among those same
 * elements and entities whose access rules are stale, while Drop renames a dragged entity and its
 * references before adding it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using System.ComponentModel;

namespace Zenranix.Modeler.DomainModels
{
	[ModelClass("DomainModels", "DomainModel")] 
	public class DomainModel : ModuleDocument, IDragDropTarget, IContextMenu, IHasCheck, IDomainModel
	{
		private readonly UndoAware<string> _documentation;
		private readonly UndoAwareList<IEntity> entities;
		private readonly UndoAwareList<Association> associations;
		private readonly UndoAwareList<CrossAssociation> crossAssociations;

		/// <summary>
		/// Raised by RaiseApiChanged after structural changes such as adding an entity or changing
		/// an association.
		/// </summary>
		internal event Action ApiChanged;

		public DomainModel(Core.IModule module) : base(module)
		{
			_documentation = new UndoAware<string>(this, "");
			entities = new UndoAwareList<IEntity>(this);
			associations = new UndoAwareList<Association>(this);
			crossAssociations = new UndoAwareList<CrossAssociation>(this);
		}

		/// <summary>
		/// Chains to the main constructor with a null module; the attribute marks it as reached
		/// without direct calls in code.
		/// </summary>
		[UsedImplicitly]
		private DomainModel() : this(null) {}

		public void RaiseApiChanged(bool updateSecurity = false)
		{
			// Security is updated before listeners are told, so handlers of ApiChanged see the
			// refreshed access rules.
			if (updateSecurity)
				UpdateSecurity();

			ApiChanged.CallMeMaybe();
		}

		[Browsable(false)] public bool Editable
		{
			get { return Container.IsEditable; }
		}

		[Browsable(false)] public string Documentation
		{
			get { return _documentation.Value; }
			// The change is recorded under the property name "documentation" so it can be undone.
			set { UndoManager.PropDo(this, "documentation", () => _documentation.Value = value); }
		}

		/// <summary>
		/// The protected Db properties are the persisted form; the public properties below expose
		/// the same lists.
		/// </summary>
		[ModelProperty("Entities", RetentionType.CurrentVersion, Mergeable = true)] protected UndoAwareList<IEntity> DbEntities
		{
			get { return entities; }
		}

		/// <summary>
		/// This is the live list, so adding through it skips the container assignment and the
		/// ApiChanged raised by AddEntity.
		/// </summary>
		[Browsable(false)] public IList<IEntity> Entities
		{
			get { return entities; }
		}

		[ModelProperty("Associations", RetentionType.CurrentVersion, Mergeable = true)] protected UndoAwareList<Association> DbAssociations
		{
			get { return associations; }
		}

		/// <summary>
		/// Read-only, so callers must change associations through AddAssociation and
		/// DeleteAssociation.
		/// </summary>
		[Browsable(false)] public IEnumerable<IAssociation> Associations
		{
			get { return associations.ReadOnly(); }
		}

		[ModelProperty("CrossAssociations", RetentionType.CurrentVersion, Mergeable = true)] protected UndoAwareList<CrossAssociation> DbCrossAssociations
		{
			get { return crossAssociations; }
		}

		[Browsable(false)] public IEnumerable<IAssociation> CrossAssociations
		{
			get { return crossAssociations.ReadOnly(); }
		}

		[UIContainer, Browsable(false)] public Core.IModule Container
		{
			get { return (Core.IModule)StorageContainer; }
			set { StorageContainer = value; }
		}

		public bool IsNameInUse(string name)
		{
			// Contains is case-sensitive while Check compares names ignoring case, so "Order" is
			// not in use here when "order" exists, yet Check would report the pair.
			return GetExistingNames().Contains(name);
		}

		public List<IAssociation> AssociationsByName(string assocName)
		{
			// Plain associations come first, then cross-module ones, each matched by exact name.
			List<IAssociation> ret = new List<IAssociation>();

			foreach (Association item in associations)
			{
				if (item.Name.Equals(assocName))
				{
					ret.Add(item);
				}
			}

			foreach (CrossAssociation item in crossAssociations)
			{
				if (item.Name.Equals(assocName))
				{
					ret.Add(item);
				}
			}
			
			return ret;
		}

		public string UniqueEntityName(string prefix = "Entity", bool allowNameCapture = false)
		{
			IUsages usages = GetProject().CollectUsages();
			Func<string, Identifier> mapToIdentifier = null;
			// With name capture allowed no identifier mapping is passed, so candidates are weighed
			// only against the existing names.
			if (!allowNameCapture)
			{
				var moduleId = Container.Identifier;
				mapToIdentifier = (n) => new EntityIdentifier(moduleId, n);
			}
			return usages.GetUniqueName(prefix, GetExistingNames(), mapToIdentifier);
		}

		public string UniqueAssociationName(string parentName, string childName, bool allowNameCapture = false)
		{
			// For example, parent "Order" and child "Line" give the suggested name "Order_Line".
			return UniqueAssociationName(parentName + "_" + childName, allowNameCapture);
		}

		public string UniqueAssociationName(string suggestedName, bool allowNameCapture = false)
		{
			IUsages usages = GetProject().CollectUsages();
			Func<string, Identifier> mapToIdentifier = null;
			if (!allowNameCapture)
			{
				var moduleId = Container.Identifier;
				mapToIdentifier = (n) => new AssociationIdentifier(moduleId, n);
			};
			return usages.GetUniqueName(suggestedName, GetExistingNames(), mapToIdentifier);
		}

		internal Size MinimumSize()
		{
			int width = 50;
			int height = 50;
			// Each entity counts as 150 wide; an entity at (200, 30) that is 80 high gives 350 by
			// 110, returned as 351 by 111, and an empty model gives 51 by 51.
			foreach (IEntity entity in entities)
			{
				width = Math.Max(width, entity.Location.X + 150);
				height = Math.Max(height, entity.Location.Y + DomainModelHelper.CalculateHeight(entity, null));
			}
			return new Size(width + 1, height + 1);
		}

		public void AddEntity(IEntity entity)
		{
			UndoManager.Do(this, "add entity '" + entity.Name + "'", () =>
			{
				// The container is set before the entity joins the list, so it already belongs to
				// this model when ApiChanged fires.
				entity.Container = this;
				entities.Add(entity);
				RaiseApiChanged();
			});
		}

		internal void DeleteEntity(IEntity entity)
		{
			DeleteEntityAndItsAssociations(entity);
			RaiseApiChanged(updateSecurity: true);
		}

		private void DeleteEntityAndItsAssociations(IEntity entity)
		{
			entities.Remove(entity);
			// Stepping the index back after RemoveAt keeps the element shifted into that slot from
			// being skipped.
			for (int index = 0; index < associations.Count; index++)
			{
				if (associations[index].Child == entity || associations[index].Parent == entity)
				{
					associations.RemoveAt(index);
					index--;
				}
			}
			// Only cross-associations whose parent is this entity are removed.
			for (int index2 = 0; index2 < this.crossAssociations.Count; index2++)
			{
				if (crossAssociations[index2].Parent == entity)
				{
					crossAssociations.RemoveAt(index2);
					index2--;
				}
			}
		}

		public void AddAssociation(Association association)
		{
			UndoManager.Do(this, "add association '" + association.Name + "'", () =>
			{
				UnsafeAddAssociation(association);
				RaiseApiChanged(updateSecurity: true);
			});
		}

		internal void DeleteAssociation(Association association)
		{
			// The undo step is tied to the association itself rather than to this model.
			UndoManager.Do(association, "delete " + Description.TypeAndName(association), () =>
			{
				UnsafeDeleteAssociation(association);
				RaiseApiChanged(updateSecurity: true);
			});
		}

		public void AddCrossAssociation(CrossAssociation crossAssociation)
		{
			UndoManager.Do(this, "add cross-module association", () =>
			{
				UnsafeAddCrossAssociation(crossAssociation);
				RaiseApiChanged(updateSecurity: true);
			});
		}

		internal void DeleteCrossAssociation(CrossAssociation crossAssociation)
		{
			// Cross-associations whose parent entity belongs to another domain model are left
			// alone.
			if (crossAssociation.Parent.Container != this)
				return;
			UndoManager.Do(crossAssociation, "delete " + Description.TypeAndName(crossAssociation), () =>
			{
				UnsafeDeleteCrossAssociation(crossAssociation);
				RaiseApiChanged(updateSecurity: true);
			});
		}

		/// <summary>
		/// The Unsafe methods change the lists with no undo step and no ApiChanged; callers must
		/// supply both.
		/// </summary>
		internal void UnsafeDeleteEntity(IEntity entity)
		{
			entities.Remove(entity);                 
		}

		internal void UnsafeDeleteAssociation(Association association)
		{
			associations.Remove(association);
		}

		internal void UnsafeDeleteCrossAssociation(CrossAssociation crossAssociation)
		{
			crossAssociations.Remove(crossAssociation);
		}

		internal void UnsafeAddAssociation(Association association)
		{
			association.Container = this;
			associations.Add(association);
		}

		internal void UnsafeAddCrossAssociation(CrossAssociation crossAssociation)
		{
			crossAssociation.Container = this;
			crossAssociations.Add(crossAssociation);
		}

		internal void UnsafeAddEntity(IEntity entity)
		{
			entity.Container = this;
			entities.Add(entity);
		}

		internal void UpdateSecurity()
		{
			// All entities' access-rule updates share one undo step.
			UndoManager.Do(this, "update object access", () => 
			{   
				foreach (var entity in entities)
				{
					entity.UpdateAccessRules();
				}
			});
		}

		public override void CollectUsages(Usages usages)
		{
			// Plain associations are not visited; only entities and cross-associations add usages.
			foreach (var entity in entities)
			{
				entity.CollectUsages(usages);
			}
			foreach (var association in crossAssociations)
			{
				association.CollectUsages(usages);
			}
		}

		public void Check(Problems problems)
		{
			var domainElements = GetDomainElements();
			// Each group of names equal ignoring case gives one error, placed at every element of
			// the group.
			foreach (var kv in domainElements.DuplicatesAsDictionary(o => o.Name, StringComparer.InvariantCultureIgnoreCase))
				problems.AddError("Duplicate name '{0}' in module '{1}'. Entities, associations and enumerations cannot share names.", kv.Key, Container.Name).AtMany(kv.Value);

			if (entities.Any(m => !m.AreAccessRulesUpToDate()))
				problems.AddError("Entity access is out of date. Please update security by clicking the 'Update security' button in the domain model editor.").At(this);
		}

		private List<INamedDocumentObject> GetDomainElements()
		{
			var ret = new List<INamedDocumentObject>();
			foreach (var item in entities)
			{
				ret.Add(item);
			}

			foreach (var item in associations)
			{
				ret.Add(item);
			}

			foreach (var item in crossAssociations)
			{
				ret.Add(item);
			}

			// Enumerations from the same module are included, so entities and associations may not
			// reuse their names.
			foreach (var item in Container.GetDocuments<Enumerations.Enumeration>())
			{
				ret.Add(item);
			}

			return ret;
		}

		public IEnumerable<string> GetExistingNames()
		{
			return GetDomainElements().Select(o => o.Name);
		}

		public Result Accepts(object obj)
		{
			return Result.Conditional(obj is IEntity, "Domain model only accepts entities.");
		}

		public void Drop(object obj, Point location)
		{
			var entity = (IEntity) obj;
			// The entity takes a unique name based on its current one, and every reference found
			// in its own usages is moved to the new identifier in this module before the rename
			// and the new location are applied.
			UndoManager.JustDo(entity, () => 
			{
				entity.Container = this;
				var name = UniqueEntityName(entity.Name);
				var usages = new Usages();
				entity.CollectUsages(usages);
				var renames = ObjectUtil.Singleton(new IdentifierRename(entity.Identifier, new EntityIdentifier(Container.Identifier, name)));
				Refactoring.ApplyRenames(renames, usages.GetAllUsages());
				entity.UnsafeRename(name);
				entity.Location = location;
			});
			// Adding happens as its own undo step after the rename step.
			AddEntity(entity);
		}

		public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
		{
			var items = new List<ToolStripItem>();
			// The menu item is offered only when the module can be edited.
			if (Editable)
				items.Add(new ToolStripMenuItem("Add entity", ImageRegistry.Get(typeof(Entity)), (s, e) => GetValue(editor, location)));
			return items;
		}

		private void GetValue(TabbedEditorControl editor, Point location)
		{
			// The outer step encloses AddEntity's own step, and the new entity is then selected in
			// the editor.
			UndoManager.Do(this, "add entity", delegate
			{
				var entity = new Entity(this, UniqueEntityName(), location);
				AddEntity(entity);
				editor.Selection.Set(entity);
			});
		}

		public override Core.IModule GetModule()
		{
			return Container;
		}

		public override string GetHelpPageName()
		{
			return "Domain+Model";
		}

		public void CollectJavaFiles(Dependencies.JavaFiles javaFiles, bool includeProxies)
		{
			// Each entity adds its own files; includeProxies is passed through unchanged.
			foreach (var entity in entities)
				entity.CollectJavaFiles(javaFiles, includeProxies);
		}
	}
}
