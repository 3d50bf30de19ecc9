/*
 * An object that defines a variable. Its name can be read and set, while its data type can only be
 * read.
 */
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui.Forms;
using Zenranix.Modeler.Utility.Gui.Forms.Checking;
using Zenranix.Modeler.Utility.Images;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Main;


namespace Zenranix.Modeler.MicroFlows
{
	public interface IVariableSource
	{
		string VariableName { get; set; }
		DataType VariableDataType { get; }
	}
}
