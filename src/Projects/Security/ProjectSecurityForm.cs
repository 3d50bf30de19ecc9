/*
 * Builds the project security editing form and a status grid of modules. The constructor creates
 * the editors for user roles, the administrator, anonymous users, password policy and file and
 * image access rules, and the administrator and anonymous editors share the user-role editor. It
 * also fills the list of modules whose security plugins are not all configured. CollectControls
 * refreshes that list and lays out controls that depend on the current security level.
 * BeforeCommit applies the access rules and raises a structure change.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.Projects.Security
{
	public class ProjectSecurityForm : OldDocumentObjectForm<ProjectSecurity>
	{
		readonly AdminProperties adminProperties;
		readonly UserRoleProperties userRoleProperties;
		readonly AnonymousProperties anonymousProperties;
		readonly PassPolicyTab passwordPolicyTab;
		readonly AccessRuleTab fileDocumentAccessTab;
		readonly AccessRuleTab imageAccessTab;
		readonly IList<ModuleStatusReport> moduleStatusReports;

		public ProjectSecurityForm(ProjectSecurity projectSecurity) : base(projectSecurity)
		{
			// This must be created first because the administrator and anonymous editors below
			// receive it.
			userRoleProperties = new UserRoleProperties(projectSecurity);
			adminProperties = new AdminProperties(projectSecurity, userRoleProperties);
			anonymousProperties = new AnonymousProperties(projectSecurity, userRoleProperties);
            passwordPolicyTab = new PassPolicyTab(projectSecurity.PasswordPolicySettings);
            fileDocumentAccessTab = new AccessRuleTab(projectSecurity.FileDocumentAccess);
			imageAccessTab = new AccessRuleTab(projectSecurity.ImageAccess);
			// The list is created once and refilled in place, so the grid's getter always sees the
			// latest reports.
			moduleStatusReports = new List<ModuleStatusReport>();
			UpdateReports();
		}

		IProject Project
		{
			get { return Element.GetProject(); }
		}

		public override void CollectControls(FormSpec form)
		{
			// The reports are refreshed each time the controls are collected, so module changes
			// made since construction show up.
			UpdateReports();
			form.MaxFormHeight = 700;
			var typeGroup = form.AddGroupBox("Security level");
			typeGroup.AddRadioButtonsEnum<SecurityLevel>("Security level", false)
                .Get(() => Element.SecurityLevel)
                .Set(v => Element.SecurityLevel = v);
			// CheckNothing and CheckFormsAndMicroflows have their own texts, and any other level
			// gets the full-security text.
			var description = Element.SecurityLevel == SecurityLevel.CheckNothing ? "No security is applied; users do not have to sign in and can access everything." :
				(Element.SecurityLevel == SecurityLevel.CheckFormsAndMicroflows ? "Security is applied to signing in, forms, and microflows. " +
																				  "Configure administrator and anonymous access and define user roles and security for forms and microflows." :
																				   "Full security is applied. Configure administrator and anonymous access and define user roles and security for forms, microflows, entities, and reports.");
			typeGroup.AddLabel(description).IndentControlMargin();

			// The "Check security" option exists only at the CheckEverything level.
			if (Element.SecurityLevel == SecurityLevel.CheckEverything)
			{
                typeGroup.AddRadioButtonsBool("Check security", "Yes", "No", false).Get(() => Element.CheckSecurity).Set(v => Element.CheckSecurity = v);
				typeGroup.AddLabel("If there are no other errors, the Modeler checks per " +
				"user role whether forms that are accessible for a certain role only refer " +
				"to attributes and associations that are accessible for that same role. " +
				"This assumes that each user role is independent and that users do not need " +
				"two or more roles to access functionality in your application.").IndentControlMargin();
			}

			// With CheckNothing there are no tabs at all. The file access tab, which holds both
			// the file and image rule editors, is added only at CheckEverything.
			if (Element.SecurityLevel != SecurityLevel.CheckNothing)
			{
			    typeGroup.AddFormControl("Project status", new SecurityStatusEditController()).Get(() => Element.IsComplete());
			    var tab = form.AddTabControl();
				var reportPage = tab.AddTabPage("Module status");

				// The caption includes the level name, and the grid reads moduleStatusReports
				// through the lambda.
				reportPage.AddGrid("Status overview " + Element.SecurityLevel, () => moduleStatusReports, InitGrid, 400);

				userRoleProperties.CollectProperties(tab.AddTabPage("User roles"));
				adminProperties.CollectProperties(tab.AddTabPage("Administrator"));
				anonymousProperties.CollectProperties(tab.AddTabPage("Anonymous users"));
                passwordPolicyTab.CollectProperties(tab.AddTabPage("Password Policy"));
                if (Element.SecurityLevel == SecurityLevel.CheckEverything)
				{
					var fileTab = tab.AddTabPage("File access");
					fileDocumentAccessTab.CollectProperties(fileTab);
					imageAccessTab.CollectProperties(fileTab);
				}
			}
		}

		public override bool BeforeCommit()
		{
			// Always returns true, so committing is never blocked here.
			Element.ApplyAccessRules();
			Project.RaiseStructureChanged();
			return true;
		}

		void UpdateReports()
		{
			moduleStatusReports.Clear();
			// The identifiers needing module roles are computed once per refresh and shared by
			// every module's report.
			var publicIds = Element.GetProject().CollectUsages().IdsThatNeedModuleRoles;
			foreach (var module in Element.GetProject().UserModules)
			{
				var report = new ModuleStatusReport(module, publicIds);
				// Only modules with at least one incomplete plugin are listed, so the grid is
				// empty once all modules are complete.
				if (!report.AllPlugingsConfigured)
				{
					moduleStatusReports.Add(report);
				}
			}
		}

		void InitGrid(GridConfig<ModuleStatusReport> config)
		{
			config.FullRowSelect = false;
			config.AddTextColumn("Module", 20, r => r.Module.Name);
			// One column per registered plugin. Each lambda captures its own loop variable, so
			// every column queries its own plugin.
			var plugins = ModuleSecurityPluginRegistry.Instance.Plugins.ToList();
			foreach (var plugin in plugins)
			{
				// Incomplete cells show yellow and complete cells show white.
				config.AddTextColumn(plugin.Name, 20, r => r.GetStatus(plugin)).BackColor(r => r.GetColor(plugin));
			}
			config.AddToolEditButton(EditModuleSecurity).DefaultButton().Caption("Edit module security");
		}

		void EditModuleSecurity(ModuleStatusReport report)
		{
			// The reports are recomputed after editing so the grid reflects the new module
			// security.
			report.Module.ModuleSecurity.Edit();
			UpdateReports();
		}
	}

	/// <summary>
	/// Captures, per registered plugin, whether a module's security is configured at the moment the
	/// report is built. Later changes need a new report.
	/// </summary>
	class ModuleStatusReport
	{
		readonly IModule module;
		readonly Dictionary<IModuleSecurityPlugin, bool> pluginConfigured;

		public ModuleStatusReport(IModule module, HashSet<IIdentifier> publicIds)
		{
			this.module = module;
			pluginConfigured = new Dictionary<IModuleSecurityPlugin, bool>();
			foreach (var plugin in ModuleSecurityPluginRegistry.Instance.Plugins)
			{
				// A plugin that is not shown for the project's current security level counts as
				// configured, whatever IsConfigured would return.
				var configured = !plugin.Show(module, module.GetProject().Security.SecurityLevel) || plugin.IsConfigured(module, publicIds);
				pluginConfigured[plugin] = configured;
			}
		}

		public IModule Module
		{
			get { return module; }
		}

		public bool AllPlugingsConfigured
		{
			// All returns true for an empty dictionary, so with no registered plugins no module is
			// reported.
			get { return pluginConfigured.All(p => p.Value); }
		}

		public bool PluginConfigured(IModuleSecurityPlugin plugin)
		{
			// Throws KeyNotFoundException for a plugin that was not registered when the report was
			// built.
			return pluginConfigured[plugin];
		}

		public string GetStatus(IModuleSecurityPlugin plugin)
		{
			return PluginConfigured(plugin) ? "Complete" : "Incomplete";
		}

		public Color GetColor(IModuleSecurityPlugin plugin)
		{
			return PluginConfigured(plugin) ? Color.White : Color.Yellow;
		}
	}
}
