/*
 * Declares a document object that holds a list of access rules for the entity returned by
 * GetEntity, with a flag for whether the rules can be edited. It carries the same undo, storage,
 * help-page and context interfaces as IEntityContainer.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
    public interface IAccessRuleContainer : IDocumentObject, IUndoManagerProvider, IStorageObject, IHelpPageNameProvider, IHasContext
    {
        IEntity GetEntity();
        IList<AccessRule> AccessRules { get; }
        bool AreAccessRulesEditable { get; }
    }
}
