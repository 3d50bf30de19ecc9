/*
 * Writes model/metadata.json in the deployment directory as one indented JSON object whose
 * properties come from each registered metadata writer in turn.
 */
using System.IO;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Plugins;
using Newtonsoft.Json;

namespace Zenranix.Modeler.Deployment
{
   public static class MetadataFileGenerator
   {
      public static void GenerateMetadataFile(IProject project)
      {
         var metadataFilePath = GetMetadataFilePath(project);
         using (var streamWriter = File.CreateText(metadataFilePath))
         using (JsonWriter jsonWriter = new JsonTextWriter(streamWriter))
         {
            jsonWriter.Formatting = Formatting.Indented;

            WriteMetadata(jsonWriter, project);
         }
      }

      /// <summary>
      /// The deployment builder reads this same path to decide whether a clean is needed.
      /// </summary>
      public static string GetMetadataFilePath(IProject project)
      {
         return Path.Combine(project.DeploymentDir, "model", "metadata.json");
      }

      private static void WriteMetadata(JsonWriter writer, IProject project)
      {
         writer.WriteStartObject();

         // Each writer adds properties to the already open object, which is closed once after the
         // loop.
         foreach (var metadataWriter in PluginBase<MetadataWriterRegistry>.Instance.MetadataWriters)
         {
            metadataWriter.WriteMetadataProperties(project, writer);
         }

         writer.WriteEndObject();
      }
   }
}
