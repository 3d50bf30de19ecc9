/*
 * Two generators render a single model interface or class into a StringBuilder through Nustache
 * templates. Each builds an anonymous view model holding the package, name, sorted imports and
 * properties. Interfaces are listed with qualified model interfaces first, followed by raw Java
 * interface names. Any manual code lines are joined with newlines into one block. The class view
 * also carries the abstract flag, the superclass name and the full set of property fields.
 */
using System.Linq;
using System.Text;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Runtime.ModelGeneration
{
  internal class ModelInterfaceGenerator
  {
    private readonly ModelInterface interfaze;
    private readonly ManualCode manualCode;

    public ModelInterfaceGenerator(ModelInterface interfaze, ManualCode manualCode)
    {
      this.interfaze = interfaze;
      this.manualCode = manualCode;
    }

    public void GenerateInterface(StringBuilder sb)
    {
      var model = new
      {
        package = interfaze.PackageName,
        className = interfaze.Name,
        imports = interfaze.SortedImports,
        interfaces = interfaze.Interfaces.Select(i => string.Format("{0}.{1}", i.PackageName, i.Name)).Concat(interfaze.JavaInterfaces),
        properties = interfaze.Properties.Select(p => new { name = p.Name, fieldType = p.FieldType }),

        // manual code
        containsManualCode = manualCode.ExtraCode.Count > 0,
        manualCode = string.Join("\n", manualCode.ExtraCode),
      };
      sb.Append(Nustache.Core.Render.StringToString(Templates.ModelInterface, model));
    }
  }

  internal class ModelClassGenerator
  {
    private readonly ModelClass clazz;
    private readonly ManualCode manualCode;

    public ModelClassGenerator(ModelClass clazz, ManualCode manualCode)
    {
      this.clazz = clazz;
      this.manualCode = manualCode;
    }

    public void GenerateClass(StringBuilder sb)
    {
      var model = new
      {
        package = clazz.PackageName,
        className = clazz.Name,
        isAbstract = clazz.IsAbstract,
        superClassName = clazz.SuperClass.Name,
        imports = clazz.SortedImports,
        interfaces = clazz.Interfaces.Select(i => string.Format("{0}.{1}", i.PackageName, i.Name)).Concat(clazz.JavaInterfaces),
        properties = clazz.Properties.Select(p => new { name = p.Name, fieldName = p.FieldName, fieldType = p.FieldType, elementType = p.ElementType, internalType = p.InternalType, isList = p.IsList, isPointer = p.IsPointer, getterIsOverride = p.GetterIsOverride }),

        // manual code
        containsManualCode = manualCode.ExtraCode.Count > 0,
        manualCode = string.Join("\n", manualCode.ExtraCode),
      };
      sb.Append(Nustache.Core.Render.StringToString(Templates.ModelClass, model));
    }
  }
}
