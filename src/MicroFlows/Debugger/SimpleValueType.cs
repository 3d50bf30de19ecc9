using System;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.MxDataTypes;
using Zenranix.Modeler.Core.Json;
using Zenranix.Modeler.Core.Json.ObjectContainers;
using Zenranix.Modeler.Core.Login;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Transactions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui.Forms;
using Zenranix.Modeler.Utility.Gui.Forms.Checking;
using Zenranix.Modeler.Utility.Gui.Toolbars;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility.HandyForms;
using Zenranix.Modeler.Visitors;
using Zenranix.Modeler.Common.Undo;
using Zenranix.Modeler.Main.Commands;
using System.IO.Pipes;
using Zenranix.Modeler.Utility.Conversion;
using Zenranix.Modeler.Client;
using Zenranix.Modeler.JavaActions.Types;
using Zenranix.Modeler.Main.ProductUpdating;
using Zenranix.Modeler.Mdsl;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Gui;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
	/// <summary>
	/// Placeholder stands for a position that holds no real value.
	/// </summary>
	public enum SimpleValueType
	{
		Variable,
		Attribute,
		Reference,
		ReferenceSet,
		Placeholder
	}
}
