/*
 * A WinForms control for picking a data type: a drop-down of allowed kinds, plus a second row
 * holding either a read-only box with a Select... button (enumeration or entity kinds) or an Is
 * range check box (kinds with a range form). Init must run first; it stores the folder used to
 * resolve and pick documents, fills the drop-down and applies the initial type through
 * SetDataType. Selection changes swap the second-row controls and raise DataTypeChanged, and
 * GetDataType reads the combo, check box and stored identifiers back into a DataType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.DataSets;

namespace Zenranix.Modeler.Common
{
	public class DataTypeControl : UserControl
	{
		/// <summary>
		/// This event fires when the user changes the data type.
		/// </summary>
		[Category("Behavior"), Description("This event fires when the user changes the data type.")]
		public event Action DataTypeChanged;

		/// <summary>
		/// One drop-down entry; Integer, Float and DateTime each get a single entry whose flags say
		/// whether the plain and range forms are allowed, while other kinds keep the defaults
		/// (plain only), so the check box stays hidden for them.
		/// </summary>
		private class DataTypeKindItem
		{
			private readonly DataTypeKind kind;
			private readonly string text;
			private bool allowRange;
			private bool allowNotRange = true;

			public DataTypeKindItem(DataTypeKind kind2, string text2)
			{
				kind = kind2;
				text = text2;
			}

			public DataTypeKind Kind
			{
				get { return kind; }
			}

			public string Text
			{
				get { return text; }
			}

			public bool AllowNotRange
			{
				get { return allowNotRange; }
				set { allowNotRange = value; }
			}

			public bool AllowRange
			{
				get { return allowRange; }
				set { allowRange = value; }
			}
		}

		/// <summary>
		/// Set by Init and used to resolve stored identifiers and as the root for the pickers; null
		/// until Init runs.
		/// </summary>
		private IFolder folderBase;

		private IContainer components;
		private ComboBox cmbKind;
		private TextBox txtMetaObject;
		private Button btnSelect;
		private TextBox txtEnumeration;
		private CheckBox chkIsRange;

		#region Constructors and required methods

		public DataTypeControl()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// txtMetaObject, txtEnumeration and chkIsRange share the second row, and
		/// cmbKind_SelectedIndexChanged shows the one that fits the selected kind.
		/// </summary>
		private void InitializeComponent()
		{
			this.cmbKind = new ComboBox();
			this.txtMetaObject = new TextBox();
			this.btnSelect = new Button();
			this.txtEnumeration = new TextBox();
			this.chkIsRange = new CheckBox();
			this.SuspendLayout();
			// 
			// cmbKind
			// 
			this.cmbKind.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cmbKind.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbKind.FormattingEnabled = true;
			this.cmbKind.Location = new Point(0, 0);
			this.cmbKind.MaxDropDownItems = 20;
			this.cmbKind.Name = "cmbKind";
			this.cmbKind.Size = new Size(300, 21);
			this.cmbKind.TabIndex = 0;
			this.cmbKind.SelectedIndexChanged += new EventHandler(this.cmbKind_SelectedIndexChanged);
			// 
			// txtMetaObject
			// 
			this.txtMetaObject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtMetaObject.Location = new Point(0, 27);
			this.txtMetaObject.Name = "txtMetaObject";
			this.txtMetaObject.ReadOnly = true;
			this.txtMetaObject.Size = new Size(234, 20);
			this.txtMetaObject.TabIndex = 1;
			// 
			// btnSelect
			// 
			this.btnSelect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnSelect.Location = new Point(240, 27);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new Size(60, 20);
			this.btnSelect.TabIndex = 2;
			this.btnSelect.Text = "Select...";
			this.btnSelect.UseVisualStyleBackColor = true;
			this.btnSelect.Click += new EventHandler(this.btnSelect_Click);
			// 
			// txtEnumeration
			// 
			this.txtEnumeration.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtEnumeration.Location = new Point(0, 27);
			this.txtEnumeration.Name = "txtEnumeration";
			this.txtEnumeration.ReadOnly = true;
			this.txtEnumeration.Size = new Size(234, 20);
			this.txtEnumeration.TabIndex = 1;
			this.txtEnumeration.Visible = false;
			// 
			// chkIsRange
			// 
			this.chkIsRange.AutoSize = true;
			this.chkIsRange.Location = new Point(0, 29);
			this.chkIsRange.Name = "chkIsRange";
			this.chkIsRange.Size = new Size(64, 17);
			this.chkIsRange.TabIndex = 1;
			this.chkIsRange.Text = "Is range";
			this.chkIsRange.UseVisualStyleBackColor = true;
			this.chkIsRange.Visible = false;
			this.chkIsRange.CheckedChanged += new EventHandler(this.chkIsRange_CheckedChanged);
			// 
			// DataTypeControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.chkIsRange);
			this.Controls.Add(this.txtEnumeration);
			this.Controls.Add(this.btnSelect);
			this.Controls.Add(this.txtMetaObject);
			this.Controls.Add(this.cmbKind);
			this.Name = "DataTypeControl";
			this.Size = new Size(300, 47);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Initialization

		/// <summary>
		/// Builds one entry per allowed kind, folding each kind and its range form together.
		/// Example: {Integer, String} gives an Integer entry with AllowNotRange true and AllowRange
		/// false, then a String entry.
		/// </summary>
		public void Init([NotNull] IFolder _folderBase, DataType initialSelection, IList<DataTypeKind> allowedKinds)
		{
			folderBase = _folderBase;
			List<DataTypeKindItem> kinds = new List<DataTypeKindItem>();
			bool hasInt = false, hasFloat = false, hasDateTime = false;
			foreach (var allowedKind in allowedKinds)
			{
				// hasInt keeps a second kind mapping to Integer from adding another entry; the
				// flags read the whole list, so order in allowedKinds does not matter.
				if (DataType.FromRangeKind(allowedKind) == DataTypeKind.Integer)
				{
					if (!hasInt)
					{
						var item = new DataTypeKindItem(DataTypeKind.Integer, EnumUtil.GetCaption(DataTypeKind.Integer));
						item.AllowNotRange = allowedKinds.Contains(DataTypeKind.Integer);
						item.AllowRange = allowedKinds.Contains(DataTypeKind.IntegerRange);
						hasInt = true;
						kinds.Add(item);
					}
				}
				else if (DataType.FromRangeKind(allowedKind) == DataTypeKind.Float)
				{
					if (!hasFloat)
					{
						var item = new DataTypeKindItem(DataTypeKind.Float, EnumUtil.GetCaption(DataTypeKind.Float));
						item.AllowNotRange = allowedKinds.Contains(DataTypeKind.Float);
						item.AllowRange = allowedKinds.Contains(DataTypeKind.FloatRange);
						hasFloat = true;
						kinds.Add(item);
					}
				}
				else if (DataType.FromRangeKind(allowedKind) == DataTypeKind.DateTime)
				{
					if (!hasDateTime)
					{
						var item = new DataTypeKindItem(DataTypeKind.DateTime, EnumUtil.GetCaption(DataTypeKind.DateTime));
						item.AllowNotRange = allowedKinds.Contains(DataTypeKind.DateTime);
						item.AllowRange = allowedKinds.Contains(DataTypeKind.DateTimeRange);
						hasDateTime = true;
						kinds.Add(item);
					}
				}
				else
				{
					string text = EnumUtil.GetCaption(allowedKind);
					if (allowedKind == DataTypeKind.Unknown)
						text = "Any object";
					DataTypeKindItem item = new DataTypeKindItem(allowedKind, text);
					kinds.Add(item);
				}
			}

			cmbKind.DisplayMember = "Text";
			cmbKind.ValueMember = "Kind";
			cmbKind.Items.Clear();
			foreach (var kind in kinds)
				cmbKind.Items.Add(kind);

			SetDataType(initialSelection);
		}

		/// <summary>
		/// Selecting an entry runs cmbKind_SelectedIndexChanged, which resets the check box to the
		/// entry's AllowRange, so the range choice must be applied afterwards. A range state the
		/// entry does not allow is ignored and the reset value stays; with no matching entry the
		/// first one is selected.
		/// </summary>
		public void SetDataType(DataType dataType)
		{
			foreach (DataTypeKindItem fItem in cmbKind.Items)
			{
				if (fItem.Kind == DataType.FromRangeKind(dataType.Kind))
				{
					cmbKind.SelectedItem = fItem;
					break;
				}
			}

			if (dataType.IsEnumeration)
			{
				EnumSelectionId = dataType.EnumerationId;
			}
			else if (dataType.IsObjectOrList)
			{
				EntitySelectionId = dataType.EntityId;
			}
			else
			{
                DataTypeKindItem selectedItem = cmbKind.SelectedItem as DataTypeKindItem;
                if (selectedItem != null)
                {
                    if (selectedItem.AllowRange && dataType.IsRange)
                        chkIsRange.Checked = true;
                    else if (selectedItem.AllowNotRange && !dataType.IsRange)
                        chkIsRange.Checked = false;
                }
			}

			if(cmbKind.SelectedItem == null && cmbKind.Items.Count > 0)
			{
				cmbKind.SelectedIndex = 0;
			}
		}


		#endregion

		/// <summary>
		/// Unknown both when nothing is selected and when the Any object entry is selected.
		/// </summary>
		private DataTypeKind SelectedKind
		{
			get 
			{ 
				DataTypeKindItem kindItem = cmbKind.SelectedItem as DataTypeKindItem;
				if (kindItem != null)
				{
					return kindItem.Kind;
				}
				else
				{
					return DataTypeKind.Unknown;
				}
			}
		}

		/// <summary>
		/// Only enumeration, object and list kinds can fail, when their selection is null; reason
		/// is written only on failure.
		/// </summary>
		public bool IsValid(ref string reason)
		{
			DataTypeKind kind = SelectedKind;
			if (kind == DataTypeKind.Enumeration)
			{
				if (EnumSelection == null)
				{
					reason = "Please select an enumeration.";
					return false;
				}
			}

			if (kind == DataTypeKind.Object || kind == DataTypeKind.List)
			{
				if (EntitySelection == null)
				{
					reason = "Please select an entity.";
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// An invalid state, no selection and the Any object entry all yield DataType.Unknown; the
		/// range-capable kinds pick their variant from the check box, e.g. Integer with Is range
		/// ticked gives IntegerRange.
		/// </summary>
		public DataType GetDataType()
		{
			string reason = "";
			if (!IsValid(ref reason)) // a tad overkill, but makes the code simpler
				return DataType.Unknown;

			DataTypeKind kind = SelectedKind;
			switch (kind)
			{
				case DataTypeKind.Void:
					return DataType.Void;
				case DataTypeKind.Boolean:
					return DataType.Boolean;
                case DataTypeKind.Binary:
                    return DataType.Binary;

				case DataTypeKind.Integer:
					return chkIsRange.Checked ? DataType.IntegerRange : DataType.Integer;
				case DataTypeKind.Float:
					return chkIsRange.Checked ? DataType.FloatRange : DataType.Float;
				case DataTypeKind.DateTime:
                    return chkIsRange.Checked ? DataType.DateTimeRange : DataType.DateTime;
                default:
                    return DataType.Unknown;

				case DataTypeKind.String:
					return DataType.String;

				case DataTypeKind.Enumeration:
					return DataType.FromEnumeration(EnumSelection);

				case DataTypeKind.Object:
					return DataType.Object(EntitySelection);
				case DataTypeKind.List:
					return DataType.List(EntitySelection);
			}
		}

		private void RaiseDataTypeChanged()
		{
			if (DataTypeChanged != null)
				DataTypeChanged();
		}

		/// <summary>
		/// The check box is visible when a range form is allowed, editable only when both forms
		/// are, and ticked whenever range is allowed: a range-only entry shows a ticked, greyed
		/// box, a plain-only entry hides it unticked.
		/// </summary>
		private void cmbKind_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbKind.SelectedItem != null)
			{
				DataTypeKindItem item = (DataTypeKindItem) cmbKind.SelectedItem;
				bool isEnumeration = item.Kind == DataTypeKind.Enumeration;
				bool isEntity = item.Kind == DataTypeKind.Object || item.Kind == DataTypeKind.List;
				
				txtEnumeration.Visible = isEnumeration;
				txtMetaObject.Visible = isEntity;
				btnSelect.Visible = isEntity || isEnumeration;
                
				chkIsRange.Visible = item.AllowRange;
				chkIsRange.Enabled = item.AllowNotRange && item.AllowRange;
				chkIsRange.Checked = item.AllowRange;
                RaiseDataTypeChanged();
			}
		}

		private void chkIsRange_CheckedChanged(object sender, EventArgs e)
		{
			RaiseDataTypeChanged();
		}

		#region selection

		/// <summary>
		/// Enumerations are picked from the folder, entities from its module, each seeded with the
		/// current selection; a cancelled pick changes nothing and raises nothing.
		/// </summary>
		private void btnSelect_Click(object sender, EventArgs e)
		{
			if(cmbKind.SelectedItem != null)
			{
				DataTypeKind kind = SelectedKind;
				if (kind == DataTypeKind.Enumeration)
				{
					Option<Enumeration> ret = CommonSelectors.SelectDocument<Enumeration>(folderBase, EnumSelection);
					if (ret.HasValue)
					{
						EnumSelection = ret.Value;
						RaiseDataTypeChanged();
                        return;
					}
				}
                else if (kind == DataTypeKind.Object || kind == DataTypeKind.List)
                {
                    var ret = CommonSelectors.SelectEntity(folderBase.GetModule(), EntitySelection);
                    if (ret.HasValue)
                    {
                        EntitySelection = ret.Value;
                        RaiseDataTypeChanged();
                    }
                }
			}
		}

		/// <summary>
		/// Only the identifier is stored; the getter resolves it against folderBase on every read.
		/// </summary>
		private Enumeration EnumSelection
		{
			get
			{
				return IdentifierUtil.ApplyResolve(EnumSelectionId, folderBase);
			}
			set
			{
				EnumSelectionId = ObjectUtil.Apply(value, v => v.Identifier, null);
			}
		}

		Identifier<Enumeration> _selectedEnum;

		/// <summary>
		/// Concatenating with an empty string shows a null identifier as an empty box.
		/// </summary>
		private Identifier<Enumeration> EnumSelectionId
		{
			get { return _selectedEnum; }
			set
			{
				_selectedEnum = value;
				txtEnumeration.Text = value + "";
			}
		}

		private IEntity EntitySelection
		{
			get
			{
				return IdentifierUtil.ApplyResolve(EntitySelectionId, folderBase);
			}
			set
			{
				EntitySelectionId = ObjectUtil.Apply(value, v => v.Identifier, null);
			}
		}

		Identifier<IEntity> _selectedEntity;

		private Identifier<IEntity> EntitySelectionId
		{
			get { return _selectedEntity; }
			set
			{
				_selectedEntity = value;
				txtMetaObject.Text = value + "";
			}
		}

		#endregion
	}
}
