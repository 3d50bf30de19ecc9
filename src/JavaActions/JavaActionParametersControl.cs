/*
 * Shows a Java action's parameters in a grid with Name and Type columns and toolbar buttons. Init
 * must be called before use to supply the owning action and the list to edit. Add, delete and move
 * buttons change that list in place, and add and edit open a parameter form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.JavaActions
{
	public class JavaActionParametersControl : UserControl
	{
		private JavaAction container;
		private System.Collections.Generic.List<JavaActionParameter> parameters;
		private System.ComponentModel.IContainer components;
		private Grid grdParameters;

		public JavaActionParametersControl()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.grdParameters = new Zenranix.Modeler.Utility.Grids.Grid();
			this.SuspendLayout();
			// 
			// grdParameters
			// 
			this.grdParameters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdParameters.Location = new System.Drawing.Point(0, 0);
			this.grdParameters.Name = "grdParameters";
			this.grdParameters.Size = new System.Drawing.Size(633, 382);
			this.grdParameters.TabIndex = 0;
			// 
			// JavaActionParametersControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grdParameters);
			this.Name = "JavaActionParametersControl";
			this.Size = new System.Drawing.Size(633, 382);
			this.ResumeLayout(false);

		}

		public void Init(JavaAction _container, System.Collections.Generic.List<JavaActionParameter> _parameters)
		{
			container = _container;
			parameters = _parameters;

			// The grid gets a lambda rather than the list itself, so it reads the current field
			// each time it asks for rows.
			grdParameters.Init(() => parameters, InitGrid);
		}

		private void InitGrid(GridConfig<JavaActionParameter> config)
		{
			// Each column gets width 50; the Type column uses TypeAsString, so unknown types
			// appear as "Any object".
			config.AddTextColumn("Name", 50, p => p.Name);
			config.AddTextColumn("Type", 50, p => p.TypeAsString);

			config.AddToolAddButton(AddParameter);
			config.AddToolEditButton((obj) => EditParameter(obj));
			config.AddToolDeleteButton(DeleteParameter);

			config.AddToolSeparator();

			config.AddToolMoveUpButton(MoveParameterUp);
			config.AddToolMoveDownButton(MoveParameterDown);
		}

		private void MoveParameterUp(JavaActionParameter parameter)
		{
			parameters.MoveUp(parameter);
		}

		private void MoveParameterDown(JavaActionParameter parameter)
		{
			parameters.MoveDown(parameter);
		}

		private JavaActionParameter AddParameter()
		{
		    // The parameter is created before the dialog opens so the form can edit it. It reaches
		    // the list only when the dialog returns OK; otherwise the method returns null.
		    var parameter = new JavaActionParameter(container);

			using (var f = new JavaActionParameterForm(container, parameter))
			{
				if (f.ShowDialog() == DialogResult.OK)
				{
					parameters.Add(parameter);
					return parameter;
				}
			}

			return null;
		}

		private void EditParameter(JavaActionParameter parameter)
		{
			using (var f = new JavaActionParameterForm(container, parameter))
			{
				// The dialog result is not checked here, and the parameter is already in the list.
				f.ShowDialog();
			}
		}

		private void DeleteParameter(JavaActionParameter obj)
		{
			// Removes the object from the list passed to Init, which is the same list the grid
			// reads.
			parameters.Remove(obj);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
