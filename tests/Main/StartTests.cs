using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MxIDIntegration;
using Zenranix.Modeler.Tests.OnlineServices;

namespace Zenranix.Modeler.Tests.Main
{
    /// <summary>
    /// The README's start, `mono Modeler.exe (a saved project).mpr`, as a process of its own on the
    /// tests' display with a data folder of its own. The settings remember a sign-in, as an earlier
    /// session leaves them, so the start signs in without its dialog (no service answers the
    /// sign-in here, which the start passes over). The start's last log line comes after the main
    /// window's Shown handler, which hands the command line to ProjectOpener.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void TheStartOpensTheMainWindowAndTheProjectGivenOnTheCommandLine()
        {
            var project = MainWindow.SavedProject();
            var dataHome = Path.Combine(Path.GetDirectoryName(project), "data");
            Directory.CreateDirectory(Path.Combine(dataHome, "Zenranix"));
            Directory.CreateDirectory(ModelerSettingsManager.SettingsDir);
            var settings = ModelerSettingsManager.LoadSettings();
            settings.MxIDUserName = StandIn.UserName;
            settings.MxIDRememberPassword = true;
            settings.EncryptedPassword = CredentialProtection.Encrypt(StandIn.Password);
            ModelerSettingsManager.SaveSettings(settings);
            File.Copy(ModelerSettingsManager.SettingsFilePath, Path.Combine(dataHome, "Zenranix", "Settings.sqlite"));
            File.Delete(ModelerSettingsManager.SettingsFilePath);

            var start = new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\"", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Modeler.exe"), project)) { UseShellExecute = false };
            start.EnvironmentVariables["XDG_DATA_HOME"] = dataHome;
            using (var modeler = Process.Start(start))
            {
                var log = "";
                try
                {
                    for (var waited = 0; waited < 180 && !modeler.HasExited && !log.Contains("The Modeler has successfully started."); waited++)
                    {
                        Thread.Sleep(1000);
                        log = Log(Path.Combine(dataHome, "Zenranix", "Logs"));
                    }
                    Assert.Contains("The Modeler has successfully started.", log);
                    Assert.True(File.Exists(project + ".lock"));
                    Assert.DoesNotContain(" ERROR ", log);
                    Assert.DoesNotContain(" FATAL ", log);
                }
                finally
                {
                    if (!modeler.HasExited)
                        modeler.Kill();
                    modeler.WaitForExit();
                }
            }
        }

        private static string Log(string folder)
        {
            if (!Directory.Exists(folder))
                return "";
            return string.Concat(Directory.GetFiles(folder).Select(file =>
            {
                using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    return reader.ReadToEnd();
            }));
        }
    }
}
