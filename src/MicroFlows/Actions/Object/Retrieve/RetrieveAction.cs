/*
 * Microflow action that retrieves one object or a list. Nearly all of its behaviour goes through
 * one swappable RetrieveSource: result type, icon, caption, validation, usages, used variables and
 * variable renaming all read it. A new action starts with an association-based source. The source
 * and the result variable name live in UndoAware wrappers owned by this action. The Old*
 * properties are mapped to model names without a retention argument, and no logic in this class
 * reads them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.XPathConstraints;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve
{
    [ModelClass("Microflows", "RetrieveAction")]
    [UINameAttribute("Retrieve Objects")]
    public class RetrieveAction : MicroflowAction, IContextMenu, IVariableSource, IUseVariable
    {
        private readonly UndoAware<RetrieveSource> _retrieveSource;
        private readonly UndoAware<string> _resultVariableName;
    	/// <summary>
    	/// Returns false, so this action is declared to have no runtime side effect.
    	/// </summary>
    	protected override bool? HasRuntimeSideEffect
    	{
    		get { return false; }
    	}

    	/// <summary>
    	/// The setter writes the UndoAware value directly, whereas VariableName wraps its change in
    	/// UndoManager.PropDo with a label.
    	/// </summary>
    	[ModelProperty("RetrieveSource", RetentionType.Serialize)]
        public RetrieveSource RetrieveSource
        {
			get { return _retrieveSource.Value; }
			set { _retrieveSource.Value = value; }
        }

        [ModelProperty("XpathConstraint")]
        public XPathConstraint OldXPathConstraint { get; set; }

        [ModelProperty("AssociationId")]
        public AssociationIdentifier OldAssociationId { get; set; }

        [ModelProperty("RetrievalType")]
        public RetrievalTypeEnum OldRetrievalType { get; set; }

        [ModelProperty("StartVariableName")]
        public string OldStartVariableName { get; set; }

        [ModelProperty("Sortings")]
        public IList<RetrieveSorting> OldSortings
        {
            get { return oldSortings; }
        }

        [ModelProperty("SingleObject")]
        public bool OldSingleObject { get; set; }

        public RetrieveAction(ActionActivity container)
            : base(container)
        {
            // A fresh action gets an AssociationRetrieveSource, so RetrieveSource is set from the
            // start. The result variable name starts as an empty string.
            _retrieveSource = new UndoAware<RetrieveSource>(this, new AssociationRetrieveSource(this));
            _resultVariableName = new UndoAware<string>(this, "");
        }

        [ModelProperty("ResultVariableName", RetentionType.Serialize)]
        public string VariableName
        {
			get { return _resultVariableName.Value; }
			set
			{
				// The assignment runs inside UndoManager.PropDo under the label "variable name"
				// instead of writing the wrapper directly.
				UndoManager.PropDo(this, "variable name", () => _resultVariableName.Value = value);
			}
        }

        public DataType VariableDataType
        {
            get
            {
                // The variable's type comes straight from the source, so replacing the source
                // changes the result variable's type.
                return RetrieveSource.VariableDataType;
            }
        }

        [ModelProperty("Entity")]
        public EntityIdentifier OldDatabaseSourceEntityId { get; set; }

        private IEntity Entity
        {
            // Used only to build the "go to entity" context menu item below.
            get { return RetrieveSource.VariableDataType.Entity; }
        }

        private static readonly Image retrieveListIcon = Resources.retrieve_list;
        private static readonly Image retrieveObjectIcon = Resources.retrieve_object;

        public override Image Image
        {
            get
            {
				// A list result shows the list icon; a single object or an unknown type shows the
				// object icon.
				return RetrieveSource.VariableDataType.IsList ? retrieveListIcon : retrieveObjectIcon;
            }
        }

        public override void Edit()
        {
            // The edit form runs inside a transaction labelled "edit retrieve action".
            FormSpecUtil.ShowDialogInTransaction(new RetrieveActionForm(this), this, "edit retrieve action");
        }

        public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
        {
            // The context menu gains exactly one extra item, pointing at the entity of the result
            // type.
            return new List<ToolStripItem> { GetGoToEntityItem(Entity) };
        }

        /// <summary>
        /// A single shared object instance exposed read-only through ObjectForVariablesNode; it
        /// carries no data.
        /// </summary>
        private static readonly object objectForVariablesNode = new object();
        public static object ObjectForVariablesNode
        {
	        get { return objectForVariablesNode; }
        }

        private readonly IList<RetrieveSorting> oldSortings = new List<RetrieveSorting>();

        /// <summary>
        /// Example: a list of entity Customer fetched by association gives "Retrieve list of
        /// Customer by " plus the VariableAndAssociation text. A single Customer from a
        /// non-association source gives "Retrieve Customer from database". An unknown type leaves
        /// just "Retrieve".
        /// </summary>
        public override string GetCaption()
        {
            string description = "Retrieve";
            DataType returnType = RetrieveSource.VariableDataType;
            if (returnType.IsKnown)
            {
                if (returnType.IsList) description += " list of";
                description += " " + returnType.EntityId.Name;
                // Any source other than an association source is described as "from database".
                AssociationRetrieveSource retrieveByAssociation = RetrieveSource as AssociationRetrieveSource;
                if (retrieveByAssociation != null)
                {
					description += " by " + new VariableAndAssociation(this, retrieveByAssociation.StartVariableName,retrieveByAssociation.AssociationId);
                }
                else
                {
                    description += " from database";
                }

            }
            return description;
        }

        public override void CollectUsages(Usages usages)
        {
            RetrieveSource.CollectUsages(usages);
        }

        public override void Check(Problems problems)
        {
            // The source's own check still runs after this error, so both kinds of problem are
            // reported together.
            if (RetrieveSource.VariableDataType.IsUnknown)
            {
                problems.AddError("Retrieve object action must define a return type.").At(this);
            }
            RetrieveSource.Check(problems);
        }


        /// <summary>
        /// Renaming is delegated entirely to the source, which holds the start variable name if it
        /// has one.
        /// </summary>
        public void RenameVariable(string oldName, string newName)
        {
            RetrieveSource.RenameVariable(oldName, newName);
        }

        public IList<string> GetUsedVariables()
        {
            return RetrieveSource.GetUsedVariables();
        }

        public override string GetHelpPageName()
        {
            return "Retrieve";
        }
    }
}
