/*
 * Edits a server configuration in a dialog built from a declarative form spec: a name field, then
 * tabs for database, server, constant overrides and custom runtime settings. Most controls read
 * and write the configuration directly through Get/Set lambdas. The Java heap choice and the
 * show-password toggle are held in form fields instead, and the heap value reaches the
 * configuration only in BeforeCommit. The two grids add an item only after its nested dialog has
 * been confirmed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.Trees;
using System.Linq;

namespace Zenranix.Modeler.Settings
{
	public class EditConfigurationForm : OldDocumentObjectForm<IServerConfiguration>
	{
		/// <summary>
		/// Names that the entered configuration name must not match; any match is a blocking
		/// validation error.
		/// </summary>
		readonly HashSet<string> scopeNames;
		bool showDatabasePassword;
		/// <summary>
		/// Staged copy of the heap setting; the configuration stores 0 for "use the default".
		/// </summary>
		bool useDefaultJavaHeapSize;
		int javaHeapSize;

		public EditConfigurationForm(IServerConfiguration config, HashSet<string> scopeNames) : base(config)
		{
			this.scopeNames = scopeNames;
			// A stored heap size of 0 means the default heap is used.
			useDefaultJavaHeapSize = config.MaxJavaHeapSize == 0;
			// The custom value is seeded with 64, the spinner's minimum, so switching to Custom
			// starts from a valid value. For example, a stored 0 gives default on and 64, and a
			// stored 512 gives default off and 512.
			javaHeapSize = useDefaultJavaHeapSize ? 64 : config.MaxJavaHeapSize;
		}
		
		public bool ShowDialog(string verb)
		{
			// Returns true only when the dialog is closed with OK.
			using (FormsForm form = new FormsForm(verb + " Configuration", this, new PropertiesFormConfig { HelpPageName = "Configuration", AlwaysShowValidationIcons = true }))
			{
				form.Width = 512;
				return form.ShowDialog() == DialogResult.OK;
			}
		}

		public override void CollectControls(FormSpec form)
		{
			form.AddGroupBox("Configuration").AddTextBox("Name")
				.Get(() => Element.Name)
				.Set(v => Element.Name = v)
				.Validate(delegate
				{
					// The check is against the name currently held by the configuration.
					if (scopeNames.Contains(Element.Name))
						return Validation.BlockingError("A configuration named '" + Element.Name + "' already exists.");
					return null;
				});
			
			TabControlSpec tabs = form.AddTabControl();
			CollectDatabaseControls(tabs.AddTabPage("Database"));
			CollectServerControls(tabs.AddTabPage("Server"));
			CollectConstantValuesControls(tabs.AddTabPage("Constants"));
			CollectCustomSettingsControls(tabs.AddTabPage("Custom"));
		}

		void CollectDatabaseControls(IGroup group)
		{
			group.AddComboBoxEnum<DatabaseType>("Type")
				.Get(() => Element.DatabaseType)
				.Set(v => Element.DatabaseType = v);

			// The Editable flags in this method use the database type at the moment the controls
			// are collected. An HSQLDB configuration gets a read-only URL.
			group.AddTextBox("URL")
				.Get(() => Element.DatabaseUrl)
				.Set(v => Element.DatabaseUrl = v)
				.Editable(Element.DatabaseType != DatabaseType.Hsqldb);

			// Oracle identifies the database by SID, so only the label changes; the bound property
			// is the same.
			string databaseName = Element.DatabaseType == DatabaseType.Oracle ? "Database SID" : "Database name";
			group.AddTextBox(databaseName)
				.Get(() => Element.DatabaseName)
				.Set(v => Element.DatabaseName = v)
				.Validate(delegate
				{
					// Only HSQLDB names are checked against the naming rules, and the rule's error
					// message is appended to the blocking error.
					if (Element.DatabaseType == DatabaseType.Hsqldb)
					{
						Result validDatabaseName = NameUtil.IsValidName(ServerConfiguration.DatabaseNameConfig, Element.DatabaseName);
						if (!validDatabaseName.Successful)
							return Validation.BlockingError("The database name is not valid. " + validDatabaseName.ErrorMessage);
					}
					return null;
				});

			bool enableIntegratedSecurity = Element.DatabaseType == DatabaseType.SqlServer;
			// Outside SQL Server the control is locked and shows No, whatever the stored flag
			// says. The stored flag itself is left as it is.
			group.AddRadioButtonsBool("Use integrated security", "Yes", "No")
				.Get(() => enableIntegratedSecurity && Element.DatabaseUseIntegratedSecurity)
				.Set(v => Element.DatabaseUseIntegratedSecurity = v)
				.Editable(enableIntegratedSecurity)
				.Width(150);
			
			// HSQLDB, or SQL Server with integrated security, uses no user name or password, so
			// both fields are locked.
			bool credentialsDisabled = Element.DatabaseType == DatabaseType.Hsqldb
				|| enableIntegratedSecurity && Element.DatabaseUseIntegratedSecurity;
			group.AddTextBox("User name")
				.Get(() => Element.DatabaseUserName)
				.Set(v => Element.DatabaseUserName = v)
				.Editable(!credentialsDisabled);
			
			TableSpec table = group.AddTable();
			ColumnSpec passwordColumn = table.AddColumn(10, false);
			// The checkbox state chooses between a plain and a masked text box at the moment the
			// controls are collected. Both kinds bind the same password property.
			TextBoxSpec databasePassword = showDatabasePassword ? passwordColumn.AddTextBox("Password") : passwordColumn.AddNonHashedPasswordTextBox("Password");
			databasePassword
				.Get(() => Element.DatabasePassword)
				.Set(v => Element.DatabasePassword = v)
				.Editable(!credentialsDisabled);
			// Fixed spacer column between the password box and the checkbox.
			table.AddColumn(6, true);
			table.AddColumn(150, true)
				.AddCheckBox("Show password")
				.Get(() => showDatabasePassword)
				.Set(v => showDatabasePassword = v);
		}
		
		void CollectServerControls(IGroup group)
		{
			group.AddTextBox("Application root URL")
				.Get(() => Element.ApplicationRootUrl)
				.Set(v => Element.ApplicationRootUrl = v)
				.Validate(() => (System.Uri.IsWellFormedUriString(Element.ApplicationRootUrl, System.UriKind.Absolute))? null : Validation.BlockingError("The application root URL address must be a valid URI."));
			group.AddNumericUpDown("Runtime port", 1, 65535, 1)
				.Get(() => Element.RuntimePortNumber)
				.Set(v => {
					// The old port is captured before it is overwritten, so it can be matched in
					// the URL.
					int previousPortNumber = Element.RuntimePortNumber;
					Element.RuntimePortNumber = v;
					if (Element.ApplicationRootUrl.EndsWith(":" + previousPortNumber + "/"))
					{
						Element.ApplicationRootUrl = Element.ApplicationRootUrl.Substring(0, Element.ApplicationRootUrl.LastIndexOf(':')) + ":" + Element.RuntimePortNumber + "/";
					}
				});
			group.AddRadioButtonsBool("Runtime port security", "Open to current machine", "Open to other machines")
				.Get(() => Element.RuntimePortOnlyLocal)
				.Set(v => Element.RuntimePortOnlyLocal = v);
			group.AddNumericUpDown("Admin port", 1, 65535, 1)
				.Get(() => Element.AdminPortNumber)
				.Set(v => Element.AdminPortNumber = v);
			group.AddRadioButtonsBool("Admin port security", "Open to current machine", "Open to other machines")
				.Get(() => Element.AdminPortOnlyLocal)
				.Set(v => Element.AdminPortOnlyLocal = v);
			// The radio binds to the staged flag, so the configuration keeps its heap value until
			// commit.
			group.AddRadioButtonsBool("Java heap", "Default", "Custom")
				.Get(() => useDefaultJavaHeapSize)
				.Set(v => useDefaultJavaHeapSize = v);
			// Range 64 to 65536 MB in steps of 16. The field is editable only when Custom is
			// selected.
			group.AddNumericUpDown("Maximum size (in MB)", 64, 65536, 16)
				.Get(() => javaHeapSize)
				.Set(v => javaHeapSize = v)
				.Editable(!useDefaultJavaHeapSize);
			group.AddRadioButtonsBool("Emulate cloud security", "Yes", "No")
				.Get(() => Element.EmulateCloudSecurity)
				.Set(v => Element.EmulateCloudSecurity = v);
			group.AddTextBox("Extra JVM parameters")
				.Get(() => Element.ExtraJvmParameters)
				.Set(v => Element.ExtraJvmParameters = v);
		}

		void CollectConstantValuesControls(IGroup group)
		{
			group.AddLabel("Here you can override the default value of specific constants for this configuration.");
			group
				.AddGrid("Constant values", 
					() => Element.ConstantValues,
					InitConstantValuesGrid,
					160
				)
				.Resizable(true);
		}

		void InitConstantValuesGrid(GridConfig<ConstantValue> config)
		{
			config.AddToolNewButton(CreateConstantValue);
			
			config.AddToolEditButton(s => EditConstantValue("Edit", s), "Edit");
			config.AddToolDeleteButton(DeleteConstantValue);

			// Rows are shown and sorted by constant identifier.
			config.AddTextColumn("Constant", 10, s => s.ConstantId.ToString()).Sort();
			config.AddTextColumn("Value", 10, s => s.Value);
		}

		ConstantValue CreateConstantValue()
		{
			// A cancelled selection adds nothing to the grid.
			Result<Constant> constantSelection = SelectConfigurationConstant(Element);
			if (constantSelection.Failed)
				return null;
			
			Constant constant = constantSelection.Value;

			// Each constant may have at most one override in a configuration.
			if (Element.ConstantValues.Any(v => v.ConstantId == constant.Identifier))
			{
				Dialogs.Error("A value for constant '" + constant.Identifier + "' already exists.");
				return null;
			}

			// The override starts from the constant's default value.
			ConstantValue value = new ConstantValue(Element, constant.Identifier, constant.DefaultValue);
			if(!EditConstantValue("New ", value))
			{
				return null;
			}

			// The value is added only after the edit dialog has been confirmed.
			Element.ConstantValues.Add(value);
			return value;
		}

		static Result<Constant> SelectConfigurationConstant(IHasContext context)
		{
			// Contexts that are not document objects give no folder, so no initial selection is
			// derived from one.
			IFolder folder = context is IDocumentObject ? (context as IDocumentObject).GetFolderBase() : null;
			
			NamedDocumentType<Constant> namedDocType = PluginBase<DocumentTypeRegistry>.Instance.Get<Constant>();
			
			object selected = CommonSelectors.GetInitialSelection(null, folder);

			List<Node> constants = new List<Node>();
			// Candidates are every Constant document in the system and user modules.
			List<Node> documentNodes = Trees.GetDocumentNodes(context, false, d => (d is Constant), ModuleCategory.SystemAndUser);
			constants.AddRange(documentNodes);
			return GeneralSelector.OldSelect<Constant>("Select " + StringUtil.TitleCase(namedDocType.Name), constants, false, selected);
		}

		static bool EditConstantValue(string verb, ConstantValue constantValue)
		{
			ConstantValueForm form = new ConstantValueForm(constantValue);
			using (FormsForm dialog = new FormsForm(verb + " Constant Value", form))
			{
				dialog.Width = 256;
				// The dialog runs inside an undo transaction on the constant value. The
				// transaction result is true only when the dialog is closed with OK.
				return UndoManager.TransactionDo(constantValue, "edit constant value", () => dialog.ShowDialog() == DialogResult.OK);
			}
		}

		void DeleteConstantValue(ConstantValue constantValue)
		{
			Element.ConstantValues.Remove(constantValue);
		}
		
		void CollectCustomSettingsControls(IGroup group)
		{
			group.AddLabel("These are custom configuration settings for the Runtime. Only use this functionality if you know exactly what you are doing. Wrong values can prevent the Runtime from starting.");
			group
				.AddGrid("Custom settings", 
					() => Element.CustomSettings,
					InitCustomSettingsGrid,
					160
				)
				.Resizable(true);
		}

		void InitCustomSettingsGrid(GridConfig<CustomSetting> config)
		{
			config.AddToolNewButton(CreateCustomSetting);
			
			config.AddToolEditButton(s => EditCustomSetting("Edit", s), "Edit");
			config.AddToolDeleteButton(DeleteCustomSetting);

			config.AddTextColumn("Name", 10, s => s.Name).Sort();
			config.AddTextColumn("Value", 10, s => s.Value);
		}

		CustomSetting CreateCustomSetting()
		{
			// The setting is created detached and added to the configuration only if its dialog is
			// confirmed.
			CustomSetting customSetting = new CustomSetting(Element);
			if(!EditCustomSetting("New ", customSetting))
			{
				return null;
			}

			Element.CustomSettings.Add(customSetting);
			return customSetting;
		}

		static bool EditCustomSetting(string verb, CustomSetting customSetting)
		{
			CustomSettingForm form = new CustomSettingForm(customSetting);
			string title = verb + " Custom Setting";
			// Like constant values, custom settings are edited inside their own transaction.
			return FormSpecUtil.ShowDialogInTransaction(form, form.Element, "edit custom setting", title);
		}

		void DeleteCustomSetting(CustomSetting customSetting)
		{
			Element.CustomSettings.Remove(customSetting);
		}

		public override bool BeforeCommit()
		{
			// Converts the staged heap choice back to the stored form. Default stores 0, and
			// Custom stores the spinner value, for example 512.
			Element.MaxJavaHeapSize = useDefaultJavaHeapSize ? 0 : javaHeapSize;
			return base.BeforeCommit();
		}
	}
}
