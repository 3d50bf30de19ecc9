/*
 * Commit choices for a change action: Yes, No, or YesWithoutEvents, which displays as "Yes without
 * events".
 */
using System;
using System.ComponentModel;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility.Gui.Forms;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility.Gui.Forms.Checking;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Change
{
	public enum CommitEnum
	{
		Yes,
		[Description("Yes without events")]
		YesWithoutEvents,
		No
	}
}
