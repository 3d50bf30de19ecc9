/*
 * Defines the microflow activity that rolls back changes to one object variable and tells the
 * client whether to refresh afterwards. The variable name and refresh flag are kept in undo-aware
 * holders and read by every other member: the icon, caption, validation, context menu, rename
 * handling and rollback event-handler lookup. Editing goes through RollbackActionForm, which runs
 * inside a transaction, and validation accepts only variables of Object type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using System.Windows.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Rollback
{
	[UINameAttribute("Rollback")]
	[ModelClassAttribute("Microflows", "RollbackAction")]
	public class RollbackAction : MicroflowAction, IContextMenu, IUseVariable
	{
	    /// <summary>
	    /// Both settings sit in UndoAware holders so that changes made through the properties below
	    /// go through that wrapper rather than plain fields; an empty name means no variable has
	    /// been chosen.
	    /// </summary>
	    private readonly UndoAware<string> _rollbackVariable;
        private readonly UndoAware<bool> _refreshInClient;
        
        public RollbackAction(ActionActivity container)
        : base(container)
        {
            _rollbackVariable = new UndoAware<string>(this, "");
            _refreshInClient = new UndoAware<bool>(this, false);
        }

	    [ModelProperty("RefreshInClient", RetentionType.OnDemand)]
        public bool RefreshInClient {
            get { return _refreshInClient.Value; }
            set { _refreshInClient.Value = value; }
        }
        [ModelProperty("RollbackVariableName", RetentionType.OnDemand)]
	    public string RollbackVariableName
	    {
            get { return _rollbackVariable.Value; }
            set { _rollbackVariable.Value = value; }
	    }

        private static readonly Image imgRollBack = Resources.entity_rollback;
        private static readonly Image imgRollBacks = Resources.entities_rollback;
		/// <summary>
		/// Uses the plural icon only when the named variable resolves to a list; an empty name or a
		/// name not found in the microflow falls back to the single-object icon.
		/// </summary>
		public override System.Drawing.Image Image
		{
            get
            {
                if (RollbackVariableName == "")
                {
                    return imgRollBack;
                }

                var var = GetMicroflow().FindVariable(RollbackVariableName);
                if (var == null)
                {
                    return imgRollBack;
                }

                if (var.DataType.IsList)
                {
                    return imgRollBacks;
                }

                return imgRollBack;
            }
		}
	
		/// <summary>
		/// Only a rollback that asks the client to refresh counts as having a client-side effect.
		/// </summary>
		public override bool HasClientSideEffect
		{
			get { return RefreshInClient; }
		}

		public override void Edit()
		{
		    FormSpecUtil.ShowDialogInTransaction(new RollbackActionForm(this), this, "edit rollback action");
		}

	    /// <summary>
	    /// Resolves the variable among the scope variables by exact name; if it is missing or not
	    /// an object or list, the go-to-entity item is built with a null entity.
	    /// </summary>
	    public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor,
	        System.Drawing.Point location)
	    {
	        var items = new List<ToolStripItem>();

	        var variable = ScopeVariables.FirstOrDefault(v => v.Name == RollbackVariableName);
	        IEntity entity = variable != null && variable.DataType.IsObjectOrList ? variable.DataType.Entity : null;
	        items.Add(GetGoToEntityItem(entity));
	        MicroflowActionUtil.AddGoToEventMenu(items, ApplicableEventHandlers);
	        return items;
	    }
		
		/// <summary>
		/// For example, a variable named Order gives the caption "Rollback Order", and an empty
		/// name gives just "Rollback".
		/// </summary>
		public override String GetCaption()
		{
			var str = "Rollback";
			if (RollbackVariableName != "")
			{
				str += " " + RollbackVariableName;
			}

			return str;
		}

		public override string GetHelpPageName()
		{
			return "Rollback+Object";
		}
	
		public override void CollectUsages(Usages usages)
		{
		}
		
        /// <summary>
        /// An empty name is reported as missing; otherwise the variable must be of Object type, so
        /// a list variable produces the type error with its actual type in the message.
        /// </summary>
        public override void Check(Problems problems)
        {
            if (RollbackVariableName == "")
            {
                problems.AddError("No variable specified.").At(this);
            }
            else
            {
                var var = Container.FindScopeVariable(RollbackVariableName);
                if (!var.DataType.IsObject)
                {
                    problems.AddError("Variable '{0}' is of type {1}, but should be of type Object.", RollbackVariableName, var.DataType).At(this);
                }
            }
        }

	    /// <summary>
	    /// Only an exact match on the old name is renamed; any other name is left as it is.
	    /// </summary>
	    public void RenameVariable(string oldName, string newName)
	    {
	        if (RollbackVariableName == oldName)
	        {
	            RollbackVariableName = newName;
	        }
	    }

	    /// <summary>
	    /// Returns an empty list when no variable is set, so callers never see an empty name.
	    /// </summary>
	    public IList<string> GetUsedVariables()
	    {
	        var result = new List<string>();
	        if (RollbackVariableName != "")
	        {
	            result.Add(RollbackVariableName);
	        }

	        return result;
	    }

	    /// <summary>
	    /// Looks up handlers for the rollback event on the entity that the chosen variable's type
	    /// refers to.
	    /// </summary>
	    protected override IEnumerable<EntityEvent> ComputeApplicableEventHandlers()
	    {
	        return MicroflowActionUtil.ComputeApplicableEventHandlers(new[] { EventType.RollBack }, MicroflowActionUtil.FindEntityOfVariableType(this, RollbackVariableName));
	    }

        /// <summary>
        /// The refresh flag and the applicable event handlers decide which extra images are drawn
        /// on the activity.
        /// </summary>
        internal override void Draw(Graphics graphics, Rectangle rect)
        {
            MicroflowActionUtil.DrawImages(graphics, rect, false, false, ApplicableEventHandlers, RefreshInClient);
        }
	}
}
