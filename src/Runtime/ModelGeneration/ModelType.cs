/*
 * Two model-type descriptors. ModelClass adds an abstract flag and a superclass link to the
 * entity-type base, both fixed at construction. ModelEnum gathers value names one at a time
 * through AddValue and exposes them through a read-only view.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Runtime.ModelGeneration
{
  public class ModelClass : ModelEntityType
  {
    public ModelClass(Type type, string packageName, string name, string qualifiedTypeName, bool isAbstract, ModelClass superClass)
      : base(type, packageName, name, qualifiedTypeName)
    {
      IsAbstract = isAbstract;
      SuperClass = superClass;
    }

    public bool IsAbstract { get; private set; }
    public ModelClass SuperClass { get; private set; }
  }

  public class ModelEnum : ModelType
  {
    private readonly List<string> values;

    public ModelEnum(Type type, string packageName, string name)
      : base(type, packageName, name)
    {
      values = new List<string>();
    }

    public ReadOnlyList<string> Values
    {
      get { return values.ReadOnly(); }
    }

    /// <summary>
    /// Duplicates are not rejected, and values keep the order in which they were added.
    /// </summary>
    public void AddValue(string enumValue)
    {
      values.Add(enumValue);
    }
  }
}
