/*
 * Produces the runtime's translation files. For each language code it writes a Java properties
 * file that maps every text ID in the project to that language's text, then zips the whole i18n
 * folder into i18n.jar. GetLanguageCodeToFileNames alone decides which files exist, and it serves
 * both the writing step and GeneratedFileNames. Texts in the system module fall back to English
 * for languages other than en_US and nl_NL.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using System.IO;
using Ionic.Zip;
using Wintellect.PowerCollections;

namespace Zenranix.Modeler.Deployment
{
  public class TranslationBundleGenerator
  {
    const string DEFAULT_TRANSLATION_FILE_NAME = "translations.properties";
    readonly IProject project;

    public TranslationBundleGenerator(IProject project)
    {
      this.project = project;
    }

    public IEnumerable<string> GeneratedFileNames
    {
      get { return GetLanguageCodeToFileNames().Values; }
    }

    private MultiDictionary<string, string> GetLanguageCodeToFileNames()
    {
      // Duplicate values are disallowed, so each language maps to a set of file names. For
      // example, default en_US with languages en_US and nl_NL maps en_US to
      // translations.properties and translations_en_US.properties, and nl_NL to
      // translations_nl_NL.properties.
      var languageCodeToFileNames = new MultiDictionary<string, string>(false);
      languageCodeToFileNames.Add(project.Settings.DefaultLanguageCode, DEFAULT_TRANSLATION_FILE_NAME);
      foreach (var languageCode in project.Settings.Languages.Select(l => l.Code))
      {
        var translationFileName = string.Format("translations_{0}.properties", languageCode);
        languageCodeToFileNames.Add(languageCode, translationFileName);
      }
      return languageCodeToFileNames;
    }

    /// <summary>
    /// Generate a translation bundle in the deployment folder.
    /// </summary>
    public void GenerateTranslationBundle()
    {
      var i18NDir = Path.Combine(project.DeploymentDir, "run", "i18n");
      Directory.CreateDirectory(i18NDir);

      GeneratePropertiesFiles(i18NDir);

      // The properties files must exist before zipping, because the jar takes its content from the
      // folder.
      GenerateBundle(i18NDir);
    }

    private void GenerateBundle(string i18NDir)
    {
      var path = Locations.GetProjectBundlePath(project, "i18n.jar");
      using (var zipFile = new ZipFile())
      {
        // Everything in the i18n folder is added at the archive root, including any files left
        // there by earlier runs.
        zipFile.AddDirectory(i18NDir, "");
        zipFile.Save(path);
      }
    }

    private void GeneratePropertiesFiles(string i18NDir)
    {
      var languageCodeToFileNames = GetLanguageCodeToFileNames();

      var textOccurrences = project.CollectTexts(true).Occurrences;

      foreach (var languageCode in languageCodeToFileNames.Keys)
      {
        // Create a dictionary: translation key => translation text
        var translationDict = textOccurrences.ToDictionary(o => o.Text.ID.ToString(), o => GetTranslation(o, languageCode));
        foreach (var outputFile in languageCodeToFileNames[languageCode])
        {
          JavaPropertiesUtil.WritePropertiesFile(Path.Combine(i18NDir, outputFile), translationDict);
        }
      }
    }

    private string GetTranslation(TextOccurrence occurrence, string languageCode)
    {
      // For system modules, we always write the translations in the English language unless the target language is English or Dutch
      var containingModule = occurrence.Document.GetModule();
      // A system-module text requested for de_DE, for example, returns its en_US text, while en_US
      // and nl_NL requests get their own language.
      if ((containingModule != null && containingModule == containingModule.Container.MySystemModule) && // translated within a system module
          languageCode != "en_US" && languageCode != "nl_NL") // translating to a non-zenranix language
      {
        return occurrence.Text.Get("en_US");
      }

      return occurrence.Text.Get(languageCode);
    }
  }
}
