/*
 * Represents a debugger breakpoint attached to one microflow object by its ID, stored in
 * per-project settings and serialized to JSON with its condition kept as text. Static helpers look
 * up the breakpoint for an object and forward checking, usage collection, variable renaming and
 * drawing to its condition. Adding, removing, enabling and changing the condition update the
 * settings list, raise a project structure change and keep the connected debugger in step. The
 * enabled flag can be set from the debugger's reply, so a breakpoint the runtime does not accept
 * is shown as skipped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.MicroFlows.Debugger;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Newtonsoft.Json;

namespace Zenranix.Modeler.MicroFlows
{
    public class Breakpoint
    {
        [JsonProperty("ContainerID")]
        public Guid ContainerID { get; private set; }

        [JsonProperty("Enabled")]
        public bool Enabled { get; private set; }

        /// <summary>
        /// JSON reads and writes the condition through this text form: a null condition serializes
        /// as an empty string, because concatenating null with "" yields "", and loading parses the
        /// text back with FromString.
        /// </summary>
        [JsonProperty("Condition")]
        [UsedImplicitly]
        string ConditionText {
            get { return Condition + ""; }
            set { Condition = MicroFlowExpression.FromString(value); }
        }

        [JsonIgnore]
        public MicroFlowExpression Condition { get; private set; }

        public Breakpoint(Guid containerGuid, bool enabled)
        {
            ContainerID = containerGuid;
            Condition = null;
            Enabled = enabled;
        }

        /// <summary>
        /// The parameterless constructor gives an enabled breakpoint with an empty ID for the JSON
        /// deserializer, which then fills the properties.
        /// </summary>
        [UsedImplicitly]
        public Breakpoint() : this(Guid.Empty, true) {}

        static readonly Image breakpointIcon = Resources.Breakpoint;
        static readonly Image conditionalBreakpointIcon = Resources.ConditionalBreakpoint;
        static readonly Image skippedBreakpointIcon = Resources.skipbreakpoint;
        static readonly Image skippedConditionalBreakpointIcon = Resources.skipconditionalbreakpoint;

        public static void PostprocessCondition(MicroFlowObject obj)
        {
            var bp = FindBreakpoint(obj);
            if (bp != null && bp.Condition != null)
            {
                bp.Condition.PostProcess(GetBreakConditionContext(obj));
            }
        }

        /// <summary>
        /// Matches on the object's ID; returns null when the object has no breakpoint.
        /// </summary>
        static Breakpoint FindBreakpoint(MicroFlowObject obj)
        {
            return GetBreakpoints().Find(b => b.ContainerID == obj.ID);
        }

        public static void CollectUsages(MicroFlowObject obj, Usages usages)
        {
            var bp = FindBreakpoint(obj);
            if (bp != null && bp.Condition != null)
            {
                bp.Condition.CollectUsages(obj, usages, "Breakpoint condition");
            }
        }

        public static void Check(MicroFlowObject obj, Problems problems)
        {
            var bp = FindBreakpoint(obj);
            if (bp != null && bp.Condition != null)
            {
                bp.Condition.Check(obj, problems, "Breakpoint condition");
            }
        }

        /// <summary>
        /// Exposes the condition through a pointer so that callers can replace the whole
        /// expression, for instance when renaming variables; yields nothing when there is no
        /// breakpoint.
        /// </summary>
        public static IEnumerable<Pointer<String>> GetVariables(MicroFlowObject obj)
        {
            var bp = FindBreakpoint(obj);
            return bp.MaybeEnumerable(bp2 => MicroFlowExpression.GetVariables(obj,
                PointerUtil.New(() => bp2.Condition, v => bp2.Condition = v)));
        }

        public static void DrawBreakpointImage(MicroFlowObject obj, Graphics graphics, int x, int y)
        {
            var bp = FindBreakpoint(obj);
            if (bp != null)
            {
                graphics.DrawImage(bp.GetImage(), x, y);
            }
        }

        /// <summary>
        /// Picks one of four icons: disabled or enabled, each with or without a condition.
        /// </summary>
        public Image GetImage()
        {
            if (!Enabled)
            {
                if (Condition != null)
                {
                    return skippedConditionalBreakpointIcon;
                }
                return skippedBreakpointIcon;
            }
            if (Condition != null)
            {
                return conditionalBreakpointIcon;
            }
            return breakpointIcon;
        }

        /// <summary>
        /// The menu lambdas capture the breakpoint found when the menu is built, so Remove, Edit
        /// and Enabled act on that instance.
        /// </summary>
        public static void AddContextMenuItems(MicroFlowObject obj, List<ToolStripItem> items)
        {
            var bp = FindBreakpoint(obj);
            if (bp == null)
            {
                items.Add(new ToolStripMenuItem("Add breakpoint", null, (s, e) => Add(obj)));
            }
            else
            {
                items.Add(new ToolStripMenuItem("Remove breakpoint", null, (s, e) => bp.Remove()));
            }

            if (bp != null)
            {
                items.Add(new ToolStripMenuItem("Edit breakpoint condition...", null, (s, e) => bp.EditCondition(obj)));
                // The Enabled item shows the current state as a check mark and toggles it when
                // clicked.
                items.Add(new ToolStripMenuItem("Breakpoint enabled", null, (s, e) => bp.SetEnabled(!bp.Enabled)) {Checked = bp.Enabled});
            }

			if (ModelerGui.Instance.IncludeExperimentalFeatures) {
				items.Add (new ToolStripMenuItem ("Copy ID to clipboard (" + obj.ID + ")", null, (sender, args) => {
					Clipboard.SetText (obj.ID.ToString ());
				}));
			}
        }

        /// <summary>
        /// The dialog is typed as a Boolean expression over the object's scope variables;
        /// cancelling leaves the condition unchanged.
        /// </summary>
        public void EditCondition(MicroFlowObject obj)
        {
            using (var form = new EditExpressionForm("Edit Breakpoint Condition",
                GetBreakConditionContext(obj), Condition))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    SetCondition(form.Expression);
                }
            }
        }

        /// <summary>
        /// Breakpoints are kept per project file path in the modeler settings; with no modeler
        /// instance a new empty list is returned, so lookups find nothing.
        /// </summary>
        public static List<Breakpoint> GetBreakpoints()
        {
            return ModelerGui.Instance != null ?
                ModelerGui.Instance.Settings.GetBreakpoints(ModelerGui.Instance.Project.FilePath) :
                new List<Breakpoint>();
        }

        static MicroFlowExpressionContext GetBreakConditionContext(MicroFlowObject obj)
        {
            return new MicroFlowExpressionContext(obj, true, obj.ScopeVariables, DataType.Boolean);
        }

        /// <summary>
        /// A new breakpoint starts enabled only if no debugger is connected or the connection is
        /// local; in that case the debugger is asked to add it with an empty condition and its
        /// reply becomes the enabled state.
        /// </summary>
        static void Add(MicroFlowObject obj)
        {
            var debuggerControl = ModelerGui.Instance.MainForm.DebuggerControl;
            var enabled = !debuggerControl.IsConnected ||
                debuggerControl.ConnectionMode == ConnectionMode.Local;

            if (enabled)
            {
                var identifier = obj.GetMicroflow().Identifier.ToString();
                enabled = ModelerGui.Instance.MainForm.DebuggerControl.AddBreakpoint(identifier, obj.ID.ToString(), "");
            }
                
            GetBreakpoints().Add(new Breakpoint(obj.ID, enabled));
            ModelerGui.Instance.Project.RaiseStructureChanged();
        }

        /// <summary>
        /// The breakpoint leaves the settings list and the drawing is refreshed before the runtime
        /// is told to drop it.
        /// </summary>
        public void Remove()
        {
            GetBreakpoints().Remove(this);
            ModelerGui.Instance.Project.RaiseStructureChanged();

            RemoveBreakpointFromRuntime();
        }

        public void SetEnabled(bool newEnabled)
        {
            Enabled = newEnabled;
            ModelerGui.Instance.Project.RaiseStructureChanged();

            if (newEnabled)
            {
                AddBreakpointToRuntime();
            }
            else
            {
                RemoveBreakpointFromRuntime();
            }
        }

        /// <summary>
        /// When enabled, the runtime copy is removed and added again so the debugger receives the
        /// new condition text.
        /// </summary>
        void SetCondition(MicroFlowExpression newCondition)
        {
            Condition = newCondition;
            ModelerGui.Instance.Project.RaiseStructureChanged();

            if (Enabled)
            {
                RemoveBreakpointFromRuntime();
                AddBreakpointToRuntime();
            }
        }

        /// <summary>
        /// If the object for this breakpoint cannot be found nothing is sent; otherwise a rejected
        /// add leaves the breakpoint disabled.
        /// </summary>
        void AddBreakpointToRuntime()
        {
            var container = ModelerGui.Instance.MainForm.BreakpointsControl.GetContainer(this);
            if (container == null)
            {
                return;
            }

            var identifier = container.GetMicroflow().Identifier.ToString();
            Enabled = ModelerGui.Instance.MainForm.DebuggerControl.AddBreakpoint(identifier, container.ID.ToString(), ConditionText);
        }

        void RemoveBreakpointFromRuntime()
        {
            ModelerGui.Instance.MainForm.DebuggerControl.RemoveBreakpoint(ContainerID.ToString());
        }

        /// <summary>
        /// Returns null when the object for this breakpoint cannot be found, otherwise a debugger
        /// breakpoint with the microflow identifier, object ID and condition text.
        /// </summary>
        public DebuggerBreakpoint ToDebuggerBreakpoint()
        {
            var container = ModelerGui.Instance.MainForm.BreakpointsControl.GetContainer(this);
            if (container == null)
            {
                return null;
            }
            
            var identifier = container.GetMicroflow().Identifier.ToString();
            return new DebuggerBreakpoint(identifier, container.ID.ToString(), ConditionText);
        }
    }
}
