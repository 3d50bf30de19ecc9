/*
 * Two small key types for retrieve actions. EntityAndConstraint pairs an entity with an XPath
 * string, turning an XPathConstraint into text when built from one. VariableAndAssociation pairs a
 * start variable name with an association identifier and resolves the association through a
 * context. Both override Equals and GetHashCode, treating a null string and an empty one as the
 * same.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.XPathConstraints;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve
{
  public class EntityAndConstraint
  {
    private readonly IEntity obj;
    private readonly string xPath;

    /// <summary>
    /// Converts the constraint to its string form through ObjectUtil.Apply, passing null as the
    /// last argument, then delegates to the string constructor.
    /// </summary>
    internal EntityAndConstraint(IEntity obj, XPathConstraint xPath) : this(obj, ObjectUtil.Apply(xPath, x => x.ToString(), null))
    {      
    }

    internal EntityAndConstraint(IEntity obj, string xPath)
    {
      this.obj = obj;
      this.xPath = xPath;
    }

    internal IEntity Object 
    {
      get { return obj; }
    }

    internal string XPath
    {
      get { return xPath; }
    }

    public override bool Equals(object obj)
    {
      var other = obj as EntityAndConstraint;
      if (other == null) return false;

      if (other.Object == null) 
      {
        if (this.Object != null) return false;
      }
      else if (!other.Object.Equals(this.Object))
      {
        return false;
      }

      // A null XPath and an empty one count as equal, so (E, null) equals (E, "").
      if (string.IsNullOrEmpty(other.XPath)) 
      {
        if (!string.IsNullOrEmpty(this.XPath)) return false;
      } 
      else if (!other.XPath.Equals(this.XPath))
      {
        return false;
      }
      
      return true;
    }

    public override int GetHashCode()
    {
      // Hashes are combined by XOR, and a null entity or an empty XPath adds nothing, in line with
      // how Equals treats them.
      var hashCode = 0;
      if (this.Object != null) hashCode = hashCode ^ this.Object.GetHashCode();
      if (!string.IsNullOrEmpty(this.XPath)) hashCode = hashCode ^ this.XPath.GetHashCode();

      return hashCode;
    }
  }

  public class VariableAndAssociation
  {
    private readonly IHasContext context;

    public string StartVariableName { get; set; }

    public Identifier<IAssociation> AssociationId { get; set; }

    public VariableAndAssociation(IHasContext context, string variableName, Identifier<IAssociation> associationId)
    {
      this.context = context;
      this.StartVariableName = variableName;
      this.AssociationId = associationId;
    }

    public IAssociation Association
    {
      get { return AssociationId.ApplyResolve(this.context); }
    }

    public override string ToString()
    {
      if (!string.IsNullOrEmpty(StartVariableName) && AssociationId != null)
      {
        // For example, variable "Obj" with an association named "A" gives "$Obj/A".
        return '$' + StartVariableName + '/' + AssociationId.Name;
      }
      else if (!string.IsNullOrEmpty(StartVariableName) && AssociationId == null) 
      {
        return '$' + StartVariableName + "/(no association selected)";
      }
      else if (string.IsNullOrEmpty(StartVariableName) && AssociationId != null) 
      {
        return "(no input variable selected)/" + AssociationId.Name;
      }
      // When neither the variable nor the association is set, the result is an empty string.
      return "";
    }

    public override bool Equals(object obj)
    {
      var other = obj as VariableAndAssociation;
      if (other == null) return false;

      // When the other side has an identifier, the associations are resolved through each
      // instance's own context and then compared.
      if (other.AssociationId == null)
      {
        if (this.AssociationId != null) return false;
      }
      else if (!object.Equals(other.Association, this.Association))
      {
        return false;
      }

      if (string.IsNullOrEmpty(other.StartVariableName))
      {
        if (!string.IsNullOrEmpty(this.StartVariableName)) return false;
      }
      else if (!other.StartVariableName.Equals(this.StartVariableName))
      {
        return false;
      }

      return true;
    }

    public override int GetHashCode()
      {
        var hashCode = 0;
        // The identifier's hash and the name's hash are combined by XOR, and an empty name adds
        // nothing.
        if (this.AssociationId != null) hashCode = hashCode ^ this.AssociationId.GetHashCode();
        if (!string.IsNullOrEmpty(this.StartVariableName)) hashCode = hashCode ^ this.StartVariableName.GetHashCode();

        return hashCode;
    }
  }
}
