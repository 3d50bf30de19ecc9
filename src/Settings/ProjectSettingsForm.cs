/*
 * Builds the project settings editor as a tabbed form spec. Each control is bound to the settings
 * object through Get and Set lambdas that read and write its properties. Configuration editing
 * goes to a separate form part, created in the constructor, which also decides whether a commit
 * may go ahead. The Model tab first lets registered plugin providers add controls, then binds the
 * lifecycle microflows, time zones, hashing and session options. The language and certificate tabs
 * use grids whose toolbar callbacks open dialogs and change the settings' collections.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.UIFramework.Specs;
using Zenranix.Modeler.Utility.UIFramework.Specs.GridSpecs;

namespace Zenranix.Modeler.Settings
{
    internal class ProjectSettingsForm : OldDocumentObjectForm<IProjectSettings>
    {
        /// <summary>
        /// The same instance that collects the Configurations tab's controls is later asked in
        /// BeforeCommit, so it must live as long as the form.
        /// </summary>
        private readonly ConfigurationsFormPart configurationsFormPart;

        public ProjectSettingsForm(IProjectSettings settings)
            : base(settings)
        {
            configurationsFormPart = new ConfigurationsFormPart(settings);
        }

        public override void CollectControls(FormSpec form)
        {
            // Shared margin for the form; the explanatory labels on the Model tab are indented to
            // it through IndentControlMargin.
            form.ControlMargin = 150;
            var page = form.AddTabControl();

            // The Configurations tab is filled by the form part rather than by this class, so its
            // controls and checks live there.
            configurationsFormPart.CollectControls(page.AddTabPage("Configurations"));
            CollectModelControls(page.AddTabPage("Model"));
            CollectConventionsControls(page.AddTabPage("Conventions"));
            CollectLanguagesControls(page.AddTabPage("Languages"));
            CollectCertificatesControls(page.AddTabPage("Certificates"));
        }

        private void CollectConventionsControls(IGroup group)
        {
            group.AddGroupBox("Microflows").AddCheckBox("Suggest lower-case variable names in microflows").Get(() => Element.LowerCaseMicroflowVariables).Set(v => Element.LowerCaseMicroflowVariables = v);
        }

        private void CollectModelControls(IGroup group)
        {
            // Plugin providers get the settings and the group before any built-in control is added
            // to this tab.
            foreach (var provider in PluginBase<ProjectSettingsPartProviderRegistry>.Instance.Providers)
                provider.CollectControls(Element, group);

            // Each selector stores a microflow identifier. Its callback limits the choice by
            // return type: Boolean for after startup, Void for before shutdown and String for
            // health check, all with no parameters.
            group.AddIdentifierSelector<MicroflowIdentifier, IMicroflow>(Element, "After startup", OnSelectAfterStartupMicroflow).Get(() => Element.AfterStartupMicroflowId).Set(v => Element.AfterStartupMicroflowId = v);
            group.AddIdentifierSelector<MicroflowIdentifier, IMicroflow>(Element, "Before shutdown", OnSelectBeforeShutDownMicroflow).Get(() => Element.BeforeShutdownMicroflowId).Set(v => Element.BeforeShutdownMicroflowId = v);
            group.AddIdentifierSelector<MicroflowIdentifier, IMicroflow>(Element, "Health check", OnSelectHealthCheckMicroflow).Get(() => Element.HealthCheckMicroflowId).Set(v => Element.HealthCheckMicroflowId= v);

            group.AddComboBoxEnum<FirstDayOfWeekEnum>("First day of the week").Get(() => Element.FirstDayOfWeek).Set(v => Element.FirstDayOfWeek = v);
            // The combo works on time zone objects while the settings hold only a code: Get looks
            // the code up through TimeZones.Get, and Set writes back v.Code. This list includes a
            // none entry, and the scheduled event list below uses AllWithUTC instead.
            group.AddComboBox("Default time zone", TimeZones.AllWithNone, t => t.Description).Get(() => TimeZones.Get(Element.DefaultTimeZoneCode)).Set(v => Element.DefaultTimeZoneCode = v.Code);
            group.AddLabel("NOTE: Existing users without a time zone setting will be assigned this time zone when starting the application. The default time zone is also used for new users.").IndentControlMargin();
            group.AddComboBox("Scheduled event time zone", TimeZones.AllWithUTC, t => t.Description).Get(() => TimeZones.Get(Element.ScheduledEventTimeZoneCode)).Set(v => Element.ScheduledEventTimeZoneCode = v.Code);
            // Only the hash algorithms in ProjectSettings.AllowedHashAlgorithmTypes are offered,
            // each captioned through EnumUtil.
            group.AddComboBox("Hash algorithm", ProjectSettings.AllowedHashAlgorithmTypes, EnumUtil.GetCaption<HashAlgorithmType>).Get(() => Element.HashAlgorithm).Set(v => Element.HashAlgorithm = v);
            group.AddRadioButtonsBool("Multiple sessions per user", "Yes", "No").Get(() => Element.AllowUserMultipleSessions).Set(v => Element.AllowUserMultipleSessions = v);
            group.AddLabel("If this option is enabled, users can sign in multiple times through different clients (e.g. desktop browser and tablet). NOTE: In production this only works with licenses based on concurrent users.").IndentControlMargin();
        }

        private Option<IMicroflow> OnSelectAfterStartupMicroflow(IMicroflow current)
        {
            return SelectMicroflow(current, new List<NameAndType>(), DataType.Boolean);
        }

        private Option<IMicroflow> OnSelectBeforeShutDownMicroflow(IMicroflow current)
        {
            return SelectMicroflow(current, new List<NameAndType>(), DataType.Void);
        }
        private Option<IMicroflow> OnSelectHealthCheckMicroflow(IMicroflow current)
        {
            return SelectMicroflow(current, new List<NameAndType>(), DataType.String);
        }

        private Option<IMicroflow> SelectMicroflow(IMicroflow microflow, IEnumerable<NameAndType> parameters, DataType returnType)
        {
            // Passes the settings as context and searches both system and user modules, returning
            // whatever Option the shared selector yields.
            return CommonSelectors.SelectMicroflow(Element, microflow, parameters, returnType, ModuleCategory.SystemAndUser);
        }

        private void CollectLanguagesControls(IGroup group)
        {
            // The stored default language is a code, resolved to a Language through
            // FindLanguageByCode for display; choosing a language writes back only its code.
            group.AddComboBox("Default language", Element.Languages, l => l.Description).Get(() => Element.FindLanguageByCode(Element.DefaultLanguageCode)).Set(v => Element.DefaultLanguageCode = v.Code);
            group.AddGrid("Languages", () => Element.Languages, InitLanguagesGrid, 160).Resizable(true);
        }

        private void InitLanguagesGrid(GridConfig<Language> config)
        {
            config.AddTextColumn("Description", 100, l => l.DescriptionAndDefault);
            // The default language always shows Yes, whatever its own CheckCompleteness flag says.
            config.AddTextColumn("Check completeness", 50, l => l.CheckCompleteness || l.IsDefault ? "Yes" : "No");
            config.AddTextColumn("Date formatting", 50, l => l.HasCustomDateAndOrTimeFormatting() ? "Custom" : "Default");

            config.AddToolAddButton(AddLanguage);
            config.AddToolEditButton(EditLanguage);
            config.AddToolRemoveButton(RemoveLanguage);
        }

        /// <summary>
        /// Returns null when the dialog is not confirmed. Otherwise the chosen language is added to
        /// the settings before it is handed back to the grid.
        /// </summary>
        private Language AddLanguage()
        {
            Language language = null;
            using (var form = new AddLanguageForm())
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    language = form.GetSelectedLanguage(Element);
                    Element.AddLanguage(language);
                }
                return language;
            }
        }

        /// <summary>
        /// The edit form changes the language object directly, so the dialog result is not needed.
        /// </summary>
        private static void EditLanguage(Language language)
        {
            using (var form = new FormsForm("Edit Language", new EditLanguageForm(language)))
                form.ShowDialog();
        }

        private void RemoveLanguage(Language language)
        {
            // A language whose code equals the default code is not removed; an error is shown
            // instead, so the default code keeps matching a language in the list.
            if (language.Code == Element.DefaultLanguageCode)
            {
                Utility.Dialogs.Error("The default language cannot be deleted. If you want to delete this language, make another language the default language first.");
                return;
            }
            Element.RemoveLanguage(language);
        }

        private void CollectCertificatesControls(IGroup group)
        {
            group.AddLabel("Certificates are used to connect to web services over HTTPS. Certificates you add here are only used when running locally from the Modeler or from Eclipse.");
            group.AddGrid("Certificates", () => Element.Certificates, InitCertificatesGrid, 160).Resizable(true);
        }

        private void InitCertificatesGrid(GridConfig<ICertificate> config)
        {
            config.AddToolAddManyButton(ImportCertificates).Caption("Import...");
            config.AddToolEditButton(c => c.DisplayCertificate()).Caption("View details...");
            // Deleting goes straight to RemoveCertificate, with no check or confirmation here.
            config.AddToolDeleteButton(Element.RemoveCertificate);
            config.AddTextColumn("Type", 10, c => c.Type.ToString());
            config.AddTextColumn("Issuer", 10, c => c.Issuer);
            config.AddTextColumn("Subject", 10, c => c.Subject);
            config.AddTextColumn("Valid", 10, c => c.ValidPeriod);
        }

        private IEnumerable<Certificate> ImportCertificates()
        {
            // ToList makes the sequence from the dialog be enumerated once, so the same
            // certificates are both added and returned; an empty selection adds nothing and
            // returns an empty list.
            var certificates = Certificate.OpenWithDialog(Element).ToList();
            foreach (var certificate in certificates)
                Element.AddCertificate(certificate);
            return certificates;
        }

        /// <summary>
        /// Only the configurations part decides whether the commit goes ahead; no other tab is
        /// checked here.
        /// </summary>
        public override bool BeforeCommit()
        {
            return configurationsFormPart.BeforeCommit();
        }
    }
}
