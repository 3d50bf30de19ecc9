/*
 * Holds a parsed XPath constraint. It holds either the predicates from a successful parse or an
 * error text and range, plus the token stream of the source text. FromString creates instances and
 * attaches the tokens. ToString, Equals, GetHashCode, RenameVariable and GetReferredVariables all
 * work from those tokens, so equality follows token text rather than predicate structure.
 * PostProcess resolves the predicates against a context before CheckForErrors validates them.
 * Check summarizes the result into Problems, and CollectUsages records identifiers in Usages. An
 * invalid constraint yields exactly one error, built from its stored text and range, and records
 * no usages.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Text;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.XPathConstraints.Ast;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Projects;
using System;
namespace Zenranix.Modeler.XPathConstraints
{
    using Zenranix.Modeler.Storage;


    public sealed class XPathConstraint
    {
        /// <summary>
        /// Attached by FromString after construction; every text-based method rebuilds the text
        /// from these tokens.
        /// </summary>
        private CommonTokenStream tokens;
        
        // predicates == null iff a parse error occurred
        private readonly List<XPathPredicate> predicates;
        
        /// <summary>
        /// Set only by the error constructor; both stay null for a valid constraint.
        /// </summary>
        private readonly string errorText;
        private readonly TextRange errorRange;

        internal XPathConstraint()
        {
            // Starts as an empty list; a constraint with no predicates still counts as valid.
            this.predicates = new List<XPathPredicate>();
            this.errorText = null;
            this.errorRange = null;
        }

        internal XPathConstraint(string errorText, TextRange errorRange)
        {
            this.predicates = null;
            this.errorText = errorText;
            this.errorRange = errorRange;
        }

        internal List<XPathPredicate> Predicates
        {
            get
            {
                return this.predicates;
            }
        }

        public bool IsValid
        {
            get { return predicates != null; }
        }

        #region Object methods

        public override bool Equals(object obj)
        {
            XPathConstraint other = obj as XPathConstraint;
            if (other == null)
            {
                return false;
            }
            // Two constraints are equal when their concatenated token text is identical, whatever
            // their parsed structure.
            return this.ToString().Equals(other.ToString());
        }

        public override int GetHashCode()
        {
            // Hashes the same token text that Equals compares, so equal constraints share a hash
            // code.
            return this.ToString().GetHashCode();
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // Joins the text of every token in stream order, with no separators added.
            foreach (IToken token in this.tokens.GetTokens())
            {
                builder.Append(token.Text);
            }
            return builder.ToString();
        }

        #endregion

        /// <summary>
        /// Collect the usages of the identifiers in this XPath constraint,
        /// provided that it is valid. Entity identifiers have to be resolved
        /// in the XPath context.
        /// </summary>
        public void CollectUsages(IDocumentObject origin, string propertyName, Usages usages)
        {
            if (!this.IsValid)
            {
                return;
            }
            // Gathers the identifiers of all predicates first and then registers each one with the
            // same origin and property name; an identifier listed twice is added twice.
            List<Identifier> identifiers = new List<Identifier>();
            foreach (XPathPredicate pred in this.predicates)
            {
                pred.CollectIdentifiers(identifiers);
            }
            foreach (Identifier id in identifiers)
            {
                usages.AddUsage(origin, id, propertyName);
            }
        }

        public void Check(Problems problems, IDocumentObject origin)
        {
            Check(problems, origin, "");
        }

        public void Check(Problems problems, IDocumentObject origin, string propertyName)
        {
            ErrorCollection errors = CheckForErrors(origin);
            if (errors.HasErrors)
            {
                // Errors take precedence over warnings, and only one summary message is reported,
                // not one per error.
                problems.AddError("Error(s) in XPath constraint.", new object[0]).
                    AtProperty(origin, propertyName);
            }
            else if (errors.HasWarnings)
            {
                problems.AddWarning("Warning(s) in XPath constraint.", new object[0]).
                    AtProperty(origin, propertyName);
            }
        }

        public XPathConstraint RenameVariable(string oldName, string newName)
        {
            // duplicate this constraint
            var constraint = XPathConstraint.FromString(this.ToString());
            // Works on a copy freshly parsed from this text and edits the copy's tokens in place,
            // so this instance is unchanged. With oldName "Count", the token "$Count" has
            // Substring(1) "Count", which matches, and it becomes "$NewCount" for newName
            // "NewCount".
            foreach (IToken token in constraint.tokens.GetTokens())
            {
                if (token.Type == XPathConstraintLexer.VARIABLE
                    && token.Text.Substring(1) == oldName)
                {
                    token.Text = "$" + newName;
                }
            }
            return constraint;
        }

        public List<string> GetReferredVariables()
        {
            List<string> variables = new List<string>();
            foreach (IToken token in this.tokens.GetTokens())
            {
                if (token.Type == XPathConstraintLexer.VARIABLE)
                {
                    // Duplicates are kept, so a variable used twice appears twice.
                    variables.Add(token.Text.Substring(1)); // remove the dollar
                }
            }
            return variables;
        }

        public void PostProcess(XPathConstraintContext context)
        {
            // Invalid constraints have no predicates, so nothing is processed.
            if (IsValid)
            {
                foreach (XPathPredicate predicate in predicates)
                {
                    predicate.PostProcess(context);
                }
            }
        }

        internal ErrorCollection CheckForErrors(IHasContext context)
        {
            ErrorCollection errors = new ErrorCollection();
            if (IsValid)
            {
                foreach (XPathPredicate predicate in predicates)
                {
                    predicate.CheckForErrors(context, errors);
                }
            }
            else
            {
                // The single error of an invalid constraint comes from the parse failure recorded
                // in FromString.
                errors.AddError(errorText, errorRange);
            }
            return errors;
        }

        [FromStorage]
        public static XPathConstraint FromString(string text)
        {
            // Blank or whitespace-only text gives null rather than an invalid constraint, so
            // callers must check for null.
            if (text.Trim() == "")
            {
                return null;
            }
            XPathConstraint constraint;
            // the context parameter is ignored as of now, in this context we
            // just want the tokens.
            XPathConstraintLexer lexer = XPathConstraint.CreateLexer(text);
            CommonTokenStream tokens = new Utility.FilledTokenStream(lexer);
            XPathConstraintParser parser = new XPathConstraintParser(tokens);
            try
            {
                // The parser's xPathConstraint rule returns the constraint built from the parsed
                // predicates.
                constraint = parser.xPathConstraint(new XPathConstraintContext(null, true, null));
            }
            catch (RecognitionException ex)
            {
                // The error length is the offending token's text length, or 0 when there is no
                // token or no text. The range starts at the exception's line and column.
                int errorLength = (ex.Token == null ? 0
                    : (ex.Token.Text == null ? 0 : ex.Token.Text.Length));
                constraint = new XPathConstraint(parser.GetErrorMessage(ex, parser.TokenNames),
                    new TextRange(ex.Line, ex.CharPositionInLine, errorLength));
            }

            // Tokens are attached on both success and failure, so an invalid constraint still
            // round-trips through ToString.
            constraint.tokens = tokens;
            return constraint;
        }

        internal static XPathConstraintLexer CreateLexer(string text)
        {
            ANTLRStringStream stream = new ANTLRStringStream(text);
            return new XPathConstraintLexer(stream);
        }

        internal static XPathConstraintParser CreateParser(XPathConstraintLexer lexer)
        {
            // Unlike FromString, this wraps the lexer in a plain CommonTokenStream.
            return new XPathConstraintParser(new CommonTokenStream(lexer));
        }

        /// <summary>
        /// <p>
        /// Execute the given <see cref="Action{Expr}" /> for each expression
        /// in the constraint. This method is useful for collecting information
        /// about contained expressions and literals.
        /// </p>
        /// </summary>
        internal void ForEachExpr(Action<Expr> action)
        {
            // The action reaches expressions only through each predicate's own ForEachExpr.
            this.predicates.ForEach(p => p.ForEachExpr(action));
        }
    }
}
