/*
 * Holds legacy attribute-path settings as plain settable properties. AttributePathConfigFromLegacy
 * copies the step flags and PathType from it and derives the association direction from PathType,
 * since no direction is stored here.
 */
using System.Collections.Generic;
using Zenranix.Modeler.DomainModels.Paths.EntityPathConfig;
using Zenranix.Modeler.Utility;


namespace Zenranix.Modeler.DomainModels.Paths.AttributePathConfig
{


	/// <summary>
	/// Dit is de voormalige, concrete versie van <see cref="AttributePathConfigFromLegacy"/>.
	/// </summary>
	[OldStyle("")]
	public class LegacyAttributePathConfig
	{
		public PathAssociationType PathType
		{
			get;
			set;
		}

		public bool ForbidSteps
		{
			get;
			set;
		}

		public bool RequireSteps
		{
			get;
			set;
		}

		public bool AllowAtMostOneStep
		{
			get;
			set;
		}

		public IEnumerable<AttributeType> AllowedTypes
		{
			get;
			set;
		}

	}
}
