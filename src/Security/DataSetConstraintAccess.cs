/*
 * Records whether one constraint of a data set parameter is enabled, keyed by the constraint's
 * text; the constraint itself is looked up again on each read by walking four container levels up
 * to a parameter list, matching the parameter by name and then the constraint by its ToString
 * text.
 */
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Security
{
  [ModelClass("DataSets", "DataSetConstraintAccess")]
  public class DataSetConstraintAccess : DocumentObject<DataSetParameterAccess>
  {
    /// <summary>
    /// Lookup key for the constraint; unlike the enabled flag, it is a plain field rather than
    /// wrapped in UndoAware.
    /// </summary>
    private string constraintText;
    private readonly UndoAware<bool> _enabled;

    public DataSetConstraintAccess(DataSetParameterAccess container, string constraintText, bool enabled) : base(container)
    {
      this.constraintText = constraintText;
      _enabled = new UndoAware<bool>(this, enabled);
    }

    /// <summary>
    /// Starts with empty text and disabled, so the lookup matches only a constraint whose ToString
    /// is empty.
    /// </summary>
    [UsedImplicitly]
    private DataSetConstraintAccess(DataSetParameterAccess container)
        : this(container, "", false)
    {
    }

    [ModelProperty("ConstraintPointer", RetentionType.ContainerOnly, StorageType = StorageType.Recall)]
    public DataSetParameterConstraint Constraint
    {
      get
      {
        // First throws InvalidOperationException when no parameter carries the container's name.
        DataSetParameter parameter = Container.Container.Container.Container.Parameters.First(p => p.Name == Container.ParameterName);
        // Yields null when no constraint's text matches; with duplicate texts, the first one wins.
        return parameter.Constraints.FirstOrDefault(c => c.ToString() == constraintText);
      }
    }

    [ModelProperty("ConstraintText", RetentionType.Persistable)]
    public string ConstraintText
    {
      get { return constraintText; }
      // Assigning changes which constraint the lookup finds, with no undo record.
      set { constraintText = value; }
    }

    [ModelProperty("Enabled", RetentionType.Persistable)]
    public bool Enabled
    {
      get { return _enabled.Value; }
      set { _enabled.Value = value; }
    }
  }
}
