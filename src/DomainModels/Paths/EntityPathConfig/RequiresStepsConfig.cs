using Zenranix.Modeler.Utility;


namespace Zenranix.Modeler.DomainModels.Paths.EntityPathConfig
{


	/// <summary>
	/// This is the 'standard' rule for checks on attribute paths: there must be at least one step.
	/// </summary>
	[OldStyle("Weg ermee!")]
	public abstract class RequiresStepsConfig : IEntityPathConfig
	{
		/// <summary>
		/// The association rule is left to each subclass. Only the path rule has a default.
		/// </summary>
		public abstract Result IsValidAssociation(EntityPath path, IAssociation association);

		/// <summary>
		/// By default, the only requirement is at least one step. The enclosing entity is ignored.
		/// </summary>
		public virtual Result IsValidPath(IEntity enclosingEntity, EntityPath entityPath)
		{
			return EntityPathConfigUtil.CheckRequireSteps(entityPath);
		}

	}
}
