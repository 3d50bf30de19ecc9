/*
 * Holds a named constraint for an object-typed data set parameter, with an optional XPath
 * constraint. After loading, Postprocess binds the XPath to the entity of the owning parameter's
 * type. Usage collection and model checks are passed on to the XPath with labels that name the
 * parameter. Whenever no XPath is set, each of these steps is skipped.
 */
using System;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.OldGrid;
using Zenranix.Modeler.XPathConstraints;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.DataSets
{
    [ModelClass("DataSets", "DataSetObjectConstraint")]
    public class DataSetObjectConstraint : DataSetParameterConstraint, IPostprocess
    {
        private readonly UndoAware<string> name;
        private readonly UndoAware<XPathConstraint> constraint;

        public DataSetObjectConstraint(DataSetParameter container) : base(container)
        {
            // A new instance has an empty name and no XPath, so its grid text is empty and
            // Postprocess, CollectUsages and Check add nothing.
            name = new UndoAware<string>(this, "");
            constraint = new UndoAware<XPathConstraint>(this, null);
        }

        [ModelPropertyAttribute("Name", RetentionType.Document)]
        [GridEditorColumn("Name", 10)]
        public string Name
        {
            get { return name.Value; }
            set { UndoManager.PropDo(this, "name", () => name.Value = value); }
        }

        /// <summary>
        /// Reserved words are allowed here, unlike the strict config that DataSetParameter uses for
        /// parameter names.
        /// </summary>
        private static readonly NameConfig nameConfig = NameConfig.AllowReservedWordsConfig;

        public static NameConfig NameConfig
        {
            get { return DataSetObjectConstraint.nameConfig; }
        }

        [ModelPropertyAttribute("XPathConstraint", RetentionType.Document)]
        internal XPathConstraint Constraint
        {
            get { return constraint.Value; }
            set { UndoManager.PropDo(this, "constraint", () => constraint.Value = value); }
        }

        [GridEditorColumn("XPath constraint", 20, false)]
        public string GridText
        {
            get { return (Constraint != null) ? Constraint.ToString() : ""; }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// The context is built from the entity of the owning parameter's type, so it depends on
        /// Container.Type resolving to an entity.
        /// </summary>
        private XPathConstraintContext GetXPathConstraintContext()
        {            
            return new XPathConstraintContext(Container.Type.Entity, false, this);
        }

        public void Postprocess()
        {
            if (Constraint != null)
            {
                Constraint.PostProcess(GetXPathConstraintContext());
            }
        }

        /// <summary>
        /// The base call runs first, and then the XPath adds its usages under a label such as
        /// "XPath constraint of parameter 'Customer'".
        /// </summary>
        public override void CollectUsages(Usages usages)
        {
            base.CollectUsages(usages);
            if (Constraint != null)
            {
                Constraint.CollectUsages(this, "XPath constraint of parameter '" + Container.Name + "'", usages);
            }
        }

        /// <summary>
        /// Problems from the XPath are reported under a label such as "Parameter 'Customer'".
        /// </summary>
        public override void Check(Problems problems)
        {
            base.Check(problems);
            if (Constraint != null)
            {
                Constraint.Check(problems, this, String.Format("Parameter '{0}'", Container.Name));
            }
        }

    }
}
