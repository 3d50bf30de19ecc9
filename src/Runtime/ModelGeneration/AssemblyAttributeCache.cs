/*
 * Looks up the JavaModelGenerationAttribute of an assembly through an indexer, keeping results in
 * a per-assembly dictionary. An assembly without the attribute causes an InvalidOperationException
 * instead of a null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Runtime.ModelGeneration
{
  internal class AssemblyAttributeCache
  {
    private readonly Dictionary<Assembly, JavaModelGenerationAttribute> assemblyToAttribute = new Dictionary<Assembly, JavaModelGenerationAttribute>();

    public JavaModelGenerationAttribute this[Assembly assembly]
    {
      get { return GetAssemblyAttribute(assembly); }
    }

    private JavaModelGenerationAttribute GetAssemblyAttribute(Assembly assembly)
    {
      return assemblyToAttribute.GetOrCreate(assembly, delegate
      {
        // Only the assembly's own attributes are read, and the first matching attribute is used.
        var modelGenerationAttribute = assembly.GetCustomAttributes(false).OfType<JavaModelGenerationAttribute>().FirstOrDefault();

        if (modelGenerationAttribute == null)
          throw new InvalidOperationException(string.Format("Assembly '{0}' has no {1}.", assembly, typeof(JavaModelGenerationAttribute).Name));

        return modelGenerationAttribute;
      });
    }
  }
}
