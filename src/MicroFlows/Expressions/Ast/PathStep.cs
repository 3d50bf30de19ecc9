/*
 * Base for the steps of an expression path: subclasses supply the resolved type, post-processing
 * against the current entity, identifier collection and error checks, and share a settable text
 * range for error messages.
 */
using System.Collections.Generic;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.MicroFlows.Expressions.Ast
{
    public abstract class PathStep
    {
        internal abstract DataType Type { get; }
        internal abstract void PostProcess(IHasContext context, IEntity entity);
        internal abstract void CollectIdentifiers(IHasContext context, List<Identifier> identifiers);
        internal abstract void CheckForErrors(IHasContext context, ErrorCollection errors, IEntity contextObject);

        private TextRange range;
        internal TextRange Range
        {
            get { return range; }
            set { range = value; }
        }
    }
}
