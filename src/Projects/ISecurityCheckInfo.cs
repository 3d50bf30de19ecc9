/*
 * State passed through a security check. It holds the user role being checked and collects work
 * items per secured document, each traced by either a string or a document object. It also tests
 * access to an entity member, with write defaulting to false.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Security;

namespace Zenranix.Modeler.Projects
{
    public interface ISecurityCheckInfo
    {
        IUserRole UserRole { get; }

        void AddWorkItem(ISecuredDocument document, string trace);

        void AddWorkItem(ISecuredDocument document, IDocumentObject trace);

        bool CheckMemberAccess(IDocumentObject errorSource, string propertyName, IEntity entity, Identifier memberId, bool write = false);
    }
}
