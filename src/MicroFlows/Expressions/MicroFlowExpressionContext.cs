/*
 * Holds what a microflow expression is checked against: the container used to reach the project,
 * whether references are allowed, the in-scope variables keyed by name, and the types the result
 * may have. MicroFlowExpression.PostProcess copies the flag and expected types from it, and
 * FindVariable serves name lookups.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.MicroFlows.Expressions
{
	public class MicroFlowExpressionContext : IHasContext
	{
		private readonly IHasContext expressionContainer;
		private readonly bool allowReferences;
		private readonly Dictionary<string, Variable> variables;
		private readonly List<DataType> expectedTypes;

		/// <summary>
		/// Defaults to no container, references allowed, no variables, and a single expected type
		/// of Unknown, which CheckForErrors treats as any object.
		/// </summary>
		public MicroFlowExpressionContext()
			: this(null, true, null, DataType.Unknown)
		{}

		public MicroFlowExpressionContext(IHasContext container, bool allowReferences, IEnumerable<Variable> variables, params DataType[] expectedTypes)
		{
			this.variables = new Dictionary<string, Variable>();
			// The params array is copied into a new list, so the caller's array and this list can
			// change independently.
			this.expectedTypes = new List<DataType>(expectedTypes);
			this.expressionContainer = container;
			this.allowReferences = allowReferences;

			if (variables != null)
				foreach (var variable in variables)
					AddVariable(variable);
		}

		public bool AllowReferences
		{
			get { return allowReferences; }
		}

		public List<DataType> ExpectedTypes
		{
			get { return expectedTypes; }
		}

		/// <summary>
		/// The first variable with a given name wins; if two variables named "Order" are passed,
		/// the second is ignored.
		/// </summary>
		private void AddVariable(Variable variable)
		{
			if (!variables.ContainsKey(variable.Name))
				variables.Add(variable.Name, variable);
		}

		/// <summary>
		/// Returns null when the name is not in scope.
		/// </summary>
		public Variable FindVariable(string name)
		{
			Variable variable = null;
			variables.TryGetValue(name, out variable);
			return variable;
		}

		public IEnumerable<Variable> GetVariables()
		{
			return variables.Values;
		}

		public bool Equals(MicroFlowExpressionContext other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// The collections are compared with object.Equals, and the container is not compared.
			return other.allowReferences.Equals(allowReferences) && Equals(other.variables, variables) && Equals(other.expectedTypes, expectedTypes);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != typeof(MicroFlowExpressionContext)) return false;
			return Equals((MicroFlowExpressionContext)obj);
		}

		public override int GetHashCode()
		{
			// Combines the same three fields with multiplier 397; unchecked lets the arithmetic
			// wrap on overflow.
			unchecked
			{
				int result = allowReferences.GetHashCode();
				result = (result*397) ^ (variables != null ? variables.GetHashCode() : 0);
				result = (result*397) ^ (expectedTypes != null ? expectedTypes.GetHashCode() : 0);
				return result;
			}
		}

		public static bool operator ==(MicroFlowExpressionContext left, MicroFlowExpressionContext right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(MicroFlowExpressionContext left, MicroFlowExpressionContext right)
		{
			return !Equals(left, right);
		}

		public IProject GetProject()
		{
			return this.expressionContainer.GetProject();
		}
	}
}
