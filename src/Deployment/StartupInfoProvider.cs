/*
 * Builds the StartupInfo the runtime is started with, from the project's active configuration and
 * its security settings. GetStartupInfo fills the Configuration dictionary in a fixed order:
 * database and URL keys first, then custom settings, then certificate lists, then scheduled-event
 * keys. It also fills Constants with each module constant's configured value, or its default when
 * none is configured. AddCertificateSettings takes a selector, GetFilePath or GetPassword, that
 * turns each matching certificate into one entry of a comma-separated value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Zenranix.M2EE;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.ScheduledEvents;
using Zenranix.Modeler.Settings;

namespace Zenranix.Modeler.Deployment
{
  public class StartupInfoProvider
  {
    readonly IProject project;
    readonly bool includeExperimentalFeatures;
    readonly LogLevel logLevel;

    public StartupInfoProvider(IProject project, bool includeExperimentalFeatures, LogLevel logLevel)
    {
      this.logLevel                   = logLevel;
      this.includeExperimentalFeatures = includeExperimentalFeatures;
      this.project                    = project;
    }

    public StartupInfo GetStartupInfo()
    {
      var settings = project.Settings.ActiveConfiguration;
      var security = project.Security;

      var isHsqlDb = settings.DatabaseType == DatabaseType.Hsqldb;
      // The value is "*" when experimental features are on or the runtime port is not limited to
      // local access, and an empty string otherwise.
      var applicationRootUrl = includeExperimentalFeatures || !settings.RuntimePortOnlyLocal
        ? "*"
        : "";

      // No admin password is passed when the security level is CheckNothing.
      var startupInfo = new StartupInfo(Locations.RuntimeDir, settings.RuntimePortNumber, applicationRootUrl, project.DeploymentDir)
      {
        AskToSyncDatabase               = true,
        AutoSubscribeLogLevel           = logLevel,
        ShowBrowseBuiltInDatabaseButton = isHsqlDb,
        AdminPassword = security.SecurityLevel == SecurityLevel.CheckNothing ? null : security.AdminPassword
      };
      startupInfo.Configuration.Add("DatabaseName", settings.DatabaseName);
      startupInfo.Configuration.Add("DatabasePassword", settings.DatabasePassword);
      // A DatabaseType of Hsqldb, for example, is stored as "HSQLDB".
      startupInfo.Configuration.Add("DatabaseType", settings.DatabaseType.ToString().ToUpperInvariant());
      startupInfo.Configuration.Add("DatabaseHost", settings.DatabaseUrl);
      startupInfo.Configuration.Add("DatabaseUserName", settings.DatabaseUserName);
      startupInfo.Configuration.Add("DatabaseUseIntegratedSecurity", settings.DatabaseUseIntegratedSecurity.ToString());
      startupInfo.Configuration.Add("ApplicationRootUrl", settings.ApplicationRootUrl);

      // Custom settings are written with the indexer after the fixed keys, so a custom setting
      // named like a fixed key replaces that key's value instead of adding a second entry.
      foreach (var setting in settings.CustomSettings)
        startupInfo.Configuration[setting.Name] = setting.Value;

      // Certificate settings are only added when they are defined
      AddCertificateSettings(startupInfo.Configuration, CertificateType.Authority, "CACertificates",           GetFilePath);
      // Both client calls select the same certificates in the same order, so the Nth path in
      // ClientCertificates lines up with the Nth entry in ClientCertificatePasswords.
      AddCertificateSettings(startupInfo.Configuration, CertificateType.Client,    "ClientCertificates",       GetFilePath);
      AddCertificateSettings(startupInfo.Configuration, CertificateType.Client,    "ClientCertificatePasswords", GetPassword);

      foreach (var module in project.GetModules(Projects.ModuleCategory.SystemAndUser))
      {
        foreach (var constant in module.GetDocuments<Constant>(false))
        {
          // A configuration-specific value is matched by resolving its ConstantId to the constant;
          // without a match, the constant's DefaultValue is used.
          var value = settings.ConstantValues.FirstOrDefault(v => v.ConstantId.Resolve(v).Equals(constant));
          var constantValue = value == null ? constant.DefaultValue : value.Value;
          startupInfo.Constants.Add(constant.Identifier.ToString(), constantValue);
        }
      }

      var activeScheduledEvents = project.GetDocuments<ScheduledEvent>().Where(se => se.Enabled).ToList();
      // With enabled events whose identifiers are A and B, this gives "Specified" plus
      // MyScheduledEvents set to "A,B". With none enabled it gives "None" and adds no
      // MyScheduledEvents key.
      startupInfo.Configuration.Add("ScheduledEventExecution", activeScheduledEvents.Any() ? "Specified" : "None");
      if (activeScheduledEvents.Any())
      {
        var activeScheduledEventIdentifiers = activeScheduledEvents.Select(se => se.Identifier.ToString());
        startupInfo.Configuration.Add("MyScheduledEvents", string.Join(",", activeScheduledEventIdentifiers));
      }

      return startupInfo;
    }

    private void AddCertificateSettings(Dictionary<string, string> configuration, CertificateType certificateType, string key,
                                                   Func<ICertificate, string> certificateSelectMethod)
    {
      var certificates = project.Settings.Certificates
        .Where(c => c.Type == certificateType)
        .ToList();

      if (certificates.Any())
      {
        // An existing value is kept and the certificate entries are appended after a comma: a
        // custom setting "x.pem" plus one certificate path p gives "x.pem,p". A blank or missing
        // value is simply replaced.
        var setting = configuration.ContainsKey(key) ? configuration[key] : "";
        if (!string.IsNullOrWhiteSpace(setting))
          setting += ",";

        configuration[key] = setting + string.Join(",", certificates.Select(certificateSelectMethod));
      }
    }

    private string GetFilePath(ICertificate certificate)
    {
      // Certificates are referenced by thumbprint, under the model/certificates folder of the
      // deployment directory.
      return Path.Combine(project.DeploymentDir, "model", "certificates", certificate.GetCertificate().Thumbprint);
    }

    private string GetPassword(ICertificate certificate)
    {
      return "1";
    }
  }
}
