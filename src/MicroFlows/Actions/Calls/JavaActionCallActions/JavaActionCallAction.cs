/*
 * Represents a microflow action that calls a Java action, holding the action identifier, one
 * argument mapping per parameter and the result variable name in undo-aware storage. Check first
 * requires a selected action, then requires the mapped parameters to match the action's current
 * parameters, and only then lets each mapping check itself. Variable renames, usage collection and
 * used-variable queries all walk the mappings. Editing happens through a form, by dropping a Java
 * action onto the activity, or via a context menu that opens the selected action.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Calls.JavaActionCallActions
{
	[ModelClass("Microflows", "JavaActionCallAction"), UIName("Call Java Action")]
	public class JavaActionCallAction : MicroflowAction, IContextMenu, IVariableSource, IUseVariable
	{
		readonly UndoAware<JavaActionIdentifier> _javaActionId;
		readonly UndoAwareList<JavaActionParameterMapping> parameterMappings;
		readonly UndoAware<string> _variableName;
		
		public JavaActionCallAction(ActionActivity container) : base(container)
		{
			_javaActionId = new UndoAware<JavaActionIdentifier>(this, null);
			parameterMappings = new UndoAwareList<JavaActionParameterMapping>(this);
			_variableName = new UndoAware<string>(this, "");
		}

		[ModelProperty("JavaAction", RetentionType.Document)]
		public JavaActionIdentifier JavaActionId
		{ 
			get
			{
				return _javaActionId.Value;
			}
			set
			{
				_javaActionId.Value = value;
			}
		}

		/// <summary>
		/// Persisted list exposed only to subclasses and storage; other callers read the
		/// ParameterMappings view and change the list through ClearParameterMappings and
		/// AddParameterMapping.
		/// </summary>
		[ModelProperty("ParameterMappings", RetentionType.Document)]
		protected UndoAwareList<JavaActionParameterMapping> DbParameterMappings
		{ 
			get
			{
				return parameterMappings;
			}
		}

		public ReadOnlyList<JavaActionParameterMapping> ParameterMappings
		{
			get { return parameterMappings.ReadOnly(); }
		}
		
		[ModelProperty("ResultVariableName", RetentionType.Document)]
		public string VariableName
		{
			get { return _variableName.Value; }
			set { _variableName.Value = value; }
		}
		
		public DataType VariableDataType
		{
			get 
			{
				// Yields DataType.Unknown when no action is selected or the identifier does not
				// resolve.
				JavaAction action = JavaActionId == null ? null : JavaActionId.Resolve(this);
				if (action != null)
					return action.ReturnType;
					
				return DataType.Unknown;
			}
		}
		
		public override void CollectUsages(Usages usages)
		{
			usages.AddUsage(this, JavaActionId);
			
			foreach (var mapping in parameterMappings)
				mapping.CollectUsages(usages);
		}
		
		public override void Check(Problems problems)
		{
			if (JavaActionId == null)
			{
				problems.AddError("No Java action selected.").At(this);
			}
			else 
			{
				// Per-mapping checks run only once the mappings match the action's parameters, so
				// stale mappings yield one refresh error instead of detailed ones.
				if (!CheckParameters())
				{
					problems.AddError("Parameter mapping needs to be refreshed.").At(this);
				}
				else 
				{
					foreach (var mapping in parameterMappings)
						mapping.Check(problems);
				}
			}
		}
		
		public bool CheckParameters()
		{
			// If the action does not resolve, an empty parameter list is used, so the check passes
			// only when there are no mappings either. The comparison ignores order: parameters a,
			// b against mappings b, a succeeds.
			JavaAction action = JavaActionId.ApplyResolve(this);
			var actionParameterIds = action != null ? action.Parameters.Select(p => p.Identifier) : new List<JavaActionParameterIdentifier>();
			var mappingParameterIds = parameterMappings.Select(pm => pm.ParameterId);
			return actionParameterIds.UnorderedEquals(mappingParameterIds);
		}
		
		public void ClearParameterMappings()
		{
			// Each change is wrapped in UndoManager.Do with a label naming the operation.
			UndoManager.Do(this, "clear parameter mappings", 
				() => parameterMappings.Clear());
		}
		
		public void AddParameterMapping(JavaActionParameterMapping mapping)
		{
			UndoManager.Do(this, "add parameter mapping", 
				() => parameterMappings.Add(mapping));
		}
		
		#region IActions Members

		public override void Edit()
		{
			new JavaActionCallActionForm(this).ShowDialogInTransaction(this, "edit 'call Java' action");
		}

		#endregion

		protected override bool? HasRuntimeSideEffect
		{
			get { return null; }
		}

		/// <summary>
		/// Returns the list with all allowed error handling types
		/// </summary>
		public override List<ErrorHandlingType> GetAllowedErrorHandlingTypes()
		{
			var allowed = new List<ErrorHandlingType>() { ErrorHandlingType.Rollback, ErrorHandlingType.Custom, ErrorHandlingType.CustomWithoutRollBack, ErrorHandlingType.Continue };
			return allowed;
		}

		#region ICaption Members

		public override string GetCaption()
		{
			string caption = "Call Java action";
			if (JavaActionId != null)
				caption = "Call '" + JavaActionId.Name + "'";

			return caption;
		}

		#endregion
		
		#region IUseVariable Members

		public void RenameVariable(string oldName, string newName)
		{
			// Mappings without an argument are skipped; the others get their argument replaced by
			// the renamed copy.
			foreach (var mapping in parameterMappings)
			{
				if (mapping.Argument != null)
					mapping.Argument = mapping.Argument.RenameVariable(oldName, newName);
			}
		}

		public System.Collections.Generic.IList<string> GetUsedVariables()
		{
			// Collects variables from every argument in mapping order without removing duplicates.
			List<string> vars = new List<string>();
			foreach (var mapping in parameterMappings)
			{
				if (mapping.Argument != null)
					vars.AddRange(mapping.Argument.GetReferredVariables());
			}
			return vars;
		}

		#endregion

		#region IHasHelp Members

		public override string GetHelpPageName()
		{
			return "Java+Action+Call";
		}

		#endregion
		
		#region IDropTarget Implementation

		public override Result Accepts(object obj)
		{
			if (!(obj is JavaAction))
				return Result.Failure("Only java actions can be dropped on a java action call activity");
				
			return Result.Success();
		}

		public override void Drop(object obj, Point location) 
		{
			// Assumes Accepts has already confirmed the object is a JavaAction; any other object
			// makes the cast throw.
			JavaActionId = ((JavaAction) obj).Identifier;
		}
		
		#endregion
		
		public override List<Node> GetConnectorNodes()
		{
			return Trees.GetDocumentNodes<JavaAction>(this, true, ModuleCategory.SystemAndUser);
		}
		
		#region IContextMenu Members

		public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
		{
			List<ToolStripItem> result = new List<ToolStripItem>();
			
			var menuItem = new ToolStripMenuItem("Go to Java action", ImageRegistry.Get(this));
			menuItem.Click += (param0, param1) => {
				// Resolved at click time, so if the action no longer resolves the click does
				// nothing.
				var jaa = JavaActionId.Resolve(this);
				if (jaa != null)
					jaa.Edit(null, false);
			};
			
			// Disabled when no action is selected.
			menuItem.Enabled = JavaActionId != null;
			
			result.Add(menuItem);
			
			return result;
		}

		#endregion
	}
}
