using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Utility.Grids
{
    /// <summary>
    /// A grid in a form specification (IGroup.AddGrid): the function that reads the rows, the
    /// callback that configures the grid, and its height. The form rebuilds the grid whenever it
    /// refreshes, and a change made in the grid refreshes the form.
    /// </summary>
    public class GridSpec<T> : ControlSpec
    {
        public GridSpec(string name, Func<IEnumerable<T>> getItems, Action<GridConfig<T>> initGrid, int height)
        {
            Name = name;
            GetItems = getItems;
            InitGrid = initGrid;
            Height = height;
            IsLabelShown = true;
            IsEditable = true;
        }

        public string Name { get; private set; }

        internal Func<IEnumerable<T>> GetItems { get; private set; }
        internal Action<GridConfig<T>> InitGrid { get; private set; }
        internal int Height { get; private set; }
        internal bool IsLabelShown { get; private set; }
        internal bool IsEditable { get; private set; }
        internal bool IsResizable { get; private set; }
        internal Target TargetKind { get; private set; }
        internal string InitTarget { get; private set; }
        internal bool TracksSelection { get; private set; }
        internal Func<T> SelectionGetter { get; private set; }
        internal Action<T> SelectionSetter { get; private set; }
        internal Func<Validation> Validator { get; private set; }

        public GridSpec<T> ShowLabel(bool showLabel)
        {
            IsLabelShown = showLabel;
            return this;
        }

        /// <summary>A grid that is not editable shows its rows only: no cell edits, only the edit (view) buttons.</summary>
        public GridSpec<T> Editable(bool editable)
        {
            IsEditable = editable;
            return this;
        }

        /// <summary>Lets the grid grow in height when the form is made larger.</summary>
        public GridSpec<T> Resizable(bool resizable = true)
        {
            IsResizable = resizable;
            return this;
        }

        public GridSpec<T> Target(Target target)
        {
            TargetKind = target;
            return this;
        }

        /// <summary>Selects the object when the grid is first shown.</summary>
        public GridSpec<T> TrackSelection(T selected)
        {
            TracksSelection = true;
            SelectionGetter = () => selected;
            SelectionSetter = null;
            return this;
        }

        /// <summary>
        /// Keeps the pointer and the grid's selection together: the grid starts on the pointer's
        /// object, and selecting a row (or nothing: default) sets the pointer and refreshes the form.
        /// </summary>
        public GridSpec<T> TrackSelection(Pointer<T> selected)
        {
            TracksSelection = true;
            SelectionGetter = selected.Get;
            SelectionSetter = selected.Set;
            return this;
        }

        /// <summary>
        /// The columns made by the init callback depend on this text: when it changes, the form makes
        /// the grid again instead of only reading its rows again.
        /// </summary>
        public GridSpec<T> InitLambdaTarget(string target)
        {
            InitTarget = target;
            return this;
        }

        /// <summary>Adds a check of the grid's rows; it returns null when they are fine.</summary>
        public GridSpec<T> Validate(Func<Validation> validator)
        {
            Validator = validator;
            return this;
        }

        internal override string Shape
        {
            get { return "Grid(" + Name + "," + typeof(T).FullName + "," + InitTarget + ")"; }
        }

        internal override FormItem CreateItem(FormContext context)
        {
            return new GridItem<T>(this, context);
        }
    }

    /// <summary>The shown part of a GridSpec: its label above the grid.</summary>
    internal class GridItem<T> : FormItem
    {
        private readonly FormContext context;
        private readonly Panel panel = new Panel();
        private readonly Label label;
        private readonly Grid grid = new Grid { Dock = DockStyle.Fill };
        private GridSpec<T> spec;

        public GridItem(GridSpec<T> spec, FormContext context)
        {
            this.spec = spec;
            this.context = context;
            panel.Controls.Add(grid);
            if (spec.IsLabelShown && !string.IsNullOrEmpty(spec.Name))
            {
                label = new Label { Text = spec.Name, AutoSize = false, Dock = DockStyle.Top, UseMnemonic = false };
                label.Height = label.Font.Height + 4;
                panel.Controls.Add(label);
            }

            bool editable = spec.IsEditable && context.Editable;
            // The grid reads the rows through the current specification, which the form replaces
            // each time it collects the specification again.
            grid.Init(() => this.spec.GetItems() ?? Enumerable.Empty<T>(), config =>
            {
                this.spec.InitGrid(config);
                if (!editable)
                    config.MakeReadOnly();
                config.SelectionChanged += OnSelectionChanged;
            });
            grid.Changed += context.ValueChanged;
            if (spec.TracksSelection)
                grid.SelectObject(spec.SelectionGetter());
        }

        public override Control Control
        {
            get { return panel; }
        }

        public override bool Resizable
        {
            get { return spec.IsResizable; }
        }

        public override int GetPreferredHeight(int width)
        {
            return GraphicsUtil.FixForDpi(spec.Height) + (label == null ? 0 : label.Height);
        }

        public override void Refresh()
        {
            grid.Rebuild();
        }

        public override IEnumerable<Validation> Validate(bool show)
        {
            var validation = spec.Validator == null ? null : spec.Validator();
            if (show)
                context.ErrorProvider.SetError(label ?? (Control)grid, validation == null ? "" : validation.Message);
            return validation == null ? Enumerable.Empty<Validation>() : new[] { validation };
        }

        public override Control FocusControl
        {
            get { return grid; }
        }

        public override void Rebind(ControlSpec newSpec)
        {
            spec = (GridSpec<T>)newSpec;
        }

        private void OnSelectionChanged(List<T> selection)
        {
            if (spec.SelectionSetter == null || context.Refreshing)
                return;
            spec.SelectionSetter(selection.Count == 1 ? selection[0] : default(T));
            context.ValueChanged();
        }
    }
}
