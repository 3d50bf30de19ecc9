/*
 * Find query that lists XPath constraints found in the domain model and documents of each user
 * module, with an element column and the constraint text. Two check boxes set flags. When either
 * flag is on, only constraints are kept that contain an 'or' whose both sides follow an
 * association, or a 'not' call whose single argument holds one. HandleDocument visits each XPath
 * property of a document. IsApplicable applies the flags, and ContainsAssocationStep searches a
 * subexpression for association steps.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.XPathConstraints;
using Zenranix.Modeler.XPathConstraints.Ast;

namespace Zenranix.Modeler.Common
{
    [Export(typeof (IFindQuery))]
    public class FindXPaths : FindQueryBase
    {
        /// <summary>
        /// Both flags are set only through the form's check boxes. When both are false, every
        /// non-null constraint is listed.
        /// </summary>
        private bool limitToOrOverAssociations;
        private bool limitToNotAssociation;

        public override string Name
        {
            get { return "XPaths"; }
        }

        public override string Info
        {
            get { return "Searches for all XPath constraints in access rules, data grids, retrieve actions and so on."; }
        }

        public override void CollectControls(FormSpec form)
        {
            var grp = form.AddGroupBox("Optimization");

            grp.AddLabel("XPath constraints of the following forms can be inefficient when dealing with large amounts of data.");

            grp.AddCheckBox("Limit to constraints with 'or' expression where both sides follow associations.")
                .Get(()=>limitToOrOverAssociations)
                .Set(v=>limitToOrOverAssociations = v);

            grp.AddCheckBox("Limit to constraints with a 'not' expression with an association inside.")
                .Get(()=>limitToNotAssociation)
                .Set(v=>limitToNotAssociation=v);
        }

        public override FindResultSet PerformQuery(Core.IProject project)
        {
            var resultSet = new FindResultSet("Element", "XPath");

            foreach (Core.IModule module in project.UserModules)
            {
                HandleDocument(resultSet, module.DomainModel);

                foreach (IDocument doc in module.GetDocuments())
                {
                    HandleDocument(resultSet, doc);
                }
            }

            return resultSet;
        }

        private void HandleDocument(FindResultSet resultSet, IDocument document)
        {
            document.ForEachPrimitivePropertyDo<XPathConstraint>((obj, constraint) =>
            {
                // Properties that hold no constraint are skipped.
                if (constraint == null)
                    return;

                if ((limitToOrOverAssociations || limitToNotAssociation)
                    && !IsApplicable(constraint))
                    return;

                // The element column shows the focus object of the owning object. The owning
                // object itself is passed as the element, and FindResult also turns it into its
                // focus object.
                var element = obj as IDocumentObject;
                resultSet.Add(document, element,
                              Description.TypeAndName(DocumentObjectUtil.GetFocusObject(element)), constraint.ToString());

            });
        }

        /// <summary>
        /// A constraint passes if either enabled pattern occurs anywhere in it. The 'not' scan runs
        /// only when the 'or' scan found nothing. For example, with both flags on, "not(A/B)" fails
        /// the 'or' scan but passes the 'not' scan if A/B is an association step.
        /// </summary>
        private bool IsApplicable(XPathConstraint xPathConstraint)
        {
            bool found = false;
            if (limitToOrOverAssociations)
            {
                xPathConstraint.ForEachExpr(expr =>
                {
                    var be = expr as BinaryExpr;
                    // One matching 'or' among the expressions visited by ForEachExpr is enough to
                    // set the flag.
                    if (be != null && be.Op == "or" && ContainsAssocationStep(be.Lhs) && ContainsAssocationStep(be.Rhs))
                        found = true;
                });
            }

            if (!found && limitToNotAssociation)
            {
                xPathConstraint.ForEachExpr(expr =>
                {
                    var be = expr as FunctionCallExpr;
                    // A 'not' call with any argument count other than one is never counted.
                    if (be != null && be.FunctionName == "not" && be.Arguments.Count == 1 && ContainsAssocationStep(be.Arguments.First()))
                        found = true;
                });
            }
            return found;
        }

        /// <summary>
        /// Returns true if any visited location path has an association step as its path. The scan
        /// does not stop early after a match.
        /// </summary>
        private bool ContainsAssocationStep(Expr expr)
        {
            bool found = false;
            expr.ForEachExpr(e =>
            {
                var lp = e as LocationPath;
                if (lp != null && lp.Path is AssociationStep)
                    found = true;
            });

            return found;
        }
    }
}
