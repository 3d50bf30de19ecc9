/*
 * Abstract base for the legacy core navigation model, mapped to the Projects CoreNavigationModel
 * model class.
 */
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;


namespace Zenranix.Modeler.Projects
{
	[ModelClassAttribute("Projects", "CoreNavigationModel")]
	public abstract class OldCoreNavigationModel : ProjectDocument
	{
		protected OldCoreNavigationModel(Project container) : base(container)
		{
		}
	}
}
