/*
 * Project-wide settings. They cover the hashing algorithm and conversion state; the startup,
 * shutdown and health check microflows; languages with a default code; first day of week and time
 * zones; and settings parts. They also hold server configurations with an active one,
 * certificates, and session and microflow-variable options. Languages, configurations and
 * certificates are exposed as ReadOnlyList and changed through the Add, Remove and Clear methods,
 * while SettingsParts is an UndoAwareList.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects.ConversionWizard;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Runtime;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Settings
{
    /// <summary>
    /// This is not a storage document in itself. It is stored in a document of type Zenranix.Core.Shared::Settings
    /// Many functions in i.e. core.dll depend on this interface
    /// </summary>
    public interface IProjectSettings : IDocument
    {
        HashAlgorithmType HashAlgorithm { get; set; }
        ConversionState ConversionState { get; set; }

        bool SkipJarAnalyzerStep { get; set; } // If true, the ConversionWizard skips the step JarAnalyzerStep

        MicroflowIdentifier AfterStartupMicroflowId { get; set; }
        MicroflowIdentifier BeforeShutdownMicroflowId { get; set; }
        MicroflowIdentifier HealthCheckMicroflowId { get; set; }

        ReadOnlyList<Language> Languages { get; }

        string DefaultLanguageCode { get; set; }
        string OldTheme { get; }
        FirstDayOfWeekEnum FirstDayOfWeek { get; set; }
        string DefaultTimeZoneCode { get; set; }

        /// <summary>
        /// Holds ProjectSettingsPart objects, the type that IProjectSettingsPartProvider.CreatePart
        /// returns for a settings container.
        /// </summary>
        UndoAwareList<ProjectSettingsPart> SettingsParts { get; }

        string ScheduledEventTimeZoneCode { get; set; }

        ReadOnlyList<IServerConfiguration> Configurations { get; }

        /// <summary>
        /// A separate IEnumerable of configurations; the implementation decides its order.
        /// </summary>
        IEnumerable<IServerConfiguration> ConfigurationsSorted { get; }

        ReadOnlyList<ICertificate> Certificates { get; }

        bool AllowUserMultipleSessions { get; set; }

        bool LowerCaseMicroflowVariables { get; set; }

        /// <summary>
        /// Marked NotNull, so this property must never be set to null, and callers may read it
        /// without a null check.
        /// </summary>
        [NotNull]
        IServerConfiguration ActiveConfiguration { get; set; }

        Language ActiveLanguage { get; set; }

        void AddConfiguration(IServerConfiguration configuration);

        void RemoveConfiguration(IServerConfiguration config);

        /// <summary>
        /// Looks up a Language by a code string, the same kind of value that DefaultLanguageCode
        /// stores.
        /// </summary>
        Language FindLanguageByCode(string code);

        void AddLanguage(Language language);

        void ClearLanguages();

        void RemoveLanguage(Language language);

        void AddCertificate(ICertificate certificate);
        void RemoveCertificate(ICertificate certificate);
    }
}
