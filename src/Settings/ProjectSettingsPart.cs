/*
 * Abstract base for project settings sections, stored as model class "Settings"/"ProjectSetting"
 * and owned by an IProjectSettings container. Each subclass reports its problems through Check.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Settings
{
	[ModelClass("Settings", "ProjectSetting")]
	public abstract class ProjectSettingsPart : DocumentObject<IProjectSettings>
	{
		public abstract void Check(Problems problems);

		protected ProjectSettingsPart(IProjectSettings container)
			: base(container)
		{
		}
	}
}
