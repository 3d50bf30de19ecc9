/*
 * Edits the modeler's stored preferences through a tabbed dialog built from form specs. The
 * constructor copies each setting into a private field, the Collect methods bind controls to those
 * fields through Get and Set lambdas, and AfterCommit writes the fields back to the shared
 * settings object, so the settings themselves are untouched while the dialog is being edited.
 * ShowDialog hosts this object in a FormsForm, and CollectControls and AfterCommit override
 * FormObject members. The Developers tab is added only when experimental features are included,
 * yet its fields are still written back in AfterCommit, carrying the values the constructor
 * loaded.
 */
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Main
{
	public class PreferencesForm : FormObject
	{

		/// <summary>
		/// The fields below are a working copy of the settings: control bindings read and write
		/// only these, and AfterCommit is where they reach the settings object.
		/// </summary>
		private bool integralClose;
		private bool useLegacyDomainModelNotation;
		private int autoCheckDelay;
		private string jdkDirectory;
		private bool keepActiveDocumentSelected;
		private string fileComparisonExe;
		private string fileComparisonArgs;
		/// <summary>
		/// Not loaded from settings; it starts false each time the form is created, so the proxy
		/// password is first shown masked.
		/// </summary>
		private bool showProxyPassword;
		private string proxyUserName;
		private string proxyPassword;
		private bool defaultAutoFill;
		private bool showDatabaseLogs;
		private bool newProjectsLocal;
		private bool showHiddenModules;
		private bool overrideDtapEnvironment;
		private DtapEnvironment dtapEnvironment;
		private bool impersonate;
		private string impersonateVersion;
		private bool startInDevMode;
		private bool disableCloudSecurity;
		private bool enableRunOptimizations;

		public PreferencesForm()
		{
			var settings = ModelerGui.Instance.Settings;
			integralClose = settings.IntegralClose;
			useLegacyDomainModelNotation = settings.UseLegacyDomainModelNotation;
			autoCheckDelay = settings.AutoCheckDelay;
			jdkDirectory = settings.JdkLocation;
			// The field name differs from the setting it mirrors: enableRunOptimizations holds
			// EnableFastDeploy, and AfterCommit compares the two to decide whether to show a
			// restart notice.
			enableRunOptimizations = settings.EnableFastDeploy;
			fileComparisonExe = settings.FileComparisonExe;
			fileComparisonArgs = settings.FileComparisonArgs;
			keepActiveDocumentSelected = settings.KeepActiveDocumentSelected;
			showProxyPassword = false;
			proxyUserName = settings.ProxyUserName;
			proxyPassword = settings.ProxyPassword;
			defaultAutoFill = settings.DefaultAutoFill;
			showDatabaseLogs = settings.ShowDatabaseLogs;
			newProjectsLocal = settings.NewProjectsLocal;
			showHiddenModules = settings.ShowHiddenModules;
			overrideDtapEnvironment = settings.OverrideDtapEnvironment;
			dtapEnvironment = settings.DtapEnvironment;
			impersonate = settings.Impersonate;
			impersonateVersion = settings.ImpersonateVersion;
			startInDevMode = settings.StartInDevMode;
			disableCloudSecurity = settings.DisableCloudSecurity;
		}

		/// <summary>
		/// Builds three fixed tabs in order (General, Model, Advanced), each filled by helpers that
		/// add one group box per topic.
		/// </summary>
		public override void CollectControls(FormSpec form)
		{
			var tabControl = form.AddTabControl();

			var generalTab = tabControl.AddTabPage("General");
			CollectInterfaceProperties(generalTab);
			CollectErrorListProperties(generalTab);
			
			CollectDeploymentControls(generalTab);

			var modelTab = tabControl.AddTabPage("Model");
			CollectDomainModelProperties(modelTab);
			CollectPagesProperties(modelTab);

			var advancedTab = tabControl.AddTabPage("Advanced");
			CollectFileComparisonControls(advancedTab);
			CollectInternetControls(advancedTab);


			// Settings shown on the Developers tab keep their loaded values when the tab is
			// absent, because nothing else edits those fields.
			if (ModelerGui.Instance.IncludeExperimentalFeatures)
			{
				var developerTab = tabControl.AddTabPage("Developers");
				CollectDeveloperControls(developerTab);
			}

		}

		private void CollectInterfaceProperties(IGroup form)
		{
			var interfaceTab = form.AddGroupBox("Interface");
			interfaceTab.AddCheckBox("Show a close button per tab instead of just one at the right.").Get(() => integralClose).Set(v => integralClose = v);
			interfaceTab.AddCheckBox("Keep active document selected in project explorer.").Get(() => keepActiveDocumentSelected).Set(v => keepActiveDocumentSelected = v);
		}

		private void CollectDomainModelProperties(IGroup form)
		{
			var domainModelTab = form.AddGroupBox("Domain Model");
			domainModelTab.AddCheckBox("Use hierarchical notation for domain model.").Get(() => useLegacyDomainModelNotation).Set(v => useLegacyDomainModelNotation = v);
		}

		private void CollectPagesProperties(IGroup form)
		{
			var pagesTab = form.AddGroupBox("Pages");
			pagesTab.AddCheckBox("When prompted by a widget to automatically fill its contents, select 'Yes' by default.").Get(() => defaultAutoFill).Set(v => defaultAutoFill = v);
		}

		private void CollectErrorListProperties(IGroup form)
		{
			var errorsTab = form.AddGroupBox("Error List");
			// 60 * 1000 is 60,000, which is one minute in the milliseconds unit that the label
			// below states.
			errorsTab.AddNumericUpDown("Auto-check delay", 50, 60 * 1000, 500).Get(() => autoCheckDelay).Set(v => autoCheckDelay = v);
			errorsTab.AddLabel("The number of milliseconds to wait before automatically checking the project after a change.", 0, FontStyle.Regular).IndentControlMargin();
		}

		private void CollectDeploymentControls(IGroup form)
		{
			var deploymentTab = form.AddGroupBox("Deployment");
			
			deploymentTab.AddDirectoryPicker("JDK directory", "Select the directory where the JDK is installed. This should be the directory that contains the bin directory.").Get(() => jdkDirectory).Set(v => jdkDirectory = v);
			deploymentTab.AddLabel("The Java(TM) SE Development Kit 7 is required to deploy and run projects. Choose the directory that contains the 'bin' directory, e.g. C:\\Program Files\\Java\\jdk1.7.0_45", 0, FontStyle.Regular).IndentControlMargin();

			deploymentTab.AddRadioButtonsBool("Enable run optimizations", "Yes", "No").Get(() => enableRunOptimizations).Set(v => enableRunOptimizations = v);
			deploymentTab.AddLabel("Enabling this option will do two things: update a running project instead of restarting it if only changes to pages, layouts or snippets were made; skip Java compilation if no relevant files have changed (experimental).", 0, FontStyle.Regular).IndentControlMargin();
		}

		private void CollectFileComparisonControls(IGroup form)
		{
			var filecomparisonTab = form.AddGroupBox("File comparison");
			// There is no Set lambda on this control; fileComparisonExe is filled by the Browse
			// button handler, ShowOpenFileDialog, which assigns the field directly.
			filecomparisonTab.AddTextBoxAndButton("Executable", "Browse...", ShowOpenFileDialog, true).Get(() => fileComparisonExe).Target(Target.String);
			filecomparisonTab.AddLabel("The file comparison tool is used to view the details of file changes in the commit dialog. Examples of such tools are TortoiseMerge.exe and WinMergeU.exe.", 0, FontStyle.Regular).IndentControlMargin();
			filecomparisonTab.AddTextBox("Argument pattern").Get(() => fileComparisonArgs).Set(v => fileComparisonArgs = v);
			filecomparisonTab.AddLabel("The argument pattern is passed to the file comparison tool. Use placeholder {0} for the original file and {1} for the changed file (mine).", 0, FontStyle.Regular).IndentControlMargin();
		}


		/// <summary>
		/// Lets the user pick the comparison executable and, for two known tool file names, also
		/// replaces the argument pattern with one suited to that tool; any other file name leaves
		/// the existing pattern as it is. Cancelling the dialog changes neither field.
		/// </summary>
		private void ShowOpenFileDialog()
		{
			using (var dialog = new OpenFileDialog())
			{
				dialog.Title = "File Comparison Executable";
				dialog.Filter = "Executables (*.exe)|*.exe|All Files (*.*)|*.*";
				// RestoreDirectory makes the dialog put the process's current directory back after
				// it closes.
				dialog.RestoreDirectory = true;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					fileComparisonExe = dialog.FileName;
					// Path.GetFileName returns null only for a null path; the fallback keeps
					// Equals from being called on null.
					string filename = System.IO.Path.GetFileName(fileComparisonExe) ?? "";
					// Comparison ignores case and culture, so a file name that differs only in
					// letter case still matches.
					if (filename.Equals("TortoiseMerge.exe", System.StringComparison.InvariantCultureIgnoreCase))
					{
						// {0} and {1} are the placeholders for the original and the changed file,
						// as the argument pattern label describes.
						fileComparisonArgs = "/base:{0} /mine:{1}";
					}
					else if (filename.Equals("WinMergeU.exe", System.StringComparison.InvariantCultureIgnoreCase))
					{
						fileComparisonArgs = "{0} {1}";
					}
				}
			}
		}

		private void CollectInternetControls(IGroup form)
		{
			
			var proxyGroup = form.AddGroupBox("Proxy server");

			proxyGroup.AddTextBox("User name").Get(() => proxyUserName).Set(v => proxyUserName = v);

			var loginTable = proxyGroup.AddTable();
			var passwordInsertTable = loginTable.AddColumn(10, false);
			// The control type is chosen when the controls are collected, which the form does again
			// when the checkbox below is toggled.
			var passwordFormControl = showProxyPassword ? passwordInsertTable.AddTextBox("Password") : passwordInsertTable.AddNonHashedPasswordTextBox("Password");
			passwordFormControl.Get(() => proxyPassword).Set(v => proxyPassword = v);
			loginTable.AddColumn(6);
			var showPasswordInsertTable = loginTable.AddColumn(140);
			showPasswordInsertTable.AddCheckBox("Show password").Get(() => showProxyPassword).Set(v => showProxyPassword = v);
		}

		private void CollectDeveloperControls(IGroup form)
		{
			var deploymentTab = form.AddGroupBox("Developer features (not visible in release)");
			deploymentTab.AddCheckBox("Always start in developer mode (no need to hold Ctrl+Shift when starting the Modeler)").Get(() => startInDevMode).Set(v => startInDevMode = v);
			deploymentTab.AddCheckBox("Show database logs").Get(() => showDatabaseLogs).Set(v => showDatabaseLogs = v);
			deploymentTab.AddCheckBox("New projects are local by default").Get(() => newProjectsLocal).Set(v => newProjectsLocal = v);
			deploymentTab.AddCheckBox("Show hidden modules (consumed app services)").Get(() => showHiddenModules).Set(v => showHiddenModules = v);
			deploymentTab.AddCheckBox("Disable cloud security").Get(() => disableCloudSecurity).Set(v => disableCloudSecurity = v);

			var dtapEnvsAndText = deploymentTab.AddTable();
			var overrideDtapEnvironemntCheckbox = dtapEnvsAndText.AddColumn(270);

			// Editable receives overrideDtapEnvironment's value at the moment the controls are
			// collected, not a live binding to the checkbox.
			overrideDtapEnvironemntCheckbox.AddCheckBox("Override DTAP environment (requires restart)").Get(() => overrideDtapEnvironment).Set(v => overrideDtapEnvironment = v);
			var dtapEnvironmentComboBox = dtapEnvsAndText.AddColumn(100);

			dtapEnvironmentComboBox.AddComboBoxEnum<DtapEnvironment>(" ")
									.Get(() => dtapEnvironment)
									.Set(v => dtapEnvironment = v)
									.Editable(overrideDtapEnvironment)
									.ShowLabel(false)
									.Width(100);

			var impersonateVersionControls = deploymentTab.AddTable();
			var impersonateCheckbox = impersonateVersionControls.AddColumn(270);
			impersonateCheckbox.AddCheckBox("Impersonate version (requires restart)").Get(() => impersonate).Set(v => impersonate = v);

            var impersonateVersionComboBox = impersonateVersionControls.AddColumn(100);
			// As with the DTAP combo box, Editable takes impersonate's value at collection time.
			impersonateVersionComboBox.AddTextBox("Version text").Get(() => impersonateVersion).Set(v => impersonateVersion = v)
                .Editable(impersonate)
			                          .ShowLabel(false)
			                          .Width(100);
		}

		/// <summary>
		/// Copies the working fields back into the shared settings once the dialog's changes are
		/// committed.
		/// </summary>
		public override void AfterCommit()
		{
			ModelerSettings settings = ModelerGui.Instance.Settings;

			settings.IntegralClose = integralClose;
			// IntegralClose is also pushed to the main form so the tab close buttons change
			// immediately.
			ModelerGui.Instance.MainForm.IntegralClose = integralClose;

			// Written only when the value differs, so an unchanged notation setting is never
			// reassigned.
			if (settings.UseLegacyDomainModelNotation != useLegacyDomainModelNotation)
			{
				settings.UseLegacyDomainModelNotation = useLegacyDomainModelNotation;
			}

			settings.AutoCheckDelay = autoCheckDelay;
			settings.JdkLocation = jdkDirectory;
			// This check has to run before EnableFastDeploy is overwritten below; after that
			// assignment the two values would always match and the notice could never appear.
			// Example: loaded true, then unchecked to false, gives a message saying "disable".
			if (enableRunOptimizations != settings.EnableFastDeploy)
			{
				Dialogs.Info($"You need to restart the Modeler to {(enableRunOptimizations ? "enable" : "disable")} the run optimizations.");
			}

			settings.EnableFastDeploy = enableRunOptimizations;

			settings.FileComparisonExe = fileComparisonExe;
			settings.FileComparisonArgs = fileComparisonArgs;

			settings.ProxyUserName = proxyUserName;
			settings.ProxyPassword = proxyPassword;

			settings.KeepActiveDocumentSelected = keepActiveDocumentSelected;
			settings.DefaultAutoFill = defaultAutoFill;
			settings.ShowDatabaseLogs = showDatabaseLogs;
			settings.NewProjectsLocal = newProjectsLocal;
			settings.ShowHiddenModules = showHiddenModules;
			settings.OverrideDtapEnvironment = overrideDtapEnvironment;
			settings.DtapEnvironment = dtapEnvironment;
			settings.Impersonate = impersonate;
			settings.ImpersonateVersion = impersonateVersion;
			settings.StartInDevMode = startInDevMode;
			settings.DisableCloudSecurity = disableCloudSecurity;

			// Notifies the open project that its structure changed, so anything derived from these
			// preferences can be rebuilt; with no project loaded there is nothing to notify.
			if (ModelerGui.Instance.Project != null)
			{
				ModelerGui.Instance.Project.RaiseStructureChanged();
			}
		}

		/// <summary>
		/// Shows the dialog modally; the using block disposes the hosting form once it closes,
		/// whether the user commits or cancels.
		/// </summary>
		public void ShowDialog()
		{
			using (var form = new FormsForm("Preferences", this, new PropertiesFormConfig() { HelpPageName = "Preferences+Dialog" }))
			{
				form.ShowDialog();
			}
		}

	}
}
