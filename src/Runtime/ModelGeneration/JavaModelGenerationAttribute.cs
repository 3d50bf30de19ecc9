/*
 * Assembly-level attribute that holds a target directory and the package prefix ModelBuilder puts
 * in front of generated Java package names.
 */
using System;

namespace Zenranix.Modeler.Runtime.ModelGeneration
{
  [AttributeUsage(AttributeTargets.Assembly)]
  public class JavaModelGenerationAttribute : Attribute
  {
    public JavaModelGenerationAttribute(string targetDir, string packagePrefix)
    {
      TargetDir = targetDir;
      PackagePrefix = packagePrefix;
    }

    public string TargetDir { get; private set; }
    public string PackagePrefix { get; private set; }
  }
}
