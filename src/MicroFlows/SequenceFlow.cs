/*
 * Models a directed, curved connector between two microflow objects, with an undoable case value
 * and error-handler flag. When the origin is a split, the case value labels which branch the flow
 * takes; setting it can also fill an empty end-event return value, and `FixCaseValues` assigns a
 * split's last unused value automatically. Validation is divided into errors (`IsValid`) and
 * warnings (`HasNoWarnings`), and `Check` reports both. Drawing adds case labels and
 * error-handling badges. The context menu offers case selection, error-handler marking, and
 * insertion of new objects, which splits this flow in two.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.MicroFlows.Flows.Splits;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.MicroFlows.Flows;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows {
	[ModelClass("Microflows", "SequenceFlow")]
	public class SequenceFlow: Flow {
        /// <summary>
        /// Starts as `NoCase`; wrapped in `UndoAware` so that assignments inside undo actions can
        /// be reverted.
        /// </summary>
        private readonly UndoAware<CaseValue> _caseValue;
        /// <summary>
        /// The raw stored flag; callers should use `IsErrorHandler`, which also requires the origin
        /// to throw a custom error.
        /// </summary>
        private readonly UndoAware<bool> _isErrorHandler;

		private static readonly Pen linePen = new Pen(Brushes.Black);
		private static readonly Pen selectedLinePen = new Pen(Brushes.Black, 2);
		/// <summary>
		/// `errorImg` and `imgError` load the same resource; the first is used for drawing and the
		/// second for the menu icon.
		/// </summary>
		private static readonly Image errorImg = Resources.error;
		private static readonly Image continueImg = Resources.error_continue;
		private static readonly Image imgError = Resources.error;
		private static readonly Image imgActivity = Zenranix.Modeler.Properties.Resources.Activity;
		private static readonly Image imgLoop = Zenranix.Modeler.Properties.Resources.looped_activity;
		private static readonly Image imgSplit = Zenranix.Modeler.Properties.Resources.gateway_split;
		private static readonly Image imgMerge = Zenranix.Modeler.Properties.Resources.gateway_merge;
		private static readonly Image imgInheritence = Zenranix.Modeler.Properties.Resources.gateway_inheritance;

		/// <summary>
		/// Assigned from outside this class; read by `IsValid` and `HasNoWarnings` to report
		/// conflicts between normal and error flows.
		/// </summary>
		private FlowConflict _flowConflict;
        /// <summary>
        /// Persisted as a plain string under "CaseValue", kept apart from the element-typed case
        /// value stored under "NewCaseValue".
        /// </summary>
        private string oldCaseValue;

		public SequenceFlow(MicroflowBase container, MicroFlowObject origin, int originConnectionIndex, MicroFlowObject destination, int destinationConnectionIndex) : base(container, origin, originConnectionIndex, destination, destinationConnectionIndex) {
            this._caseValue = new UndoAware<CaseValue>(this, new NoCase());
            this._isErrorHandler = new UndoAware<bool>(this, false);
		}

        /// <summary>
        /// Creates a flow with null origin and destination and connection indices of 0.
        /// </summary>
        public SequenceFlow(MicroflowBase container)
            : this(container, null, 0, null, 0)
        {
        }

        [ModelProperty("CaseValue", RetentionType.String)]
        internal string OldCaseValue
        {
            get { return oldCaseValue; }
            set { oldCaseValue = value; }
        }

        /// <summary>
        /// Writes the case value directly, skipping the end-event update and `FixCaseValues` that
        /// the public `CaseValue` setter performs.
        /// </summary>
        [ModelProperty("NewCaseValue", RetentionType.Element)]
        internal CaseValue DbCaseValue
        {
            get { return this._caseValue.Value; }
            set { this._caseValue.Value = value; }
        }

        [ReadOnly(true), DisplayName("Condition value")]
        public CaseValue CaseValue
        {
            get { return this._caseValue.Value; }
            set { SetCaseValue(value); }
        }

        [Browsable(false), ModelProperty("IsErrorHandler", RetentionType.Element)]
        internal bool DbIsErrorHandler {
            get { return this._isErrorHandler.Value; }
            set { this._isErrorHandler.Value = value; }
        }

        /// <summary>
        /// A single undo step: it clears the case value, flags this flow, and unflags every other
        /// outgoing sequence flow of the origin, so at most one of them stays flagged.
        /// </summary>
        private void SetAsErrorHandler() {
            UndoManager.Do(this, "Set flow as error handler", () => {
                this._caseValue.Value = new NoCase();
                this._isErrorHandler.Value = true;
                foreach (SequenceFlow sf in Origin.GetOutgoingSequenceFlows())
                {
                    if (sf != this)
                        sf._isErrorHandler.Value = false;
                }
            });
        }

        /// <summary>
        /// The flag alone is not enough. For example, a flagged flow whose origin has
        /// `ThrowsCustomError` false returns false, and so it is treated as a normal flow.
        /// </summary>
        public bool IsErrorHandler() {
            return this._isErrorHandler.Value && Origin is ICanThrowError && ((ICanThrowError)Origin).ThrowsCustomError;
        }

        [Browsable(false)]
        public FlowConflict FlowConflict {
			get { return this._flowConflict; }
			set { this._flowConflict = value; }
		}

		protected override Pen NormalPen {
			get { return linePen; }
		}

		protected override Pen SelectedPen {
			get { return selectedLinePen; }
		}

		internal override Brush ArrowHeadBrush {
			get { return Brushes.Black; }
		}

		internal override bool ClosedArrowHead {
			get { return true; }
		}

		internal override bool IsCurved {
			get { return true; }
		}

		protected override bool IsDirectional {
			get { return true; }
		}

		public override void SetOrigin(MicroFlowObject newOrigin, int connectionIndex) {
			UndoManager.Do(Container, "change origin of flow", () => SetOriginHelper(newOrigin, connectionIndex));
		}

		/// <summary>
		/// The flag is cleared before re-linking because it was chosen among the old origin's
		/// flows. `FixCaseValues` runs after `base.SetOrigin` so that it sees the new origin's
		/// split values.
		/// </summary>
		private void SetOriginHelper(MicroFlowObject newOrigin, int connectionIndex) {
		    if (newOrigin != Origin)
                this._isErrorHandler.Value = false;

		    base.SetOrigin(newOrigin, connectionIndex);

		    FixCaseValues();
		}

        /// <summary>
        /// If an exclusive split leads to an end event with no return value and the new case is an
        /// enumeration case: a Boolean return type takes the case text as the expression; an
        /// enumeration return type resolves the enumeration and uses the matching value's
        /// expression string. Otherwise the end event is left as it is.
        /// </summary>
        private void SetCaseValue(CaseValue newCaseValue)
        {
            UndoManager.PropDo(this, "case value", () =>
            {
                this._caseValue.Value = newCaseValue;
                var exSplit = Origin as ExclusiveSplit;
                if (exSplit != null && Destination is EndEvent)
                {
                    var endEvent = ((EndEvent)Destination);
                    var t = Container.ReturnType;
                    var enumCase = newCaseValue as EnumerationCase;
                    if (enumCase != null && endEvent.ReturnValue == null)
                    {
                        if (t.Kind == DataTypeKind.Boolean)
                        {
                            endEvent.ReturnValue = MicroFlowExpression.FromString(enumCase.Value);
                        }
                        else if (t.Kind == DataTypeKind.Enumeration && t.EnumerationId != null)
                        {
                            var e = t.EnumerationId.Resolve<Enumeration>(this);
                            if (e != null)
                            {
                                var ev = e.FindValue(enumCase.Value);
                                if (ev != null)
                                {
                                    endEvent.ReturnValue = MicroFlowExpression.FromString(ev.ToExpressionString());
                                }
                            }
                        }
                    }
                }
                FixCaseValues();
            });
        }

        /// <summary>
        /// Acts on all of the origin split's non-error-handler outgoing flows. Example: values
        /// {true, false}, flow A = true, flow B = `NoCase` → available {false}, B is the only
        /// unlabeled flow, so B gets false. With two unlabeled flows or two unused values, nothing
        /// changes. The assignment goes through the `CaseValue` setter, so this method runs again
        /// and then finds no unlabeled flow.
        /// </summary>
        public void FixCaseValues()
        {
            if (!(Origin is ISplit))
                return;

            var split = (ISplit)Origin;
            var flowsWithoutEH = split.GetOutgoingSequenceFlows().Where(f => !f.IsErrorHandler()).ToSet();
            var values = split.GetCaseValues();
            var availableValues = values.Except(flowsWithoutEH.Select(f => f.CaseValue)).ToSet();
            var flowsWithNoCase = flowsWithoutEH.Where(f => f.CaseValue is NoCase).ToSet();
            var onlyFlowWithNoCase = flowsWithNoCase.Count == 1 ? flowsWithNoCase.First() : null;
            if (onlyFlowWithNoCase == null)
                return;
            if (availableValues.Count == 1)
                onlyFlowWithNoCase.CaseValue = availableValues.First();
        }

		/// <summary>
		/// Only split origins react. An unknown condition type shows an error instead of the value
		/// dialog.
		/// </summary>
		public override void OnDoubleClick() {
			if (!(this.Origin is ISplit))
				return;

			ISplit split = (ISplit)this.Origin;
			if (split.ConditionType.IsUnknown) {
				Dialogs.Error("Please set the split condition first.");
				return;
			}

			using (SelectFlowValueForm dlg = new SelectFlowValueForm(this, split)) {
				dlg.ShowDialog();
			}
		}

		/// <summary>
		/// A usage is recorded only for an inheritance-case value on a flow leaving an inheritance
		/// split.
		/// </summary>
		public override void CollectUsages(Usages usages) {
            var iv = this.CaseValue as InheritanceCase;
            if (Origin is InheritanceSplit && iv != null)
                usages.AddUsage(this, iv.Value, "");
		}

		/// <summary>
		/// The base check comes first. A conflict where the normal flow joins an error flow is an
		/// error. Error handlers skip case validation, and flows from non-split origins pass.
		/// </summary>
		public override Result IsValid() {
			Result result = base.IsValid();
			if (!result.Successful)
				return result;

		    if (_flowConflict == FlowConflict.NormalFlowToErrorFlow)
                return Result.Failure("The main flow cannot join an error flow or end in an error event.");
		    if (IsErrorHandler())
                return Result.Success();

            return ((Origin as ISplit) != null ? ((ISplit)Origin).IsValidCaseValue(CaseValue) : Result.Success());
		}

		public override Result HasNoWarnings() {
			Result result = base.HasNoWarnings();
			if (!result.Successful)
				return result;

            if (_flowConflict == FlowConflict.ErrorFlowToNormalFlow)
                return Result.Failure("A flow originating from an error handler should not return to the main flow.");

			return Result.Success();
		}

		/// <summary>
		/// Errors and warnings are evaluated independently, so one flow can add both.
		/// </summary>
		public override void Check(Problems problems) {
			Result result = IsValid();
			if (result.Failed) {
				problems.AddError(result.ErrorMessage).At(this);
			}
			result = HasNoWarnings();
			if (result.Failed) {
				problems.AddWarning(result.ErrorMessage).At(this);
			}
		}

		/// <summary>
		/// Labels appear only for exclusive or inheritance split origins with a real case. Badges
		/// are skipped during previews where `newOrigin` differs from `Origin`, and for `Rollback`
		/// handling. A custom-error handler shows the error icon under `Custom` handling and the
		/// continue icon otherwise; any other flow shows the continue icon only under `Continue`
		/// handling.
		/// </summary>
		public override void Draw(Graphics g, MicroFlowObject newOrigin, Point originPoint, Size originBezier, Point destinationPoint, Size destinationBezier, bool drawBeziers, Pen drawPen) {
			base.Draw(g, newOrigin, originPoint, originBezier, destinationPoint, destinationBezier, drawBeziers, drawPen);

            if (newOrigin is ExclusiveSplit || newOrigin is InheritanceSplit) {
                if (!(CaseValue is NoCase)) {
                    Point labelPoint = GetMiddlePoint(originPoint, originBezier, destinationPoint, destinationBezier);
                    DrawLabel(g, labelPoint, CaseValue.ToString());
                }
            }

            ICanThrowError throweable = newOrigin as ICanThrowError;
            if (throweable==null || newOrigin!=Origin || throweable.ErrorHandlingType==ErrorHandlingType.Rollback)
                return;
		    if (throweable.ThrowsCustomError && IsErrorHandler()) {
		        DrawErrorHandlingIcon(g, originPoint, throweable.ErrorHandlingType == ErrorHandlingType.Custom ? errorImg : continueImg);
		    } else if (throweable.ErrorHandlingType == ErrorHandlingType.Continue) {
                DrawErrorHandlingIcon(g, originPoint, continueImg);
            }
		}

		private void DrawErrorHandlingIcon(Graphics g, Point originPoint, Image img) {
            // An 18×18 gradient-filled ellipse with a black outline; the image is drawn offset by
            // -7,-7 from the origin point.
            Rectangle rect = Util.GetRectangle(originPoint, new Size(18, 18));
            Brush brush = new LinearGradientBrush(rect, Color.White, Color.FromArgb(249, 192, 122), LinearGradientMode.Vertical);
            g.FillEllipse(brush, rect);
            g.DrawEllipse(Pens.Black, rect);
		    g.DrawImage(img, new Point(originPoint.X - 7, originPoint.Y - 7));
		}

		public override List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location) {
			List<ToolStripItem> extraItems = new List<ToolStripItem>();
			// Looked up once at the click location; the insert handlers below capture it and
			// `location`.
			MicroFlowObjectCollection coll = this.Container.FindCollectionAt(location, null);


			if (Origin is ISplit) {
				ISplit split = (ISplit)Origin;
				ToolStripMenuItem item = new ToolStripMenuItem("Condition value");
				foreach (CaseValue caseValue in split.GetCaseValues()) {
					// A per-iteration copy so that each menu handler assigns its own value.
					CaseValue caseValueCopy = caseValue;
					item.DropDownItems.Add(new ToolStripMenuItem(caseValue.ToString(), null, (sender, args) => CaseValue = caseValueCopy));
				}
			    // The submenu is disabled for error handlers (which carry no case) and when the
			    // split yields no values.
			    if (IsErrorHandler()) {
			        item.Enabled = false;
                    item.ToolTipText = "A error handling sequence flow has no condition value.";
			    } else if (item.DropDownItems.Count == 0) {
					item.Enabled = false;
					item.ToolTipText = "Please set the split condition first.";
				}
				extraItems.Add(item);
			}

		    if (Origin is ICanThrowError && ((ICanThrowError)Origin).ThrowsCustomError)
		        extraItems.Add(new ToolStripMenuItem("Set as error handler", imgError, (sender, args) => SetAsErrorHandler()));

		    // The separator is added only if case or error-handler items precede the Insert menu.
		    if (extraItems.Count != 0) {
				extraItems.Add(new ToolStripSeparator());
			}
			// Each insertion runs as one undo step on the container. It creates the object at the
			// click point, sizes an outline from its default size, and splices it into this flow.
			ToolStripMenuItem miInsert = new ToolStripMenuItem("Insert");
			miInsert.DropDownItems.Add("Activity", imgActivity, delegate {
				UndoManager.Do(Container, "insert activity", delegate {
					ActionActivity newActivity = new ActionActivity(coll, location, "Activity");
					Rectangle rect = MicroflowBase.ComputeOutline(location, newActivity.DefaultSize);
					this.InsertNewFlowObject(coll, rect, newActivity);
				});
			});
			miInsert.DropDownItems.Add("Loop", imgLoop, delegate {
				UndoManager.Do(Container, "insert loop", delegate {
					LoopedActivity newActivity = new LoopedActivity(coll, location);
					Rectangle rect = MicroflowBase.ComputeOutline(location, newActivity.DefaultSize);
					this.InsertNewFlowObject(coll, rect, newActivity);
				});
			});
			miInsert.DropDownItems.Add("Exclusive split", imgSplit, delegate {
				UndoManager.Do(Container, "insert exclusive split", delegate {
					ExclusiveSplit decision = new ExclusiveSplit(coll, location);
					Rectangle rect = MicroflowBase.ComputeOutline(location, decision.DefaultSize);
					this.InsertNewFlowObject(coll, rect, decision);
				});
			});
			miInsert.DropDownItems.Add("Merge", imgMerge, delegate {
				UndoManager.Do(Container, "insert merge", delegate {
					ExclusiveMerge merge = new ExclusiveMerge(coll, location);
					Rectangle rect = MicroflowBase.ComputeOutline(location, merge.DefaultSize);
					this.InsertNewFlowObject(coll, rect, merge);
				});
			});
			miInsert.DropDownItems.Add("Inheritance split", imgInheritence, delegate {
				UndoManager.Do(Container, "insert inheritance split", delegate {
					InheritanceSplit split = new InheritanceSplit(coll, location);
					Rectangle rect = MicroflowBase.ComputeOutline(location, split.DefaultSize);
					this.InsertNewFlowObject(coll, rect, split);
				});
			});
			extraItems.Add(miInsert);

			return extraItems;
		}

        /// <summary>
        /// The object is added to the collection before splicing, and the split point is the
        /// outline's middle.
        /// </summary>
        private void InsertNewFlowObject(MicroFlowObjectCollection collection, Rectangle rect, MicroFlowObject flowObj)
        {
            collection.AddMicroFlowObject(flowObj, rect);
            InsertFlowObject(Util.GetMiddlePoint(rect), flowObj);
        }

		/// <summary>
		/// This flow is retargeted to the new object. A new flow then runs from the new object to
		/// the old destination, keeping the old destination connection index. The new flow starts
		/// with `NoCase`, so any case value stays on this flow.
		/// </summary>
		public void InsertFlowObject(Point location, MicroFlowObject newFlowObject) {
			MicroFlowObject destination = this.Destination;
			int connIndex = this.DestinationConnectionIndex;

			Rectangle rect = Util.GetRectangle(location, newFlowObject.Size);

			this.SetDestination(newFlowObject, MicroFlowObject.ComputeConnectionIndex(Origin, OriginConnectionIndex, newFlowObject, rect));

			ResetBezierVectors(false, true);
			int newDestIndex = MicroFlowObject.ComputeConnectionIndex(destination, connIndex, newFlowObject, rect);
			SequenceFlow newFlow = new SequenceFlow(Container, newFlowObject, newDestIndex, destination, connIndex);
			newFlow.Init();
			Container.AddFlow(newFlow);
		}

		public override string GetHelpPageName() {
			return "Sequence+Flow";
		}

		/// <summary>
		/// Only removes the flow from its container; the connected objects are not deleted.
		/// </summary>
		public override void Delete() {
			Container.RemoveFlow(this);
		}

		public override bool CanBeDeleted() {
			return true;
		}
	}
}
