using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Property;
using Zenranix.Modeler.Utility.UIFramework;
using Zenranix.Modeler.Utility.UIFramework.Controls;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using Zenranix.Modeler.Utility.UIFramework.PropertyGrid;
using System.Drawing;

namespace Zenranix.Modeler.DockControls
{
	/// <summary>
	/// Control that displays the properties of the selected elements.
	/// </summary>
	public class PropertiesControl : ModelerDockControl
	{
		/// <summary>
		/// Initializes a new PropertiesControl instance.
		/// </summary>
		public PropertiesControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Called when the current project is closed. 
		/// </summary>
		/// <param name="project"></param>
		protected override void ProjectClosed(Core.IProject project)
		{
			// Clears and disables the grid so no element of the closed project stays editable.
			SetSelectedObject(null, enabled: false);
		}

		/// <summary>
		/// Method for setting the object to be displayed in the property grid.
		/// </summary>
		/// <param name="selection">The selection that should be displayed.</param>
		/// <param name="enabled">Should this control be enabled?</param>
		public void SetSelectedObject(Selection selection, bool enabled)
		{
			bool helpVisible = false;
			string selectionString = "No selection";
			object propertiesObject = null;
			if (selection != null)
			{
				object selectedObject = selection.GetSingle();
                // GetSingle gives null for a multi-element selection, which leaves the grid empty.
                selectionString = (selectedObject != null ? Description.TypeAndName(selectedObject, false, true) : "Multiple elements selected");
				propertiesObject = selectedObject != null ? GetPropertiesObject(selectedObject) : null;
				// The help pane is shown only for elements that supply help text.
				helpVisible = selectedObject is IHelpTextProvider;
			}

			SetLabel(selectionString);
			propertyGrid.Enabled = enabled;
			propertyGrid.SelectedObject = propertiesObject;
			propertyGrid.HelpVisible = helpVisible;
		}

		private void SetLabel(string text)
		{
			lblSelection.Text = text;
			// The tooltip repeats the text so a label cut off by the panel width can still be
			// read.
			toolTip.SetToolTip(lblSelection, text);
		}
		
		/// <summary>
		/// Get the object that should be displayed in the property grid.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		private static object GetPropertiesObject(object obj)
		{
			ICustomPropertiesProvider customPropertiesProvider = obj as ICustomPropertiesProvider;
			if (customPropertiesProvider == null)
				return obj;
			return customPropertiesProvider.GetCustomProperties();
		}

		/// <summary>
		/// Create a custom type descriptor from a form control spec. 
		/// </summary>
		/// <param name="spec"></param>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static ICustomTypeDescriptor GetCustomTypeDescriptor(IFormsControlSpec spec, IDocumentObject obj)
		{
			return GetCustomTypeDescriptor(new FormSpecFromControlSpec(spec, ""), obj);
		}

		/// <summary>
		/// Create a custom type descriptor from a form spec. 
		/// </summary>
		/// <param name="spec"></param>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static ICustomTypeDescriptor GetCustomTypeDescriptor(IFormSpec spec, IDocumentObject obj)
		{
			PropertiesObjectFromFormSpec properties = new PropertiesObjectFromFormSpec(spec, obj);

			// Every edit goes through SetValue, so each property change becomes its own undoable
			// transaction.
			return new PropertiesDescriptor(properties, propertyChanged: (property, value) => SetValue(obj, properties, property, value));
		}

		/// <summary>
		/// Create a custom type descriptor from a properties object. 
		/// </summary>
		/// <param name="propertiesObject"></param>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static ICustomTypeDescriptor GetCustomTypeDescriptor(IDocumentObjectProperties propertiesObject, IDocumentObject obj)
		{
			return new PropertiesDescriptor(propertiesObject, (property, value) => SetValue(obj, propertiesObject, property, value));
		}

		private static void SetValue(IDocumentObject documentObj, IPropertiesObject propertiesObject, IPropertyInfo propertyInfo, object value)
		{
			string actionName = string.Format("change property '{0}' of {1}", propertyInfo.PropertyName,
				Description.TypeAndName(documentObj, lowerCase: false));
			Result validation = Result.Success();
			// Initialized to success so the error dialog appears only when Validate ran and
			// failed; a transaction refused by BeforeCommit shows nothing here.
			bool successful = UndoManager.TransactionDo(documentObj, actionName, () =>
			{
				propertyInfo.SetValue(value);
				validation = propertyInfo.Validate();
				// Short-circuit means BeforeCommit runs only for a valid value, and a false result
				// makes TransactionDo report failure.
				return validation.Successful && propertiesObject.BeforeCommit();
			});
			if (successful)
			{
				// AfterCommit runs only once the transaction has succeeded, never for a rejected
				// change.
				propertiesObject.AfterCommit();
			}
			else if (validation.Failed)
			{
				Dialogs.Error(validation.ErrorMessage);
			}
		}

		/// <summary>
		/// This function sends a character to the property grid. If the default property
		/// of the current selected element can be started editting with the character, it will
		/// do so. This way we can start typing domain names when adding new attributes.
		/// </summary>
		/// <param name="c"></param>
		public void SendKey(char c)
		{
			string displayName = GetDefaultPropertyDisplayName();

			// An empty name means there is no default property to edit, so the key is ignored.
			if (displayName == "")
				return;

			// Only letters, digits, space and underscore pass, so SendKeys never sees characters
			// it treats as modifiers or key codes, such as + ^ % ~ or braces.
			if (!Char.IsLetterOrDigit(c) && c != ' ' && c != '_')
				return;

			// Order matters: the dock must be active and the default property selected before the
			// key is sent, because SendKeys types into whatever has focus.
			DockControlContainer.ActivateDock(this);
			propertyGrid.SelectGridItem(displayName);
			SendKeys.Send("" + c);
		}

		private string GetDefaultPropertyDisplayName()
		{
			if (propertyGrid.SelectedObject == null)
				return "";

			// Objects that describe their own properties are asked directly, since reflection
			// would not see those properties.
			if (propertyGrid.SelectedObject is ICustomTypeDescriptor)
			{
				PropertyDescriptor property = ((ICustomTypeDescriptor)propertyGrid.SelectedObject).GetDefaultProperty();
				return (property != null ? property.DisplayName : "");
			}

			Type type = propertyGrid.SelectedObject.GetType();
			var attributes = type.GetCustomAttributes(typeof(DefaultPropertyAttribute), true);

			// The first DefaultProperty whose name matches a public instance property wins; the
			// grid item is found by display name, so DisplayName is preferred over the member
			// name.
			foreach (DefaultPropertyAttribute attribute in attributes)
			{
				PropertyInfo defaultProperty = type.GetProperty(attribute.Name, BindingFlags.Instance | BindingFlags.Public);
				if (defaultProperty != null)
				{
					var displayNames = defaultProperty.GetCustomAttributes(typeof(DisplayNameAttribute), true) as DisplayNameAttribute[];
					return (displayNames.Length == 1 ? displayNames[0].DisplayName : defaultProperty.Name);
                }
			}
			return "";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// This method is called from the constructor to initialize the component.
		/// </summary>
		private void InitializeComponent() {
		    this.components = new System.ComponentModel.Container();
		    this.propertyGrid = new Zenranix.Modeler.Utility.MxPropertyGrid();
		    this.pnlSelection = new System.Windows.Forms.Panel();
		    this.lblSelection = new System.Windows.Forms.Label();
		    this.toolTip = new System.Windows.Forms.ToolTip(this.components);
		    this.pnlSelection.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // propertyGrid
		    // 
		    this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.propertyGrid.HelpVisible = false;
		    this.propertyGrid.Location = new System.Drawing.Point(0, 21);
		    this.propertyGrid.Name = "propertyGrid";
		    this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
		    this.propertyGrid.Size = new System.Drawing.Size(150, 129);
		    this.propertyGrid.TabIndex = 1;
		    this.propertyGrid.ToolbarVisible = false;
		    // 
		    // pnlSelection
		    // 
		    this.pnlSelection.BackColor = System.Drawing.SystemColors.ControlLightLight;
		    this.pnlSelection.Controls.Add(this.lblSelection);
		    this.pnlSelection.Dock = System.Windows.Forms.DockStyle.Top;
		    this.pnlSelection.Location = new System.Drawing.Point(0, 0);
		    this.pnlSelection.Name = "pnlSelection";
		    this.pnlSelection.Size = new System.Drawing.Size(150, 21);
		    this.pnlSelection.TabIndex = 0;
		    // 
		    // lblSelection
		    // 
		    this.lblSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		            | System.Windows.Forms.AnchorStyles.Right)));
		    this.lblSelection.Location = new System.Drawing.Point(3, 3);
		    this.lblSelection.Name = "lblSelection";
		    this.lblSelection.Size = new System.Drawing.Size(144, 15);
		    this.lblSelection.TabIndex = 0;
		    this.lblSelection.Text = "No selection";
		    // 
		    // PropertiesControl
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		    this.Controls.Add(this.propertyGrid);
		    this.Controls.Add(this.pnlSelection);
		    this.Name = "PropertiesControl";
		    this.pnlSelection.ResumeLayout(false);
		    this.ResumeLayout(false);

		}
		#endregion

		private MxPropertyGrid propertyGrid;
		private Panel pnlSelection;
		private Label lblSelection;
		private ToolTip toolTip;
		private IContainer components;

	}
}
