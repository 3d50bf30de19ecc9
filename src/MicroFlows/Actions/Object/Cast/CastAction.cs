/*
 * Models the cast activity in a microflow, which exposes the object from an inheritance split
 * under a new variable typed as the specialization chosen on the incoming flow. The output type
 * comes from the InheritanceCase values on the incoming sequence flows. The variable read is the
 * split variable of the first incoming flow's origin. Check reports an error when no output name
 * is set or when the activity does not directly follow an inheritance split. CastActionForm edits
 * only the output variable name, through OutputVariableFormPart.
 */
namespace Zenranix.Modeler.MicroFlows.Actions.Object.Cast
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.MicroFlows.Flows.Splits;
    using Zenranix.Modeler.Storage;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.Forms;

    [UINameAttribute("Cast")]
    [ModelClass("Microflows", "CastAction")]
    public class CastAction : MicroflowAction, IContextMenu, IVariableSource, IUseVariable
    {
        /// <summary>
        /// Holds the undo-aware output variable name, which starts empty; Check reports an empty
        /// name as an error.
        /// </summary>
        private readonly UndoAware<string> _variableName;

        public CastAction(ActionActivity container) : base(container)
        {
            _variableName = new UndoAware<string>(this, "");
        }

        public override void Edit()
        {
            FormSpecUtil.ShowDialogInTransaction(new CastActionForm(this), this, "edit cast action");
        }

        public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, System.Drawing.Point location)
        {
            // No extra context menu entries are offered; the list is returned empty.
            var items = new List<ToolStripItem>();
            return items;
        }

        protected override bool? HasRuntimeSideEffect
        {
            get
            {
                return false;
            }
        }

        public override string GetCaption()
        {
            return "Cast";
        }

        [ModelProperty(Name = "VariableName", RetentionType = RetentionType.Code)]
        public string VariableName
        {
            get { return this._variableName.Value; }
            set
            {
                this.PropDo("variable name", 
                    delegate
                        {
                            this._variableName.Value = value;
                        });
            }
        }

        public DataType VariableDataType
        {
            get
            {

                DataType dataType = DataType.Unknown;
                if (this.Container != null)
                {
                    // Only incoming flows whose case is an InheritanceCase count. The type is
                    // known only when there is exactly one such case and it holds a value. For
                    // example, two incoming flows with cases for different specializations give
                    // Unknown.
                    List<InheritanceCase> cases =
                        this.Container.GetIncomingSequenceFlows().Select(f => f.CaseValue).OfType<InheritanceCase>().ToList();
                    if (cases.Count == 1 && cases[0].Value != null)
                    {
                        dataType = DataType.Object(cases[0].Value, this);
                    }
                }

                return dataType;
            }
        }

        public void RenameVariable(string oldName, string newName)
        {
        }

        public IList<string> GetUsedVariables()
        {
            var result = new List<string>();

            var flows = this.Container.GetIncomingSequenceFlows();
            if (flows.Count > 0)
            {
                // Only the first incoming flow is inspected, and its origin must be an inheritance
                // split for a variable to be reported.
                var inheritanceSplit = flows[0].Origin as InheritanceSplit;
                if (inheritanceSplit != null)
                {
                    // An empty split variable name is not reported as used.
                    if (inheritanceSplit.SplitVariableName != "")
                    {
                        result.Add(inheritanceSplit.SplitVariableName);
                    }
                }
            }

            return result;
        }

        public override void CollectUsages(Usages usages)
        {

        }

        public override void Check(Problems problems)
        {
            if (VariableName == "")
            {
                problems.AddError("No variable specified.").At(this);
            }

            var flows = Container.GetIncomingSequenceFlows();
            // This catches both an activity with no incoming flow and one whose first incoming
            // flow starts elsewhere. It runs after the name check, so one action can report two
            // errors.
            if (!flows.Any() || !(flows[0].Origin is InheritanceSplit))
            {
                problems.AddError("A cast action must directly follow an inheritance split.").At(this);
            }
        }

        public override string GetHelpPageName()
        {
            return "Cast+Object";
        }
    }

    public class CastActionForm : MicroflowActionForm<CastAction>
    {
        readonly OutputVariableFormPart outputVariableFormPart;

        public CastActionForm(CastAction action) : base(action)
        {
            MicroflowBase mf = action.GetMicroflow();
            this.outputVariableFormPart = new OutputVariableFormPart(
                mf, PointerUtil.New(() => action.VariableName, v => action.VariableName = v));
        }

        protected override void CollectActionControls(IGroup form)
        {
        }

        protected override void CollectOutputControls(IGroup outputGroup)
        {
            this.outputVariableFormPart.CollectControls(outputGroup);
        }

        public override bool OnOKPressed()
        {
            // A true result from ShowErrorDialog keeps the dialog open by returning false;
            // otherwise the base handler decides.
            if (ResultUtil.ShowErrorDialog(this.outputVariableFormPart.OnOKPressed()))
            {
                return false;
            }

            return base.OnOKPressed();
        }
    }
}
