/*
 * An immutable pair of a variable name and its DataType, which XPathConstraintContext stores keyed
 * by the name.
 */
using System;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.XPathConstraints
{
    public class XPathVariable
    {
        private readonly string name;
        private readonly DataType type;

        public XPathVariable(string name, DataType type)
        {
            // A null name is rejected because the name becomes the dictionary key when the
            // variable is added to a context; the type is not checked.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            this.name = name;
            this.type = type;
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public DataType Type
        {
            get
            {
                return this.type;
            }
        }
    }
}
