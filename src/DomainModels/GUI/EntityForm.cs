/*
 * Builds the property dialog for an entity. The top row holds the general settings, system-member
 * flags and documentation, and below it a tab control lists attributes, associations, validation
 * rules, event handlers, indexes and, under full security, access rules. Each grid's init method
 * picks editing buttons or a single read-only View button from the entity's Editable (and, for
 * rules and indexes, Persistable) flags. Add, edit and delete actions run inside UndoManager.Do or
 * a dialog transaction so each one is a single undoable step. The name is buffered in a field and
 * applied only in OnOKPressed, which also clears indexes and validation rules of a non-persistable
 * entity.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.UIFramework;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using Zenranix.Modeler.WindowsShell;
using Image = System.Drawing.Image;
using Target = Zenranix.Modeler.Utility.Forms.Target;

namespace Zenranix.Modeler.DomainModels.GUI
{
	internal class EntityForm : DocumentObjectForm<IEntity>
	{			
		/// <summary>
		/// Shared height for every tab page's grid or user control.
		/// </summary>
		const int TAB_CONTROL_PAGES_HEIGHT = 400;
		/// <summary>
		/// Loaded once per type and reused by the 'Raises error' column for every row.
		/// </summary>
		static readonly Image checkIcon = Zenranix.Modeler.Properties.Resources.check;

		/// <summary>
		/// Decides which tab opens selected and which row is tracked. It may be an AccessRule,
		/// EntityEvent, ValidationRule or EntityIndex, or the string "AccessRules".
		/// </summary>
		readonly object focusObject;
		/// <summary>
		/// Buffered name that the Name text box reads and writes. The entity itself is renamed only
		/// in OnOKPressed.
		/// </summary>
		string name;

		public static void ShowEntityForm(IEntity entity, object objectToFocus = null)
		{
			// Opens the form inside a transaction labelled "edit entity".
			FormSpecUtil.ShowDialogInTransaction(new EntityForm(entity, objectToFocus), entity, "edit entity");
		}

		public EntityForm(IEntity obj, object focusObject = null)
			: base(obj)
		{
			this.focusObject = focusObject;
			name = obj.Name;
		}

		public override string HelpPageName
		{
			get { return "Entities"; }
		}

		public override int Width
		{
			get { return 800; }
		}

		public override string Title
		{
			get
			{
				return string.Format("Properties of Entity '{0}'", Element.Identifier);
			}
		}

		public override IEnumerable<ButtonSpec> GetButtons(IUIFrameworkForm form)
		{
			// A read-only entity gets only a Close button in place of the base buttons.
			return Element.Editable
				? base.GetButtons(form)
				: ObjectUtil.Singleton(new CancelButton("Close", true, false));
		}

		public override void CollectControls(IGroup form, IUIFrameworkForm uiForm)
		{
			// Three group columns of width 350, 200 and 300, separated by 6-wide spacer columns.
			// The tab control follows, and the order of the Collect calls below is the tab order.
			var tableSpec = form.AddTable();

			CollectGeneralGroup(tableSpec.AddColumn(350));

			tableSpec.AddColumn(6);

			CollectSystemMembersGroup(tableSpec.AddColumn(200));

			tableSpec.AddColumn(6);

			CollectDocumentationGroup(tableSpec.AddColumn(300, false));

			var tabControl = form.AddTabControl();

			CollectAttributesTabPage(tabControl);

			CollectAssociationsTabPage(tabControl);

			CollectValidationRulesTabPage(tabControl);

			CollectEventHandlersTabPage(tabControl);

			CollectIndexesTabPage(tabControl);

			// The access rules tab exists only at the CheckEverything security level.
			if (Element.GetProject().Security.SecurityLevel == SecurityLevel.CheckEverything)
			{
				CollectAccessRulesTabPage(tabControl);
			}
		}

		void CollectAccessRulesTabPage(TabControlSpec tabControl)
		{
			// The tab opens selected for a focused AccessRule or for the plain string
			// "AccessRules".
			var tabPage = tabControl.AddTabPage("Access rules", focusObject is AccessRule || Equals(focusObject, "AccessRules"));

			// For the system FileDocument and Image entities, a note points to Project Security.
			// The grid is still added below it.
			if (Element == IdentifierUtil.Resolve<IEntity>(SystemModule.FileDocumentId, Element)
				|| Element == IdentifierUtil.Resolve<IEntity>(SystemModule.ImageId, Element))
			{
				tabPage.AddLabel("NOTE: Open the 'File access' tab in Project Security to edit these rules.");
			}

			tabPage
				.AddGrid<AccessRule>("Access rules", () => Element.AccessRules, OnInitAccessRulesGrid, TAB_CONTROL_PAGES_HEIGHT)
				.TrackSelection(focusObject as AccessRule)
				.Resizable();
		}

		void OnInitAccessRulesGrid(GridConfig<AccessRule> config)
		{
			// No entity column here, because every rule in this grid belongs to this entity.
			InitAccessRulesGrid(config, false, AddAccessRule, EditAccessRule, DeleteAccessRules, DuplicateAccessRule, Element.Editable);
		}

		/// <summary>
		/// Static and internal so another grid can reuse it. With addDocumentObjectColumn true, it
		/// adds a sorted Entity column taken from each rule's container.
		/// </summary>
		internal static void InitAccessRulesGrid(GridConfig<AccessRule> config, bool addDocumentObjectColumn, Func<AccessRule> addAccessRule,
												 Action<AccessRule> editAccessRule, Action<List<AccessRule>> deleteAccessRules, Action<AccessRule> duplicateAccessRule, bool editable)
		{
			config.MultiSelect = true;

			if (addDocumentObjectColumn)
				config.AddTextColumn("Entity", 20, oa => oa.Container.GetEntity().Name).Sort();

			config.AddTextColumn("Module roles", 30, oa => oa.ModuleRoleIds.Select(uid => uid.Name).CommaSeparated());
			config.AddTextColumn("Create", 8, oa => oa.AllowCreate ? "Yes" : "No");
			config.AddTextColumn("Delete", 8, oa => oa.AllowDelete ? "Yes" : "No");
			config.AddTextColumn("Member access", 20, MemberAccessDescription);
			// Appending "" turns a null constraint into an empty string. Line breaks are removed
			// so the constraint fits on one grid line.
			config.AddTextColumn("XPath constraint", 30, oa => (oa.Constraint + "")
																	.Replace("\r", "")
																	.Replace("\n", ""));
			if (editable)
			{
				config.AddToolNewButton(addAccessRule);
				config.AddToolEditButton(editAccessRule);
				config.AddToolDeleteManyButton(deleteAccessRules);
				config.AddToolSeparator();
				// Enabled only when exactly one rule is selected, so list[0] always exists when
				// the button runs.
				config.AddToolCustomButton("Duplicate", list => duplicateAccessRule(list[0]))
						.Image(Zenranix.Modeler.Properties.Resources.Copy)
						.Enabled(list => Result.Conditional(list.Count == 1, "please select a single access rule"));
			}
			else
			{
				config.AddToolEditButton(editAccessRule, "View");
			}
		}

		/// <summary>
		/// Builds text such as "Limited Read, Full Write". Example: with 5 members, 3 having rights
		/// above zero, 2 passing CanWrite() and 2 set to ReadWrite, Read is GetQuantifier(5, 3) =
		/// "Limited" and Write is GetQuantifier(2, 2) = "Full".
		/// </summary>
		static string MemberAccessDescription(AccessRule objectAccess)
		{
			var numReadable = objectAccess.MemberAccesses.Count(m => m.AccessRights > 0);
			var numMembers = objectAccess.MemberAccesses.Count;
			var numReadWrite = objectAccess.MemberAccesses.Count(m => m.AccessRights == MemberAccessRights.ReadWrite);
			var numWritable = objectAccess.MemberAccesses.Count(m => m.CanWrite());

			return GetQuantifier(numMembers, numReadable) + " Read, " + GetQuantifier(numWritable, numReadWrite) + " Write";
		}

		/// <summary>
		/// Zero access always gives "No", even when numMembers is also zero. Otherwise, access that
		/// reaches or exceeds the total gives "Full".
		/// </summary>
		static string GetQuantifier(int numMembers, int numAccess)
		{
			if (numAccess == 0)
				return "No";
			if (numAccess >= numMembers)
				return "Full";

			return "Limited";
		}

		AccessRule AddAccessRule()
		{
			// Stays null unless Edit(true) confirms the new rule, so a cancelled dialog adds
			// nothing and returns null.
			AccessRule newAccess = null;
			UndoManager.Do(Element, "new access rule", delegate
			{
				var access = new AccessRule(Element);
				if (access.Edit(true))
				{
					Element.AddAccessRule(access);
					newAccess = access;
				}
			});
			return newAccess;
		}

		static void EditAccessRule(AccessRule accessRule)
		{
			accessRule.Edit(false);
		}

		void DeleteAccessRules(List<AccessRule> accessRules)
		{
			// Removes every selected rule within one undo step.
			UndoManager.Do(Element, "delete access rule", () => accessRules.ForEach(oa => Element.RemoveAccessRule(oa)));
		}

		void DuplicateAccessRule(AccessRule accessRule)
		{
			UndoManager.Do(Element, "duplicate access rule", () =>
			{
				// The copy is made for this entity and added as a new rule in the same undo step.
				var newAccessRule = accessRule.MakeCopy(Element);
				Element.AddAccessRule(newAccessRule);
			});
		}

		void CollectEventHandlersTabPage(TabControlSpec tabControl)
		{
			var eventsTabPage = tabControl.AddTabPage("Event handlers", focusObject is EntityEvent);
			eventsTabPage
				.AddGrid<EntityEvent>("Event handlers", () => Element.Events, InitEventHandlersGrid, TAB_CONTROL_PAGES_HEIGHT)
				.TrackSelection(focusObject as EntityEvent)
				.Resizable()
				.Target(Target.Behavior);
		}

		void CollectValidationRulesTabPage(TabControlSpec tabControl)
		{
			var validationTabPage = tabControl.AddTabPage("Validation rules", focusObject is ValidationRule);
			validationTabPage
				.AddGrid<ValidationRule>("Validation rules", () => Element.ValidationRules, InitValidationRulesGrid, TAB_CONTROL_PAGES_HEIGHT)
				.TrackSelection(focusObject as ValidationRule)
				.Resizable()
				.Target(Target.Behavior);
		}

		void InitValidationRulesGrid(GridConfig<ValidationRule> config)
		{
			// Rules can be added, edited, deleted or reordered only for a persistable, editable
			// entity. OnOKPressed clears them for a non-persistable one.
			if (Element.Persistable && Element.Editable)
			{
				config.AddToolNewButton(AddValidationRule);
				config.AddToolEditButton(EditValidationRule);
				config.AddToolDeleteButton(Element.RemoveValidationRule);
				config.AddToolSeparator();
				config.AddToolMoveUpButton(Element.MoveValidationRuleUp);
				config.AddToolMoveDownButton(Element.MoveValidationRuleDown);
			}
			else
			{
				config.AddToolEditButton(EditValidationRule, "View");
			}

			// A rule without an attribute shows an empty cell.
			config.AddTextColumn("Attribute", 20, rule => rule.AttributeId == null ? "" : rule.AttributeId.Name);
			config.AddTextColumn("Rule", 20, rule => rule.RuleInfo.RuleAsString);
			config.AddTextColumn("Error message", 60, rule => rule.GridMessage);
		}

		ValidationRule AddValidationRule()
		{
			ValidationRule newRule = null;
			UndoManager.Do(Element, "add validation rule", delegate
			{
				var validationRule = new ValidationRule(Element);
				// The dialog is disposed after use, and the rule is added only when the dialog
				// returns OK.
				using (var editForm = new ValidationRuleEditor(validationRule))
				{
					if (editForm.ShowDialog() == DialogResult.OK)
					{
						Element.AddValidationRule(validationRule);
						newRule = validationRule;
					}
				}
			});
			return newRule;
		}

		void EditValidationRule(ValidationRule rule)
		{
			// Wrapping the dialog in UndoManager.Do makes all of its changes one undo step.
			UndoManager.Do(Element, "edit validation rule", delegate
			{
				using (var editForm = new ValidationRuleEditor(rule))
					editForm.ShowDialog();
			});
		}

		void CollectAssociationsTabPage(TabControlSpec tabControl)
		{
			// Associations and attributes are hosted user controls initialised with this entity.
			// The given callback calls the control's CommitEditOperation.
			var assocTabPage = tabControl.AddTabPage("Associations");
			assocTabPage
				.AddUserControl(() => { var associations = new AssociationsControl(); associations.Init(Element); return associations; },
								null,
								c => c.CommitEditOperation(),
								TAB_CONTROL_PAGES_HEIGHT)
				.Resizable();
		}

		void CollectAttributesTabPage(TabControlSpec tabControl)
		{
			var attributesTabPage = tabControl.AddTabPage("Attributes");
			attributesTabPage
				.AddUserControl(() => { var attributes = new AttributesControl(); attributes.Init(Element); return attributes; },
								null,
								c => c.CommitEditOperation(),
								TAB_CONTROL_PAGES_HEIGHT)
				.Resizable();
		}

		void CollectIndexesTabPage(TabControlSpec tabControl)
		{
			var indexesTabPage = tabControl.AddTabPage("Indexes", focusObject is EntityIndex);
			indexesTabPage
				.AddGrid<EntityIndex>("Indexes", () => Element.Indexes, InitIndexesGrid, TAB_CONTROL_PAGES_HEIGHT)
				.TrackSelection(focusObject as EntityIndex)
				.Resizable()
				.Target(Target.Behavior);
		}

		void InitIndexesGrid(GridConfig<EntityIndex> config)
		{
			// The same rule as for validation rules applies: index editing only for a persistable,
			// editable entity.
			if (Element.Persistable && Element.Editable)
			{
				config.AddToolNewButton(AddIndex);
				config.AddToolEditButton(EditIndex);
				config.AddToolDeleteButton(Element.RemoveIndex);
			}
			else
			{
				config.AddToolEditButton(EditIndex, "View");
			}
			config.AddTextColumn("Attribute", 42, index => index.Attributes.CommaSeparated());
		}

		EntityIndex AddIndex()
		{
			EntityIndex addedIndex = null;
			UndoManager.Do(Element, "add index", delegate
			{
				var index = new EntityIndex(Element);
				// The second argument is true for a new index and false when editing an existing
				// one in EditIndex.
				using (var editForm = new EditIndexForm(index, true))
				{
					if (editForm.ShowDialog() == DialogResult.OK)
					{
						Element.AddIndex(index);
						addedIndex = index;
					}
				}
			});
			return addedIndex;
		}

		void EditIndex(EntityIndex index)
		{
			UndoManager.Do(Element, "edit index", delegate
			{
				using (var editForm = new EditIndexForm(index, false))
					editForm.ShowDialog();
			});
		}

		void CollectDocumentationGroup(ColumnSpec docColumn)
		{
			var groupBox = docColumn.AddGroupBox("Documentation");
			// Documentation is bound straight to the entity, unlike the buffered name.
			groupBox
				.AddMultilineTextBox("Documentation", 5)
				.Get(() => Element.Documentation)
				.Set(v => Element.Documentation = v)
				.Editable(Element.Editable)
				.ShowLabel(false);
		}

		void InitEventHandlersGrid(GridConfig<EntityEvent> config)
		{
			if (Element.Editable)
			{
				config.AddToolNewButton(NewEventHandler);
				config.AddToolEditButton(EditEventHandler);
				config.AddToolDeleteButton(DeleteEventHandler);
				// Registered through the edit-button slot with its own caption and image, so it
				// acts on the selected handler.
				config.AddToolEditButton(GoToMicroflow, "Edit").Caption("Go to microflow").Image(Zenranix.Modeler.Properties.Resources.microflow);
			}
			else
			{
				config.AddToolEditButton(EditEventHandler, "View");
			}
			config.AddTextColumn("Moment", 12, e => e.Moment.ToString());
			config.AddTextColumn("Event", 12, e => e.Type.ToString());
			// Appending "" turns a missing microflow id into an empty cell.
			config.AddTextColumn("Microflow", 76, e => e.MicroflowId + "");
			// A check mark appears only for Before handlers with RaiseErrorOnFalse set. All other
			// rows show no image.
			config.AddImageColumn("Raises error", 88, e => e.Moment == ActionMoment.Before && e.RaiseErrorOnFalse ? checkIcon : null).FixedWidth();
		}

		EntityEvent NewEventHandler()
		{
			// Defaults to a Before Commit handler with no microflow. It is added to the entity
			// only when the dialog transaction is confirmed; otherwise the method returns null.
			var entityEvent = new EntityEvent(Element, EventType.Commit, ActionMoment.Before, null);
			var form = new EntityEventForm(entityEvent);
			if (FormSpecUtil.ShowDialogInTransaction(form, entityEvent, "new event handler", "New Event Handler"))
			{
				Element.AddEvent(entityEvent);
				return entityEvent;
			}
			return null;
		}

		void EditEventHandler(EntityEvent entityEvent)
		{
			var form = new EntityEventForm(entityEvent);
			FormSpecUtil.ShowDialogInTransaction(form, entityEvent, "edit event handler", "Edit Event Handler");
		}

		void DeleteEventHandler(EntityEvent mxEvent)
		{
			UndoManager.Do(Element, "delete event handler", () => Element.RemoveEvent(mxEvent));
		}

		static void GoToMicroflow(EntityEvent mxEvent)
		{
			// Separates two cases: no microflow has been chosen, or the chosen id no longer
			// resolves to a microflow.
			if (mxEvent.MicroflowId == null)
			{
				Utility.Dialogs.Warning("Please select a microflow first.");
				return;
			}

			var microflow = mxEvent.Microflow;
			if (microflow == null)
			{
				Utility.Dialogs.Warning("Selected microflow does not exist anymore.");
				return;
			}

			DocumentUtil.Edit(microflow);
		}

		void CollectSystemMembersGroup(IGroup form)
		{
			var group = form.AddGroupBox("System members");

			// All four checkboxes read from GeneralizationBase and default to false.
			var hasCreatedDate = group.AddCheckBox("Store 'createdDate'")
									.Get(() => Element.GeneralizationBase.HasCreatedDateAttr)
									.DefaultValue(false);

			var hasChangedDate = group.AddCheckBox("Store 'changedDate'")
									.Get(() => Element.GeneralizationBase.HasChangedDateAttr)
									.DefaultValue(false);

			var hasOwner = group.AddCheckBox("Store 'owner'")
									.Get(() => Element.GeneralizationBase.HasOwnerAttr)
									.DefaultValue(false);

			var hasChangedBy = group.AddCheckBox("Store 'changedBy'")
									.Get(() => Element.GeneralizationBase.HasChangedByAttr)
									.DefaultValue(false);

			// Editable only when the entity is editable and has no generalization.
			group.SetChildrenEditable(Element.Editable && !Element.HasGeneralization);

			// Setters are attached only for a NoGeneralization base. With a generalization, the
			// boxes show the base values but cannot write them.
			var noInheritance = Element.GeneralizationBase as NoGeneralization;
			if (noInheritance == null)
				return;

			hasCreatedDate.Set(v => noInheritance.DbHasCreatedDateAttr = v);
			hasChangedDate.Set(v => noInheritance.DbHasChangedDateAttr = v);
			hasOwner.Set(v => noInheritance.DbHasOwnerAttr = v);
			hasChangedBy.Set(v => noInheritance.DbHasChangedByAttr = v);
		}

		void CollectGeneralGroup(IGroup grp)
		{
			// Kept so the Persistable setter below is attached only when the entity has no
			// generalization.
			var noNewGroup = Element.GeneralizationBase as NoGeneralization;

			var group = grp.AddGroupBox("General");

			// Bound to the name field, so typing does not rename the entity until OK.
			group.AddTextBox("Name")
				.Get(() => name)
				.Set(v => name = v)
				.Editable(Element.Editable)
				.MakeDefaultProperty();

			group.AddIdentifierSelector<EntityIdentifier, IEntity>(Element, "Generalization", OnSelectEntity)
				.Get(() => Element.GeneralizationBase.GeneralizationId)
				.Set(v => Element.SetGeneralization(v.ApplyResolve<IEntity>(Element)))
				.Editable(Element.Editable);

			group.AddIdentifierSelector<ImageIdentifier, MxImage>(Element, "Image", OnSelectImage)
				.Get(() => Element.ImageId)
				.Set(v => Element.ImageId = v)
				.Editable(Element.Editable);

			var persistableControl = group.AddRadioButtonsBool("Persistable", "Yes", "No").Editable(Element.Editable);
			group.AddLabel("Objects of this entity can only be stored in the database if it is persistable.")
					.IndentControlMargin();

			persistableControl
				.Get(() => Element.Persistable)
				.DefaultValue(true);

			if (noNewGroup != null)
				persistableControl.Set(v => noNewGroup.DbPersistable = v);
		}

		Option<IEntity> OnSelectEntity(IEntity generalizationEntity)
		{
			return CommonSelectors.SelectGeneralization(Element.GetModule(), generalizationEntity);
		}

		Option<MxImage> OnSelectImage(MxImage image)
		{
			return CommonSelectors.SelectImage(Element, image);
		}

		public override bool OnOKPressed()
		{
			// A read-only entity accepts OK without applying any change.
			if (!Element.Editable)
				return true;

			// Rename with CheckAndDo can refuse the buffered name. In that case the method returns
			// false and the clearing below is skipped.
			if (!Element.Rename(ActionMode.CheckAndDo, name))
				return false;

			// A non-persistable entity keeps no indexes or validation rules, matching the grids
			// that hide their editing tools in that state.
			if (!Element.Persistable)
			{
				Element.Indexes.Clear();
				Element.ValidationRules.Clear();
			}

			return true;
		}
	}
}
