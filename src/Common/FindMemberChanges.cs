/*
 * Finds microflow change actions that set a chosen attribute or association. The entity and member
 * are set either through the SetMember overloads or through the form, where picking an entity
 * resets the member to the first one in the new list. ValidateSearch requires both values.
 * PerformQuery then visits every object in each user module's microflows and reports every change
 * item whose attribute or association equals the chosen member.
 */
using System;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions.Object.ChangeItemsActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common
{
	[Export(typeof (IFindQuery))]
	public class FindMemberChanges : FindQueryBase
	{
		/// <summary>
		/// The entity whose members fill the member combo box, together with the chosen member.
		/// </summary>
		private IEntity entity;
		private IIdentifiable memberId;

		public override string Name
		{
			get { return "changes to an attribute or association"; }
		}

		public override string Info
		{
			get { return "Searches for all changes in microflows to the given attribute or assocation."; }
		}

		public override string SearchText
		{
			get { return String.Concat("changes to ", Description.TypeAndName(memberId, true, true)); }
		}

		public void SetMember(Attr attribute)
		{
			// The entity is taken from the member, so the form shows an entity and member that
			// agree.
			entity = attribute.Container;
			memberId = attribute;
		}

		public void SetMember(AbstractAssociation association)
		{
			entity = association.Parent;
			memberId = association;
		}

		public override void CollectControls(FormSpec form)
		{
			form.AddSelector("Entity", e => CommonSelectors.SelectEntity(ModelerGui.Instance.Project, e))
				.Get(() => entity)
				.Set(v =>
				{
					entity = v;

					// A new entity makes the old member invalid, so the first member of the new
					// list is used, or null if the entity has none.
					KeyValueList<IIdentifiable> list = GetMembers();
					memberId = list.Count == 0 ? null : list.Values[0];
				});

			KeyValueList<IIdentifiable> members = GetMembers();

			// The keys are name-and-type labels, and FindKey turns each member back into its label
			// for display.
			form.AddComboBox("Member", members.Values, members.FindKey)
				.Get(() => memberId)
				.Set(v => { memberId = v; });
		}

		private KeyValueList<IIdentifiable> GetMembers()
		{
			KeyValueList<IIdentifiable> members = new KeyValueList<IIdentifiable>();

			if (entity != null)
			{
				foreach (IAttr attr in entity.GetAttributes(true, true, false))
				{
					members.Add(attr.NameAndType, attr);
				}

				// Only reference and reference-set associations are offered, from either end, and
				// each is labelled relative to this entity.
				foreach (IAssociation association in entity.GetAssociations(true, AssociationDirection.Both, AssociationType.Reference|AssociationType.ReferenceSet, false))
				{
					members.Add(association.NameAndType(entity), association);
				}
			}

			return members;
		}

		/// <summary>
		/// PerformQuery calls memberId.Equals without checking for null, so this check must pass
		/// first.
		/// </summary>
		public override Result ValidateSearch()
		{
			if (entity == null)
				return Result.Failure("Please select a valid entity.");

			if (memberId == null)
				return Result.Failure("Please select a member.");

			return Result.Success();
		}

		public override FindResultSet PerformQuery(IProject project)
		{
			FindResultSet result = new FindResultSet("Element", "Value");

			foreach (IModule module in project.UserModules)
			{
				foreach (Microflow microflow in module.GetDocuments<Microflow>(false))
				{
					microflow.ForeachObjectDo(null, obj =>
					{
						// Objects that are not action activities, or that hold any action other
						// than a change-items action, are skipped.
						if (!(obj is ActionActivity))
							return;

						ChangeItemsAction action = ((ActionActivity) obj).Action as ChangeItemsAction;

						if (action == null)
							return;

						foreach (var item in action.Items)
						{
							// Every matching item gives its own row, so an action that sets the
							// member twice is reported twice.
							if (memberId.Equals(item.Attribute) || memberId.Equals(item.Association))
							{
								// String.Concat turns a null value into an empty string before it
								// is compacted.
								result.Add(microflow, obj, Description.TypeAndName(obj, false, true), String.Concat(item.Value).Compactify());
							}
						}
					});
				}
			}

			return result;
		}
	}
}
