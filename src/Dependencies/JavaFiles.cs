/*
 * Records Java files, each as a kind paired with a relative file path, in the order they are
 * added. Only code in the same assembly can add entries; other callers read them through the
 * read-only Files list.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Dependencies
{
   public class JavaFile
   {
      public JavaFile(JavaFileKind kind, string relativeFilePath)
      {
         Kind = kind;
         RelativeFilePath = relativeFilePath;
      }

      public JavaFileKind Kind { get; private set; }

      public string RelativeFilePath { get; private set; }
   }

   public class JavaFiles
   {
      private readonly List<JavaFile> files;

      public JavaFiles()
      {
         files = new List<JavaFile>();
      }

      public ReadOnlyList<JavaFile> Files
      {
         get { return files.ReadOnly(); }
      }

      internal void Add(JavaFileKind kind, string relativeFilePath)
      {
         files.Add(new JavaFile(kind, relativeFilePath));
      }
   }
}
