/*
 * Declares three small domain-model enumerations: access levels for an entity member, association
 * multiplicities, and kinds of range bound. The access levels carry Description attributes that
 * hold the texts "-", "Read" and "Read, Write".
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Images;
using Zenranix.Modeler.Utility.Trees;
using SmartFormat;
using Zenranix.Modeler.Utility.Gui.Forms;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Operations;


using Ionic.Zip;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.VersionControl;
using Newtonsoft.Json;
using Zenranix.Modeler.Dependencies;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions;
using ErrorHandlingType = Zenranix.Modeler.MicroFlows.ErrorHandlingType;
// ReSharper disable PossibleNullReferenceException

#pragma warning disable 108
#pragma warning disable 114


namespace Zenranix.Modeler.DomainModels
{
	/// <summary>
	/// The members run from no access to full access. The Description strings are the texts for
	/// each level, so a display can differ from the member name.
	/// </summary>
	public enum MemberAccessRights
	{
		[Description("-")]
		None,
		[Description("Read")]
		ReadOnly,
		[Description("Read, Write")]
		ReadWrite,
	}

	public enum MultiplicityType
	{
		OneToOne,
		OneToMany,
		ManyToMany
	}

	/// <summary>
	/// Between is the only member that names two bounds. Going by their names, the other two each
	/// name a single inclusive bound.
	/// </summary>
	public enum RangeType
	{
		GreaterThanOrEqualTo,
		SmallerThanOrEqualTo,
		Between
	}
}
