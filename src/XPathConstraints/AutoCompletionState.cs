/*
 * Defines completion states that each turn the typed text into a list of suggestions.
 * AssociationMemberState suggests the entity on the other side of an association, together with
 * its specializations, as qualified "module.entity" names. EmptyState suggests nothing. Neither
 * state filters by completionText, so each returns its full list.
 */
using System.Collections.Generic;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.XPathConstraints
{
    abstract class AutoCompletionState
    {
        internal AutoCompletionState()
        {
        }

        internal abstract List<AutoCompletionItem> GetAutoCompletionItems(string completionText);
    }

    class AssociationMemberState : AutoCompletionState
    {
        private readonly IEntity contextObject;
        private readonly IAssociation contextAssociation;

        public AssociationMemberState(IEntity contextObject, IAssociation contextAssociation)
        {
            this.contextObject = contextObject;
            this.contextAssociation = contextAssociation;
        }

        internal override List<AutoCompletionItem> GetAutoCompletionItems(string completionText)
        {
            List<AutoCompletionItem> items = new List<AutoCompletionItem>();
            this.AddContextAssociationMemberItems(items, completionText);
            return items;
        }

        private void AddContextAssociationMemberItems(List<AutoCompletionItem> items, string completionText)
        {
            // If the context object or association is missing, no items are added and an empty
            // list is returned.
            if (this.contextObject == null || this.contextAssociation == null)
            {
                return;
            }

            IEntity entity = this.contextAssociation.OtherSide(this.contextObject);
            if (entity == null)
            {
                return;
            }
            // Suggestions follow the order given by SortedSpecializationsIncludingSelf.
            foreach (IEntity e in entity.SortedSpecializationsIncludingSelf())
            {
                string moduleName = e.Container.Container.Name;
                // The prefix is the name of the entity's container's container. For example,
                // entity Order under container Sales gives "Sales.Order".
                string modifiedEntityName = moduleName + "." + e.Name;
                items.Add(new AutoCompletionItem(modifiedEntityName, ImageRegistry.Get(e)));
            }
        }
    }

    class EmptyState : AutoCompletionState
    {
        internal override List<AutoCompletionItem> GetAutoCompletionItems(string completionText)
        {
            // Returns a new empty list on every call.
            return new List<AutoCompletionItem>();
        }
    }
}
