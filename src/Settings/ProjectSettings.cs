/*
 * Holds the project-wide settings: password hash algorithm, startup, shutdown and health check
 * microflows, languages, time zones, server configurations, certificates and runtime flags. Most
 * values sit in UndoAware wrappers owned by this document, and lists are exposed twice: a
 * protected Db property for the model store and a public read-only view, so callers change them
 * only through the Add, Remove and Clear methods. Check validates the settings parts, the hash
 * choice, language codes, the signatures of the chosen microflows, the active configuration and
 * each certificate. ActiveConfiguration and ActiveLanguage are plain in-memory selections with no
 * ModelProperty attribute and are not undo-aware.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.ConversionWizard;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Settings
{
    [ModelClass("Settings", "ProjectSettings")]
    internal class ProjectSettings : ProjectDocument, IProjectSettings
    {
        public const HashAlgorithmType DEFAULT_HASH_ALGORITHM = HashAlgorithmType.BCrypt;
        private readonly UndoAware<HashAlgorithmType> _hashAlgorithm;
        private readonly UndoAware<MicroflowIdentifier> _afterStartUpMicroFlowId;
        private readonly UndoAware<MicroflowIdentifier> _beforeShutDownMicroFlowId;
        private readonly UndoAware<MicroflowIdentifier> _healthCheckMicroflowId;
        private readonly UndoAwareList<Language> languages;
        private readonly UndoAware<string> _defaultLanguageCode;
        private readonly UndoAware<FirstDayOfWeekEnum> _firstDayOfWeek;
        private readonly UndoAware<string> _defaultTimeZoneCode;
        private readonly UndoAwareList<ProjectSettingsPart> settingsParts;
        private readonly UndoAware<string> _scheduledEventTimeZoneCode;
        private readonly UndoAwareList<IServerConfiguration> configurations;
        /// <summary>
        /// The four algorithms that may be chosen; the two in the discouraged subset only raise a
        /// warning in Check, not an error.
        /// </summary>
        public static readonly IEnumerable<HashAlgorithmType> AllowedHashAlgorithmTypes = ListUtil.New(HashAlgorithmType.BCrypt, HashAlgorithmType.SSHA256, HashAlgorithmType.SHA256, HashAlgorithmType.MD5);
        private static readonly IEnumerable<HashAlgorithmType> DiscouragedHashAlgorithmTypes = ListUtil.New(HashAlgorithmType.SHA256, HashAlgorithmType.MD5);
        private readonly UndoAwareList<ICertificate> certificates;
        private readonly UndoAware<bool> _allowUserMultipleSessions;
        private readonly UndoAware<bool> _lowerCaseMicroflowVariables;

        public ProjectSettings(IProject container) : base(container)
        {
            _hashAlgorithm = new UndoAware<HashAlgorithmType>(this, DEFAULT_HASH_ALGORITHM);
            _afterStartUpMicroFlowId = new UndoAware<MicroflowIdentifier>(this, null);
            _beforeShutDownMicroFlowId = new UndoAware<MicroflowIdentifier>(this, null);
            _healthCheckMicroflowId = new UndoAware<MicroflowIdentifier>(this, null);
            languages = new UndoAwareList<Language>(this);
            // Starting with one language means fresh settings pass the at-least-one-language check
            // in Check.
            languages.Add(new Language(this, "en_US", "English, United States"));
            _defaultLanguageCode = new UndoAware<string>(this, "");
            // One part is created per provider registered at construction time; providers
            // registered later get no part in this instance.
            settingsParts = new UndoAwareList<ProjectSettingsPart>(this, ProjectSettingsPartProviderRegistry.Instance.Providers.Select(p=>p.CreatePart(this)));
            // Configurations start empty, so ActiveConfiguration throws and Check reports an error
            // until one is added.
            configurations = new UndoAwareList<IServerConfiguration>(this);
            certificates = new UndoAwareList<ICertificate>(this);
            _firstDayOfWeek = new UndoAware<FirstDayOfWeekEnum>(this, FirstDayOfWeekEnum.Default);
            _defaultTimeZoneCode = new UndoAware<string>(this, "");
            _scheduledEventTimeZoneCode = new UndoAware<string>(this, "Etc/UTC");
            _allowUserMultipleSessions = new UndoAware<bool>(this, false);
            _lowerCaseMicroflowVariables = new UndoAware<bool>(this, false);
        }

        [ModelProperty("HashAlgorithm", RetentionType.RuntimeInterface)]
        public HashAlgorithmType HashAlgorithm
        {
            get { return _hashAlgorithm.Value; }
            set { _hashAlgorithm.Value = value; }
        }

        /// <summary>
        /// These two are plain auto-properties, so unlike the UndoAware-backed settings their
        /// changes go through no undo wrapper.
        /// </summary>
        [ModelProperty("ConversionState", RetentionType.MxId)]
        public ConversionState ConversionState { get; set; }

        [ModelProperty("SkipJarAnalyzerStep", RetentionType.MxId)]
        public bool SkipJarAnalyzerStep { get; set; }

        [ModelProperty("AfterStartupMicroflow", RetentionType.RuntimeInterface)]
        public MicroflowIdentifier AfterStartupMicroflowId
        {
            get { return _afterStartUpMicroFlowId.Value; }
            set { _afterStartUpMicroFlowId.Value = value; }
        }

        [ModelProperty("BeforeShutdownMicroflow", RetentionType.RuntimeInterface)]
        public MicroflowIdentifier BeforeShutdownMicroflowId
        {
            get { return _beforeShutDownMicroFlowId.Value; }
            set { _beforeShutDownMicroFlowId.Value = value; }
        }

        [ModelProperty("HealthCheckMicroflow", RetentionType.RuntimeInterface)]
        public MicroflowIdentifier HealthCheckMicroflowId
        {
            get { return _healthCheckMicroflowId.Value; }
            set { _healthCheckMicroflowId.Value = value; }
        }

        /// <summary>
        /// The mutable list is exposed only to the model store and marked mergeable; other callers
        /// use Languages.
        /// </summary>
        [ModelProperty("Languages", RetentionType.RuntimeInterface, Mergeable = true)]
        protected UndoAwareList<Language> DbLanguages
        {
            get { return languages; }
        }

        public ReadOnlyList<Language> Languages
        {
            get { return languages.ReadOnly(); }
        }

        [ModelProperty("DefaultLanguageCode", RetentionType.RuntimeInterface)]
        public string DefaultLanguageCode
        {
            get { return _defaultLanguageCode.Value; }
            set { _defaultLanguageCode.Value = value; }
        }

        /// <summary>
        /// Stored under the "Theme" name; the protected setter keeps outside code from assigning
        /// it.
        /// </summary>
        [ModelProperty("Theme", default(RetentionType))]
        public string OldTheme { get; protected set; }

        [ModelProperty("FirstDayOfWeek", RetentionType.RuntimeInterface)]
        public FirstDayOfWeekEnum FirstDayOfWeek
        {
            get { return _firstDayOfWeek.Value; }
            // Unlike most setters here, this one runs the assignment inside UndoManager.PropDo
            // with a readable label for the step.
            set { UndoManager.PropDo(this, "first day of the week", () => _firstDayOfWeek.Value = value); }
        }

        [ModelProperty("DefaultTimeZoneCode", RetentionType.RuntimeInterface)]
        public string DefaultTimeZoneCode
        {
            get { return _defaultTimeZoneCode.Value; }
            set { UndoManager.PropDo(this, "default time zone", () => _defaultTimeZoneCode.Value = value); }
        }

        [ModelProperty("Settings", RetentionType.RuntimeInterface)]
        public UndoAwareList<ProjectSettingsPart> SettingsParts
        {
            get { return settingsParts; }
        }

        [ModelProperty("ScheduledEventTimeZoneCode", RetentionType.RuntimeInterface)]
        public string ScheduledEventTimeZoneCode
        {
            get { return _scheduledEventTimeZoneCode.Value; }
            set { _scheduledEventTimeZoneCode.Value = value; }
        }

        [ModelProperty("Configurations", RetentionType.MxId, Mergeable = true)]
        protected UndoAwareList<IServerConfiguration> DbConfigurations
        {
            get { return configurations; }
        }

        public ReadOnlyList<IServerConfiguration> Configurations
        {
            get { return configurations.ReadOnly(); }
        }

        public IEnumerable<IServerConfiguration> ConfigurationsSorted
        {
            // Sorted by name again on each enumeration; the stored order of configurations is left
            // unchanged.
            get { return configurations.OrderBy(c => c.Name); }
        }

        [ModelProperty("Certificates", RetentionType.MxId, Mergeable = true)]
        protected UndoAwareList<ICertificate> DbCertificates
        {
            get { return certificates; }
        }

        public ReadOnlyList<ICertificate> Certificates
        {
            get { return certificates.ReadOnly(); }
        }

        [ModelProperty("AllowUserMultipleSessions", RetentionType.RuntimeInterface)]
        public bool AllowUserMultipleSessions
        {
            get { return _allowUserMultipleSessions.Value; }
            set { _allowUserMultipleSessions.Value = value; }
        }

        [ModelProperty("LowerCaseMicroflowVariables", RetentionType.MxId)]
        public bool LowerCaseMicroflowVariables
        {
            get { return _lowerCaseMicroflowVariables.Value; }
            set { _lowerCaseMicroflowVariables.Value = value; }
        }

        /// <summary>
        /// Cached selection of the active configuration, not persisted.
        /// </summary>
        private IServerConfiguration activeConfiguration;

        public IServerConfiguration ActiveConfiguration
        {
            get
            {
                // A null cache falls back to the first configuration, so setting the property to
                // null makes the next read pick the first entry again; an empty list throws
                // InvalidOperationException.
                if (activeConfiguration == null)
                {
                    if (configurations.Count == 0)
                        throw new InvalidOperationException();
                    activeConfiguration = configurations[0];
                }

                return activeConfiguration;
            }
            set
            {
                activeConfiguration = value;
            }
        }
        public Language ActiveLanguage { get; set; }

        public override void CollectUsages(Usages usages)
        {
            // Usages come from the three lifecycle microflow references, then from each
            // configuration in turn.
            usages.AddUsage(this, AfterStartupMicroflowId);
            usages.AddUsage(this, BeforeShutdownMicroflowId);
            usages.AddUsage(this, HealthCheckMicroflowId);
            foreach (IServerConfiguration config in configurations)
                config.CollectUsages(usages);
        }

        public void Check(Problems problems)
        {
            foreach (ProjectSettingsPart part in settingsParts)
                part.Check(problems);

            if (DiscouragedHashAlgorithmTypes.Contains(HashAlgorithm))
                problems.AddWarning("The selected hash algorithm '{0}' is not recommended, please select a different one.", HashAlgorithm).At(this);

            // Groups languages by code, giving one error per duplicated code; for example two
            // entries with code en_US give a single error naming the first one's description.
            foreach (var kvp in languages.DuplicatesAsDictionary(l => l.Code))
                problems.AddError("Duplicate language '{0}'.", kvp.Value.First().Description).At(this);

            if (AfterStartupMicroflowId != null)
            {
                // An after-startup microflow must take no parameters and return a Boolean.
                IMicroflow microflow = AfterStartupMicroflowId.Resolve(this);
                if (microflow.GetParameters().Any())
                    problems.AddError("After startup microflow cannot have any parameters.").At(microflow).At(this);

                DataType type = microflow.ReturnType;
                if (!type.IsBoolean)
                    problems.AddError("After startup microflow should return a boolean.").At(microflow).At(this);
            }
            if (BeforeShutdownMicroflowId != null)
            {
                // A before-shutdown microflow must take no parameters and return nothing.
                IMicroflow microflow = BeforeShutdownMicroflowId.Resolve(this);
                if (microflow.GetParameters().Any())
                    problems.AddError("Before shutdown microflow cannot have any parameters.").At(microflow).At(this);

                DataType type = microflow.ReturnType;
                if (!type.IsVoid)
                    problems.AddError("Before shutdown microflow should return nothing.").At(microflow).At(this);
            }
            if (HealthCheckMicroflowId != null)
            {
                // A health check microflow must take no parameters and return a String.
                IMicroflow microflow = HealthCheckMicroflowId.Resolve(this);
                if (microflow.GetParameters().Any())
                    problems.AddError("Health check microflow cannot have any parameters.").At(microflow).At(this);
                if (microflow.ReturnType.Kind != DataTypeKind.String)
                    problems.AddError("The return type of the health check microflow should be String.").At(microflow).At(this);
            }

            // The count test must come first because the ActiveConfiguration getter throws on an
            // empty list; only the active configuration is checked, not every configuration.
            if (configurations.Count == 0)
                problems.AddError("There must be at least one configuration.").At(this);
            else
                ActiveConfiguration.Check(problems);

            if (languages.Count == 0)
                problems.AddError("There must be at least one language.").At(this);

            foreach (ICertificate certificate in certificates)
                certificate.Check(problems);
        }

        public void AddConfiguration(IServerConfiguration configuration)
        {
            // Adds straight to the undo-aware list, without an UndoManager.Do step.
            configurations.Add(configuration);
        }

        public void RemoveConfiguration(IServerConfiguration config)
        {
            // Throws whenever exactly one configuration remains, even if the passed configuration
            // is not in the list, so a list with at least one entry never becomes empty through
            // this method.
            if (Configurations.Count == 1)
                throw new InvalidOperationException("You cannot delete the last configuration.");

            configurations.Remove(config);
        }

        public Language FindLanguageByCode(string code)
        {
            // Linear scan with case-sensitive, exact string comparison; the first match wins and
            // null means no language has that code.
            foreach (Language lang in Languages)
                if (lang.Code == code)
                    return lang;

            return null;
        }

        public void AddLanguage(Language language)
        {
            UndoManager.Do(this, "add language", () => languages.Add(language));

        }

        public void ClearLanguages()
        {
            // Removes every language, including the default one that RemoveLanguage protects;
            // Check then reports the missing-language error.
            UndoManager.Do(this, "clear languages", () => languages.Clear());
        }

        public void RemoveLanguage(Language language)
        {
            // The match is by code, so the language whose code equals DefaultLanguageCode is
            // silently kept.
            if (language.Code == DefaultLanguageCode)
                // The default language cannot be deleted
                return;

            // Removing the language and clearing ActiveLanguage in the same undo step keeps the
            // active selection from pointing at a language no longer in the list, and undo
            // restores both together.
            UndoManager.Do(this, "remove language", () =>
            {
                languages.Remove(language);
                if (ActiveLanguage == language)
                    ActiveLanguage = null;
            });
        }

        public void AddCertificate(ICertificate certificate)
        {
            // Certificate changes are wrapped in UndoManager.Do with a label, like the language
            // changes.
            UndoManager.Do(this, "add certificate", () => certificates.Add(certificate));
        }

        public void RemoveCertificate(ICertificate certificate)
        {
            UndoManager.Do(this, "remove certificate", () => certificates.Remove(certificate));
        }

        public override string GetHelpPageName()
        {
            return "Project+Settings";
        }
    }
}
