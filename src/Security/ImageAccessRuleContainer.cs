/*
 * Access-rule container whose rules target the system module's Image entity; everything except the
 * entity identifier comes from AccessRuleContainerBase.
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
	[ModelClass("Security", "ImageAccessRuleContainer")]
	public class ImageAccessRuleContainer : AccessRuleContainerBase
	{
		protected override EntityIdentifier EntityId
		{
			get { return SystemModule.ImageId; }
		}

		public ImageAccessRuleContainer(ProjectSecurity container) : base(container)
		{
		}
	}
}
