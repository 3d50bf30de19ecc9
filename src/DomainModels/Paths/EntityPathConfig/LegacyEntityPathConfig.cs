using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.Paths.EntityPathConfig
{
	/// <summary>
	/// Dit is het voormalige, concrete type voor <see cref="IEntityPathConfig"/>.
	/// </summary>
	[OldStyle("")]
	public class LegacyEntityPathConfig
	{

		/// <summary>
		/// The path may not contain steps.
		/// </summary>
		public bool ForbidSteps
		{
			get;
			set;
		}

		/// <summary>
		/// The path must contain at least one step
		/// </summary>
		public bool RequireSteps
		{
			get;
			set;
		}

		/// <summary>
		/// The path may contain at most one step.
		/// </summary>
		public bool AllowAtMostOneStep
		{
			get;
			set;
		}

		/// <summary>
		/// The direction of the association
		/// </summary>
		public AssociationDirection AssociationDirection
		{
			get;
			set;
		}

		public PathAssociationType PathType
		{
			get;
			set;
		}

		/// <summary>
		/// Null means any end point is accepted.
		/// </summary>
		public IEntity ExpectedEntity
		{
			get;
			set;
		}
	}
}
