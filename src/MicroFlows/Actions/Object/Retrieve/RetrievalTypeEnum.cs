/*
 * How a retrieve action obtains objects: by following an association or from the database, with
 * the display texts taken from Description.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility.Gui.Forms;
using Zenranix.Modeler.Utility.Images;
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.Utility.Gui.Forms.Checking;
using System.ComponentModel;
using Zenranix.Modeler.MicroFlows.Actions.List.AggregateActions;
using Zenranix.Modeler.MicroFlows.Actions.List;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve.Limits;
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve
{
	public enum RetrievalTypeEnum
	{
		[Description("By association")]
		Association,
		/// <summary>
		/// Only FromDatabase carries UsedImplicitly, so code analysis will not report it as unused
		/// even where no code names it directly.
		/// </summary>
		[UsedImplicitly]
		[Description("From database")]
		FromDatabase
	}
}
