/*
 * Renders the class map template for the concrete model classes only, sorted by qualified type
 * name. Each entry carries its qualified type name, package and class name, plus a flag that marks
 * the final entry for the template.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zenranix.Modeler.Runtime.ModelGeneration
{
  internal class ModelClassMapGenerator
  {
    private readonly string package;
    private readonly IEnumerable<ModelClass> classes;

    public ModelClassMapGenerator(string package, IEnumerable<ModelClass> classes)
    {
      this.package = package;
      this.classes = classes;
    }

    public void GenerateClassMap(StringBuilder sb)
    {
      var concreteClasses = classes.Where(c => !c.IsAbstract).OrderBy(c => c.QualifiedTypeName).ToList();
      // With no concrete classes this is null, and the template receives an empty list.
      var lastClass = concreteClasses.LastOrDefault();

      var model = new
      {
        package = package,
        classes = concreteClasses.Select(c => new
        {
          qualifiedTypeName = c.QualifiedTypeName,
          package = c.PackageName,
          className = c.Name,
          last = c == lastClass,
        }),
      };

      sb.Append(Nustache.Core.Render.StringToString(Templates.ModelClassMap, model));
    }
  }
}
