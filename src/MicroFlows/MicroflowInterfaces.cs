/*
 * Declares variable-use contracts, the scope of a template, canvas editing states and an optional
 * variable source. There are two styles of variable use: IUseVariable, marked OldStyle, renames by
 * old and new name and lists the names it uses, while IUseVariables exposes each use as a
 * Pointer<string>.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Oql.Ast;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility.Gui.Forms.Checking;
using Zenranix.Modeler.Utility.Images;
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.MicroFlows.Actions.Logging;
using Zenranix.Modeler.MicroFlows.Actions.Object.Change;
using Zenranix.Modeler.MicroFlows.Actions.Object.Commit;
using Zenranix.Modeler.MicroFlows.Actions.Object.Create;
using Zenranix.Modeler.MicroFlows.Actions.Object.Delete;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.MicroFlows.Actions.Object.Rollback;
using Zenranix.Modeler.MicroFlows.Flows;
using Zenranix.Modeler.Oql;
using Image = System.Drawing.Image;

namespace Zenranix.Modeler.MicroFlows
{
	[Utility.OldStyle("Use IUseVariables")]
	public interface IUseVariable : IUseVariableBase
	{
		void RenameVariable(string oldName, string newName);

		IList<string> GetUsedVariables();
	}

	public interface IUseVariables : IUseVariableBase
	{
		IEnumerable<Utility.Pointer<string>> Variables { get; }
	}

	public interface ITemplateContainer : IDocumentObject
	{
		IList<Variable> ScopeVariables { get; }
	}

	/// <summary>
	/// None means that no handle is grabbed; the other four name the corners of a rectangle.
	/// </summary>
	public enum DragHandle
	{
		None,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}

	/// <summary>
	/// Mouse interaction states on the canvas, with None as the resting state. The enum has no
	/// access modifier and is therefore internal to its assembly.
	/// </summary>
	internal enum EditStateEnum
	{
		None,
		LeftMouseDown,
		DragSelectionRectangle,
		DrawMicroFlowObject,
		DragLine,
		DragMicroFlowObject,
		DragOriginConnection,
		DragDestinationConnection,
		DragHandle,
		DragBezierPoint
	}

	/// <summary>
	/// Variable is marked CanBeNull, so callers must check for null before using it.
	/// </summary>
	public interface IMaybeVariableSource
	{
		[CanBeNull]
		VariableDefinition Variable { get; }
	}
}
