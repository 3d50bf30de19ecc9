/*
 * Defines the microflow action that deletes the object or list held in a named variable,
 * optionally refreshing the client. The action stores only the variable name and looks it up in
 * the microflow when it needs the icon, the context-menu entity, the applicable delete handlers or
 * the type check. It reports its variable through GetUsedVariables and updates it in
 * RenameVariable, so renames in the microflow reach it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Delete
{
	[UINameAttribute("Delete Object(s)")]
	[ModelClass("Microflows", "DeleteAction")]
	public class DeleteAction : MicroflowAction, IContextMenu, IUseVariable
	{

		#region Images
		/// <summary>
		/// Single-object and list icons; Image chooses between them based on the variable's type.
		/// </summary>
		private static readonly Image imgMetaObjDelete = Resources.entity_delete;
		private static readonly Image imgMetaObjsDelete = Resources.entities_delete;
		#endregion

		private readonly UndoAware<string> _deleteVariable;
		private readonly UndoAware<bool> _refreshInClient;

		public DeleteAction(ActionActivity container) :
			base(container)
		{
			_deleteVariable = new UndoAware<string>(this, "");
			_refreshInClient = new UndoAware<bool>(this, false);
		}

		[ModelProperty("RefreshInClient", RetentionType.Default)]
		public bool RefreshInClient
		{
			get
			{
				return _refreshInClient.Value;
			}
			set
			{
				UndoManager.PropDo(this, "refresh in client", () => { _refreshInClient.Value = value; });
			}
		}

		[ModelProperty("DeleteVariableName", RetentionType.Default)]
		public string DeleteVariableName
		{
			get
			{
				return _deleteVariable.Value;
			}
			set
			{
				// Unlike RefreshInClient, this setter records its change with UndoManager.Do, not
				// PropDo.
				UndoManager.Do(this, "change delete variable", () => { _deleteVariable.Value = value; });
			}
		}

		public override bool HasClientSideEffect
		{
			get
			{
				return RefreshInClient;	
			}
		}

		public override Image Image
		{
			get
			{
				// An empty name or a variable not found falls back to the single-object icon; only
				// a found list variable gives the list icon.
				if (DeleteVariableName == "")
				{
					return imgMetaObjDelete;
				}

				var action = GetMicroflow().FindVariable(DeleteVariableName);
				if (action == null)
				{
					return imgMetaObjDelete;
				}

				if (action.DataType.IsList)
				{
					return imgMetaObjsDelete;
				}

				return imgMetaObjDelete;

			}
		}

		public override void Edit()
		{
			new DeleteActionForm(this).ShowDialog();
		}

		public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
		{
			List<ToolStripItem> result = new List<ToolStripItem>();
			var variable = GetMicroflow().FindVariable(DeleteVariableName);
			// Entity stays null when the variable is missing or is neither object nor list, and
			// null is passed on to the go-to-entity item.
			var entity = variable == null ? null : variable.DataType.IsObjectOrList ? variable.DataType.Entity : null;
			
			result.Add(GetGoToEntityItem(entity));
			MicroflowActionUtil.AddGoToEventMenu(result, ApplicableEventHandlers);
			
			return result;
		}

		public static bool IsDataTypeValid(DataType dataType)
		{
			return dataType.IsObject || dataType.IsList;
		}

		/// <summary>
		/// Only a variable name is stored, with no entity identifier, so no usage is recorded.
		/// </summary>
		public override void CollectUsages(Usages usages)
		{
			//None to track
		}

		/// <summary>
		/// Checks run in order and the first two stop early: a missing name, then a reserved
		/// predefined variable, then the type, which must be Object or List.
		/// </summary>
		public override void Check(Problems problems)
		{
			if (DeleteVariableName == "")
			{
				problems.AddError("No variable specified.").At(this);
				return;
			}

			if (GetMicroflow().PredefinedVariables.Any(v => v.Name == DeleteVariableName))
			{
				problems.AddError("Cannot delete reserved variable '{0}'.", DeleteVariableName).At(this);
				return;
			}

			var variable = Container.FindScopeVariable(DeleteVariableName);
			if (!IsDataTypeValid(variable.DataType))
			{
				problems.AddError("Variable '{0}' is of type {1}, but should be of type Object or List.", DeleteVariableName, variable.DataType).At(this);
			}
		}

		public void RenameVariable(string oldName, string newName)
		{
			// Only a matching name is updated; other renames leave the action unchanged.
			if (DeleteVariableName == oldName)
				DeleteVariableName = newName;
		}

		/// <summary>
		/// An unset name yields an empty list, so the empty string is never reported as a used
		/// variable.
		/// </summary>
		public IList<string> GetUsedVariables()
		{
			var result = new List<string>();
			if (DeleteVariableName != "")
				result.Add(DeleteVariableName);
			return result;
		}

		public override string GetCaption()
		{
			var result = "Delete";
			if (DeleteVariableName != "")
				result += " " + DeleteVariableName;
			return result;
		}

		public override string GetHelpPageName()
		{
			return "Delete+Object(s)";
		}

		/// <summary>
		/// Only Delete handlers apply, for the entity found from the type of the deleted variable.
		/// </summary>
		protected override IEnumerable<EntityEvent> ComputeApplicableEventHandlers()
		{
			return MicroflowActionUtil.ComputeApplicableEventHandlers(new[] { EventType.Delete }, MicroflowActionUtil.FindEntityOfVariableType(this, DeleteVariableName));
		}

		internal override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect)
		{
			MicroflowActionUtil.DrawImages(graphics, rect, false, false, ApplicableEventHandlers, RefreshInClient);
		}

	}
}
