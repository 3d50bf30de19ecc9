/*
 * Core microflow contracts. IMicroflowBase covers anything with parameters, input variables,
 * entity-access application and typed lookup of contained objects. IMicroflow adds module-role
 * selection and security, and redeclares Identifier and ReturnType with new. IMicroflowOrLoop and
 * IVisibleObject describe objects that occupy a rectangle, and IMicroflowParameter is a typed,
 * documented, identifiable microflow object.
 */
using System.Drawing;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.MicroFlows.Actions.Object.Change;
using Zenranix.Modeler.MicroFlows.Actions.Object.Commit;
using Zenranix.Modeler.MicroFlows.Actions.Object.Create;
using Zenranix.Modeler.MicroFlows.Flows.Splits;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Gui.Forms.Checking;
using Zenranix.Modeler.Storage;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.MicroFlows.Actions.List;
using Zenranix.Modeler.MicroFlows.Actions.Logging;
using Zenranix.Modeler.MicroFlows.Actions.Object.Delete;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.MicroFlows.Actions.Object.Rollback;
using Zenranix.Modeler.MicroFlows.Flows;
using Zenranix.Modeler.Utility.Gui.Forms;
using Zenranix.Modeler.Utility.Images;
using Zenranix.Modeler.Oql;

namespace Zenranix.Modeler.MicroFlows
{
	/// <summary>
	/// Because Identifier and ReturnType use new, a reference typed as a base interface reaches the
	/// inherited members, not these redeclared ones.
	/// </summary>
	public interface IMicroflow : IMicroflowBase, IModuleRoleSelectorDocument, ISecuredDocument
	{
		new MicroflowIdentifier Identifier { get; }
		new DataType ReturnType { get; }
	}

	public interface IMicroflowBase : INamedDocument, IHasUsages
	{
		bool ApplyEntityAccess { get; set; }

		IEnumerable<Variable> GetInputVariables();
		IList<IMicroflowParameter> GetParameters();
		/// <summary>
		/// T is constrained to IMicroflowObject, so the type argument chooses which kind of
		/// contained object is returned.
		/// </summary>
		List<T> GetAll<T>() where T : IMicroflowObject;
	}

	/// <summary>
	/// GetMicroflow returns the owning MicroflowBase, while Location and GetRectangle give the
	/// object's position and bounds.
	/// </summary>
	public interface IMicroflowOrLoop : IDocumentObject
	{
		MicroflowBase GetMicroflow();
		Point Location { get; }
		Rectangle GetRectangle();
	}

	public interface IVisibleObject : IDocumentObject
	{
		Rectangle GetRectangle();
	}

	/// <summary>
	/// UIName supplies "Parameter" as the display name of this interface.
	/// </summary>
	[UIName("Parameter")]
	public interface IMicroflowParameter : IMicroflowObject, IIdentifiable, IDocumentedObject
	{
		DataType Type { get; }
	}
}
