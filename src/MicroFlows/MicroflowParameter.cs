/*
 * Models a microflow parameter: a variable source drawn on the canvas that declares a named, typed
 * input of the enclosing microflow or rule. It takes no incoming or outgoing flows and exposes no
 * connection points. The name lives in a plain field persisted as "Name", while the type and
 * documentation are undo-aware properties. Renaming goes through Refactoring.Rename with do/undo
 * actions that keep the field and the microflow's variable references in step. Check rejects
 * parameters placed in a loop or lacking a valid type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows
{
    [UINameAttribute("Parameter")]
    [ModelClass("Microflows", "MicroflowParameter")]
	[DefaultProperty("Name")]
    public class MicroflowParameter : MicroFlowObject, IVariableSource, IMicroflowParameter, ICopyable, IDeletable
    {
        public const int DEFAULT_WIDTH = 30;
        public const int DEFAULT_HEIGHT = 30;

        private static readonly Pen borderPen = new Pen(Brushes.Black);

        /// <summary>
        /// Unlike the type and documentation, the name is a plain field; changes are undone only
        /// through the undo action that Rename passes in.
        /// </summary>
        private string variableName; //dbname of the name
		private readonly UndoAware<DataType> _variableDataType;
        private readonly UndoAware<string> _documentation;

        public static readonly Size DEFAULT_SIZE = new Size(30, 30);

        public MicroflowParameter(MicroFlowObjectCollection container, Point middlePoint, string varName, DataType type)
			: base(container, middlePoint, DEFAULT_SIZE)
		{
            variableName = varName;
            // The UndoAware wrapper must exist before the Type setter below runs, since that
            // setter writes into it through UndoManager.
            _variableDataType = new UndoAware<DataType>(this, DataType.Unknown);
			Type = type;
            _documentation = new UndoAware<String>(this, "");
        }

        /// <summary>
        /// Builds a parameter with an empty name, unknown type and empty middle point; this
        /// constructor is marked as used implicitly.
        /// </summary>
        [UsedImplicitly]
		private MicroflowParameter(MicroFlowObjectCollection container)
            : this(container, Point.Empty, "", DataType.Unknown)
		{
            // nothing
		}

		#region IMicroflowParameter Members

		[Category("Common")]
		public string Name
		{
			get { return variableName; }
		}

		[Editor(typeof(StringEditor), typeof(UITypeEditor))]
		[Editor(typeof(StringEditor), typeof(UITypeEditor))]
        [Category("Common")]
		public string Documentation
		{
			get { return _documentation.Value; }
			set { UndoManager.PropDo(this, "documentation", () => _documentation.Value = value); }
		}

		[ModelProperty("Name", RetentionType.Required)]
		protected string DbName
		{
			get { return variableName; }
			set { variableName = value; }
		}

		/// <summary>
		/// Explicit interface members route variable-source access to the persisted name and to
		/// Type.
		/// </summary>
		string IVariableSource.VariableName
		{
		    get { return DbName; }
		    set { DbName = value; }
		}

		DataType IVariableSource.VariableDataType
		{
            get { return Type; }
		}

		[ModelProperty("Type", RetentionType.Required)]
		[Browsable(false)]
		public DataType Type
		{
			get { return _variableDataType.Value; }
			set { UndoManager.PropDo(this, "variable data type", () => _variableDataType.Value = value); }
		}

		#endregion

		#region IMicroflowObject Members

		[Browsable(false)]
		public Identifier Identifier
		{
			get
			{
                // A Microflow owner yields a microflow parameter identifier; any other owner is
                // cast to Rule and yields a rule parameter identifier.
                var microflow = GetMicroflow();
                if (microflow is Microflow)
                    return new MicroflowParameterIdentifier(((Microflow)microflow).Identifier, Name);
				return new RuleParameterIdentifier(((Rule)microflow).Identifier, Name);
			}
		}

		#endregion

		internal override bool AcceptsIncomingFlow(Flow flow)
		{
			return false;
		}

		internal override bool AcceptsOutgoingFlow(Flow flow)
		{
			return false;
		}

		/// <summary>
		/// Removes the parameter together with any flows attached to it.
		/// </summary>
		public override void Delete()
		{
			Container.RemoveIncludingFlows(this);
		}

		#region IProblemProvider Members

		public override void Check(Problems problems)
		{
			// Two separate checks, so one parameter can report both errors.
			if (Container.Container is LoopedActivity)
				problems.AddError("A parameter cannot be placed in a loop.").At(this);
			if (Type.IsUnknown)
				problems.AddError("A parameter must define a valid data type.").At(this);
		}

		#endregion

		internal override void EditProperties()
		{
			var propObj = new MicroflowParameterProperties(this);
			// The dialog runs inside an undo transaction; the lambda returns whether the dialog
			// closed with OK.
			UndoManager.TransactionDo(this, "edit parameter", () =>
					{
						using (var form = new FormsForm(propObj))
						{
							return form.ShowDialog() == DialogResult.OK;
						}
					});
		}

        public bool Rename(ActionMode mode, string newName)
        {
            string oldName = Name;
            MicroflowBase microflow = GetMicroflow();
            // The microflow's current variable names are passed for the name check. The do action
            // sets the field and renames references from old to new; the undo action reverses
            // both.
            return Refactoring.Rename(mode, this, Variable.NameConfig, oldName, newName,
                microflow.GetVariableNames(),
                () =>
                {
                    variableName = newName;
                    microflow.RenameVariable(oldName, newName);
                },
                () =>
                {
                    variableName = oldName;
                    microflow.RenameVariable(newName, oldName);
                });
        }

        public ICopyable GetCopy()
        {
            return Replicator.MakeCopy<MicroflowParameter>(this, Container, typeof(MicroFlowObjectCollection));
        }

        public override void CollectUsages(Usages usages)
		{
			Type.CollectUsages(this, usages, "");
		}

		public override List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
		{
			List<ToolStripItem> menu = new List<ToolStripItem>();
			menu.Add(CreateGotoEntityItem(Type.Entity));
			menu.Add(CreateGotoEnumerationItem(Type.Enumeration));
            menu.Add(new ToolStripSeparator());
            menu.AddRange(base.GetExtraContextMenuItems(editor, location));
			return menu;
		}

		private static ToolStripMenuItem CreateGotoEntityItem(IEntity entity)
		{
			// The click handler captures the entity; the item is disabled when it is null, and
			// otherwise its text gains the entity in parentheses.
			var item = new ToolStripMenuItem("Go to entity", ImageRegistry.Get(typeof(Entity)),
				(s, e) => DocumentUtil.Edit(entity.GetDocument(), entity, false));
			item.Enabled = !(entity == null);
			if (entity != null) item.Text += " (" + entity + ")";
			return item;
		}

		private static ToolStripItem CreateGotoEnumerationItem(Enumeration enumeration)
		{
			var item = new ToolStripMenuItem("Go to enumeration", ImageRegistry.Get(typeof(Enumeration)),
                (s, e) => DocumentUtil.Edit(enumeration, null, false));
			item.Enabled = !(enumeration == null);
			if (enumeration != null) item.Text += " (" + enumeration + ")";
			return item;
		}

        public override string GetHelpPageName()
        {
            return "Parameter";
        }

        public override Pen DefaultBorderPen
        {
            get { return borderPen; }
        }

        internal override List<Point> GetConnectionPoints()
		{
            return new List<Point>();
        }

		internal override List<Point> GetConnectionPoints(Rectangle rect)
		{
            return new List<Point>();
		}

		internal override Size DefaultBezierVector(int connIndex)
		{
			// Only connection index 0 gets a curve vector, 50 pixels to the right; every other
			// index gets none.
			if (connIndex == 0)
				return new Size(50, 0);

			else
				return Size.Empty;
		}

        internal override Size DefaultSize
		{
			get { return DEFAULT_SIZE; }
		}

        internal override void DragDraw(Graphics g, Size offset, Pen pen)
        {
            StaticDragDraw(g, GetRectangle(offset), Name, Type, pen);
        }

        internal static void StaticDragDraw(Graphics g, Rectangle rect, string caption, DataType type, Pen pen)
        {
            g.FillPath(Brushes.Beige, StaticGetPath(rect));
            g.DrawPath(pen, StaticGetPath(rect));

            VariableSourceUtil.StaticDragDraw(g, rect, caption, type);
        }

        internal override GraphicsPath GetPath(Rectangle rect)
		{
			return StaticGetPath(rect);
		}

        /// <summary>
        /// Traces an arrow-like pentagon pointing right. Example: rect (0,0,30,30) gives (0,0),
        /// (15,0), (30,15), (15,30), (0,30), then back to (0,0).
        /// </summary>
        private static GraphicsPath StaticGetPath(Rectangle rect)
        {
            GraphicsPath path = new GraphicsPath();
            Point mp = Util.GetMiddlePoint(rect);
            path.AddLine(rect.Location, new Point(mp.X, rect.Top));
            path.AddLine(new Point(mp.X, rect.Top), new Point(rect.Right, mp.Y));
            path.AddLine(new Point(rect.Right, mp.Y), new Point(mp.X, rect.Bottom));
            path.AddLine(new Point(mp.X, rect.Bottom), new Point(rect.Left, rect.Bottom));
            path.AddLine(new Point(rect.Left, rect.Bottom), rect.Location);
            return path;
        }

		internal override bool IsResizable
		{
			get { return false; }
		}

        public static string ParameterToString(DataType dataType, string name)
        {
            // Formats the name followed by the data type in parentheses; ToString uses it for this
            // parameter.
            return String.Format("{0} ({1})", name, dataType);
        }

		public  override string ToString()
		{
            return ParameterToString(Type, Name);
		}

    }
}
