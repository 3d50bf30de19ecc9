/*
 * Holds the entity an XPath constraint is evaluated against, a flag for whether the current object
 * may be used, and a set of typed variables keyed by name. Variables are registered with
 * AddVariable, then read back by FindVariable or GetVariables. The internal constructor carries
 * the variables over to a context for another entity. Project lookup is passed on to the wrapped
 * IHasContext.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.XPathConstraints
{
    public class XPathConstraintContext : IHasContext
    {
        private readonly IEntity contextObject;
        private readonly bool allowCurrentObject;

        private readonly Dictionary<string, XPathVariable> variables;

        private readonly IHasContext context;

        public XPathConstraintContext(IEntity contextObject, bool allowCurrentObject, IHasContext context)
        {
            this.contextObject = contextObject;
            this.allowCurrentObject = allowCurrentObject;
            this.context = context;
            this.variables = new Dictionary<string, XPathVariable>();
        }

        // constructor to create a derived context for expression's parent;
        // copies the variables and allowCurrentObject but context object is changed;
        internal XPathConstraintContext(XPathConstraintContext baseContext, IEntity contextObject) :
            this(contextObject, baseContext.AllowCurrentObject, baseContext.context)
        {
            // Entries are copied as they stand, null markers included, so a name that was
            // ambiguous in the base context stays ambiguous here.
            foreach (KeyValuePair<string, XPathVariable> v in baseContext.variables)
            {
                this.variables.Add(v.Key, v.Value);
            }
        }

        public IEntity ContextObject
        {
            get
            {
                return this.contextObject;
            }
        }

        public bool AllowCurrentObject
        {
            get
            {
                return this.allowCurrentObject;
            }
        }

        public void AddVariable(XPathVariable variable)
        {
            // Adding a second variable with an existing name stores null instead of throwing,
            // which marks the name as ambiguous; a third add of that name finds the key and leaves
            // it null.
            if (this.variables.ContainsKey(variable.Name))
            {
                this.variables[variable.Name] = null;
            }
            else
            {
                this.variables.Add(variable.Name, variable);
            }
        }

        public void AddVariable(string name, DataType type)
        {
            XPathVariable variable = new XPathVariable(name, type);
            this.AddVariable(variable);
        }

        public XPathVariable FindVariable(string name)
        {
            XPathVariable result;
            // Yields null both for an unknown name and for a name added more than once, because
            // TryGetValue returns the stored null.
            this.variables.TryGetValue(name, out result);
            return result;
        }

        public IEnumerable<XPathVariable> GetVariables()
        {
            // Leaves out the null markers left by duplicate names.
            return this.variables.Values.Where(v => v != null);
        }

        public override bool Equals(object obj)
        {
            XPathConstraintContext that = obj as XPathConstraintContext;
            // Equality and GetHashCode use only the context object, compared by reference, and the
            // flag, so contexts that differ only in their variables compare equal.
            return
                that != null &&
                that.ContextObject == this.ContextObject && that.AllowCurrentObject == this.AllowCurrentObject;
        }

        public override int GetHashCode()
        {
            return HashUtil.Combine(
                this.ContextObject == null ? 0 : this.ContextObject.GetHashCode(),
                this.AllowCurrentObject.GetHashCode());
        }

        public IProject GetProject()
        {
            return this.context.GetProject();
        }
    }
}
