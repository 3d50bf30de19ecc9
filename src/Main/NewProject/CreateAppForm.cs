/*
 * Defines the settings page of the new-app wizard and the wizard's button rules.
 * CreateAppSettingsForm holds the choices the page edits: default language, project type, disk
 * location and one configuration per registered plugin, whose controls are appended after its own.
 * It listens to the app name on the first page and keeps the suggested project folder name in step
 * with that name and the project type.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.WindowsShell;

namespace Zenranix.Modeler.Main.NewProject
{
		/// <summary>
		/// Defines page 2 of the New Application wizard.
		/// </summary>
		public class CreateAppSettingsForm : IFinalWizardForm
		{
				private readonly IList<INewProjectConfiguration> configurations;

				public CreateAppSettingsForm(CreateAppForm createAppForm, ISprintrProject sprintrProject, bool forceTeamserver)
				{
						CreateAppForm = createAppForm;
						SprintrProject = sprintrProject;
						ForceTeamserver = forceTeamserver;
						// Local is chosen only when experimental features and the local-projects
						// setting are both on; otherwise the project type starts as Sprintr.
						ProjectType = ModelerGui.Instance.IncludeExperimentalFeatures && ModelerGui.Instance.Settings.NewProjectsLocal
								? ProjectType.Local
								: ProjectType.Sprintr;
						ProjectDirFormPart = new ProjectDirectoryFormPart("");
						DefaultLanguage = Zenranix.Modeler.Texts.Language.FromCode("en_US");


						// Each plugin creates its configuration once here; the same list is reused
						// by CollectControls and exposed through Configurations.
						configurations = PluginBase<NewProjectFormPluginRegistry>.Instance.Plugins.Select(p => p.CreateConfiguration()).ToList();

						createAppForm.AppNameChanged += UpdateSuggestedProjectName;
						// The explicit call seeds the suggestion before the user changes the app
						// name.
						UpdateSuggestedProjectName();
				}

				private CreateAppForm CreateAppForm { get; set; }
				public ISprintrProject SprintrProject { get; private set; }
				public bool ForceTeamserver { get; private set; }
				public ProjectDirectoryFormPart ProjectDirFormPart { get; private set; }

				public IList<INewProjectConfiguration> Configurations
				{
						get { return configurations; }
				}

				public ProjectType ProjectType { get; private set; }

				public string ProjectDirectory
				{
						get { return ProjectDirFormPart.ProjectDirectory; }
				}

				public Language DefaultLanguage { get; private set; }

				public string Title
				{
						get { return "App Settings"; }
				}

				public void Activated()
				{
				}

				public void CollectControls(IGroup grp, WizardFormSpec controller)
				{
						GroupBoxSpec languageGroup = grp.AddGroupBox("Language");
						languageGroup.AddComboBox(
								"Default language",
								Language.PredefinedLanguages,
								l => l.Description
								).Get(() => DefaultLanguage).Set(v => DefaultLanguage = v)
								.Validate(() => DefaultLanguage == null
										? new Validation(ValidationType.Error, "No default language selected.")
										: null);
						languageGroup.AddLabel(
								"The default language is the language of the end-user interface. You can always add other languages later on.")
								.IndentControlMargin();

						// When ForceTeamserver is set the choice is hidden and ProjectType keeps
						// the value set in the constructor.
						if (!ForceTeamserver)
						{
								GroupBoxSpec teamServerGroup = grp.AddGroupBox("Team Server");
								teamServerGroup.AddRadioButtonsBool(
										"Enable Team Server",
										"Yes",
										"No",
										false
										).Get(() => ProjectType == ProjectType.Sprintr)
										.Set(v =>
												{
														ProjectType = v ? ProjectType.Sprintr : ProjectType.Local;
														// Switching type re-derives the suggested name,
														// since only Sprintr projects get the -main suffix.
														UpdateSuggestedProjectName();
												});
								teamServerGroup.AddLabel(
										"Team Server projects offer version control and collaboration."
										).IndentControlMargin();
								teamServerGroup.AddLinkLabel(
										"Frequently asked questions about the Team Server",
										() => HelpUtil.OpenHelpPage("Team+Server+FAQ")
										).IndentControlMargin();
						}

						ProjectDirFormPart.CollectControls(grp.AddGroupBox("Disk location"));

						foreach (var configuration in configurations)
						{
								configuration.CollectControls(grp);
						}
				}

				private void UpdateSuggestedProjectName()
				{
						// A blank or whitespace-only app name falls back to App; e.g. an app name
						// of " Shop " gives Shop-main for Sprintr projects and Shop for local
						// ones.
						string name = CreateAppForm.AppName.Trim() == "" ? "App" : CreateAppForm.AppName.Trim();
						if (ProjectType == ProjectType.Sprintr)
						{
								name += "-main";
						}
						ProjectDirFormPart.SetSuggestedProjectName(name);
				}

				public bool PressOk()
				{
						return true;
				}
		}

		/// <summary>
		/// Controls the create project wizard.
		/// </summary>
		public class CreateAppWizard : WizardFormSpec
		{
				public override string HelpPageName
				{
						get { return "New+Project+Dialog"; }
				}

				protected override string NextCaption
				{
						get { return "&Change Settings"; }
				}

				protected override string FinishCaption
				{
						get { return "Create &App"; }
				}

				/// <summary>
				/// Back shows once any page is in the inherited history, and Next only while that
				/// history is empty, so the wizard advances at most one page.
				/// </summary>
				protected override bool HasBackButton
				{
						get { return history.Count > 0; }
				}

				protected override bool HasNextButton
				{
						get { return history.Count < 1; }
				}
		}
}
