/*
 * Writes the startup configuration to model/config.json in the project's deployment directory as
 * indented JSON: one object holding Configuration and Constants as nested objects of string pairs,
 * plus an AdminPassword value.
 */
using System.Collections.Generic;
using System.IO;
using Zenranix.Modeler.Core;
using Newtonsoft.Json;

namespace Zenranix.Modeler.Deployment
{
   public static class ConfigFileGenerator
   {
      public static void GenerateConfigFile(IProject project)
      {
         var filePath = Path.Combine(project.DeploymentDir, "model", "config.json");
         // File.CreateText overwrites any existing config.json and throws if the model directory
         // does not exist yet.
         using (var sw = File.CreateText(filePath))
         using (JsonWriter writer = new JsonTextWriter(sw))
         {
            writer.Formatting = Formatting.Indented;

            WriteConfig(writer);
         }
      }

      /// <summary>
      /// Writes the config.
      ///   Arguments:
      ///     - writer: JSON writer that the config is written with
      /// </summary>
      public static void WriteConfig(JsonWriter writer)
      {
         // Needs a running modeler GUI with a main form, since every value comes from its startup
         // info.
         var startupInfo = ModelerGui.Instance.MainForm.GetStartupInfo();

         writer.WriteStartObject();

         WriteDictionary(writer, "Configuration", startupInfo.Configuration);
         WriteDictionary(writer, "Constants", startupInfo.Constants);
         writer.WritePropertyName("AdminPassword");
         writer.WriteValue(startupInfo.AdminPassword);

         writer.WriteEndObject();
      }

      private static void WriteDictionary(JsonWriter writer, string propertyName, Dictionary<string, string> dict)
      {
         writer.WritePropertyName(propertyName);

         writer.WriteStartObject();

         // Pairs are written in the dictionary's enumeration order; an empty dictionary yields an
         // empty object.
         foreach (var pair in dict)
         {
            writer.WritePropertyName(pair.Key);
            writer.WriteValue(pair.Value);
         }

         writer.WriteEndObject();
      }
   }
}
