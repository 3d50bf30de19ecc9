/*
 * Error handling choices for microflow activities. Each member has a Description text, and the
 * enum is converted through MxEnumConverter.
 */
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.MicroFlows.Actions.List;
using Zenranix.Modeler.MicroFlows.Actions.Logging;
using Zenranix.Modeler.MicroFlows.Actions.Object.Change;
using Zenranix.Modeler.MicroFlows.Actions.Object.Commit;
using Zenranix.Modeler.MicroFlows.Actions.Object.Create;
using Zenranix.Modeler.MicroFlows.Actions.Object.Delete;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.MicroFlows.Actions.Object.Rollback;
using Zenranix.Modeler.MicroFlows.Flows;
using Zenranix.Modeler.MicroFlows.Flows.Splits;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Gui.Forms;
using Zenranix.Modeler.Utility.Gui.Forms.Checking;
using Zenranix.Modeler.Utility.Images;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Oql.Ast;
using MicroflowAction = Zenranix.Modeler.MicroFlows.Actions.MicroflowAction;
using System.Drawing.Drawing2D;

namespace Zenranix.Modeler.MicroFlows
{
	/// <summary>
	/// The TypeConverter attribute makes component-model consumers such as property grids convert
	/// values through MxEnumConverter instead of the default enum converter.
	/// </summary>
	[TypeConverter(typeof(Common.MxEnumConverter))]
	public enum ErrorHandlingType
	{
		[Description("Rollback")]
		Rollback,
		/// <summary>
		/// The member name Custom says nothing about rollback; only its text "Custom with rollback"
		/// does, and CustomWithoutRollBack is its counterpart. Renaming the Description strings
		/// changes what users see, while renaming members changes the names that code and
		/// name-based conversions rely on.
		/// </summary>
		[Description("Custom with rollback")]
		Custom,
		[Description("Custom without rollback")]
		CustomWithoutRollBack,
		[Description("Continue")]
		Continue
	}
}
