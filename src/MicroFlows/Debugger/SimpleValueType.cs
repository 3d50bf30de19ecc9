/*
 * Kinds of simple value the debugger distinguishes: a variable, an attribute, a reference, a
 * reference set or a placeholder. Reference and ReferenceSet are separate members, so code that
 * handles associations must cover both cases.
 */
using System;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui.Forms;
using Zenranix.Modeler.Utility.Gui.Forms.Checking;
using Zenranix.Modeler.Storage;
using System.IO.Pipes;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Gui;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
	public enum SimpleValueType
	{
		Variable,
		Attribute,
		Reference,
		ReferenceSet,
		Placeholder
	}
}
