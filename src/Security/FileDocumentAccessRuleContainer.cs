/*
 * Access-rule container whose rules target the system module's FileDocument entity; everything
 * except the entity identifier comes from AccessRuleContainerBase.
 */
#region Using
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
#endregion

namespace Zenranix.Modeler.Security
{
	[ModelClass("Security", "FileDocumentAccessRuleContainer")]
	public class FileDocumentAccessRuleContainer : AccessRuleContainerBase
	{
		protected override EntityIdentifier EntityId
		{
			get { return SystemModule.FileDocumentId; }
		}

		public FileDocumentAccessRuleContainer(ProjectSecurity container) : base(container)
		{
		}
	}
}
