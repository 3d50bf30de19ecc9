/*
 * Models a named, typed parameter of a data set that owns an undo-aware list of constraints. Check
 * and CollectUsages visit the parameter itself and then pass each call on to every constraint.
 * CreateConstraint picks the constraint class from a data type kind. UnifyParameters merges
 * parameter lists by name and records each type conflict as an UnifyParametersProblem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.OldGrid;
using Zenranix.Modeler.XPathConstraints;

namespace Zenranix.Modeler.DataSets
{
    [ModelClass("DataSets", "DataSetParameter")]
    public class DataSetParameter : DocumentObject<DataSet>, IActionParameter, INamedDocumentObject
    {
        readonly UndoAware<string> _name;
        readonly UndoAware<DataType> _type;
        readonly UndoAwareList<DataSetParameterConstraint> constraints;

        public DataSetParameter(DataSet container, string name, DataType type) : base(container)
        {
            _name = new UndoAware<string>(this, name);
            _type = new UndoAware<DataType>(this, type);
            constraints = new UndoAwareList<DataSetParameterConstraint>(this);
        }

        /// <summary>
        /// With an empty name and an Unknown type, Check reports "Unspecified data type." until a
        /// type is set.
        /// </summary>
        public DataSetParameter(DataSet container) : this(container, "", DataType.Unknown)
        {
        }

        [ModelPropertyAttribute("Name", RetentionType.Document)]
        public string Name
        {
            get { return _name.Value; }
            set { UndoManager.PropDo(this, "name", () => _name.Value = value); }
        }

        [ModelPropertyAttribute("Type", RetentionType.Document)]
        public DataType Type
        {
            get { return _type.Value; }
            set { UndoManager.PropDo(this, "type", () => _type.Value = value); }
        }

        [ModelPropertyAttribute("Constraints", RetentionType.Document)]
        internal UndoAwareList<DataSetParameterConstraint> Constraints
        {
            get { return constraints; }
        }

        internal bool IsObject
        {
            get { return this.Type.Kind == DataTypeKind.Object; }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", this.Name, this.Type);
        }

        /// <summary>
        /// Parameter names use the strict config, which ValidateInput in DataSetParameterForm
        /// applies before a name is accepted.
        /// </summary>
        private static readonly NameConfig nameConfig = NameConfig.Strict;

        public static NameConfig NameConfig
        {
            get { return DataSetParameter.nameConfig; }
        }

        /// <summary>
        /// The type's usages are collected first and then each constraint's, in list order.
        /// </summary>
        public void CollectUsages(Usages usages)
        {
            this.Type.CollectUsages(this, usages, "");

            foreach (DataSetParameterConstraint constraint in constraints)
            {
                constraint.CollectUsages(usages);
            }
        }

        /// <summary>
        /// Errors are added in a fixed order: the name against the container, then an unknown type,
        /// then whatever each constraint reports.
        /// </summary>
        public void Check(Problems problems)
        {
            problems.CheckName(nameConfig, Container, this.Name);

            if (Type.IsUnknown)
            {
                problems.AddError("Unspecified data type.").At(this, "Parameter '" + Name + "'");
            }

            foreach (DataSetParameterConstraint constraint in constraints)
            {
                constraint.Check(problems);
            }
        }

        /// <summary>
        /// Integer, IntegerRange and FloatRange give a numeric constraint, DateTimeRange gives a
        /// date and time constraint, and Object gives an object constraint. Any other kind, such as
        /// Float or DateTime, throws InvalidOperationException.
        /// </summary>
        internal DataSetParameterConstraint CreateConstraint(DataType dataType)
        {
            DataSetParameterConstraint constraint = null;
            switch (dataType.Kind)
            {
                case DataTypeKind.Integer:
                case DataTypeKind.IntegerRange:
                case DataTypeKind.FloatRange:
                    constraint = new DataSetNumericConstraint(this);
                    break;
                case DataTypeKind.DateTimeRange:
                    constraint = new DataSetDateTimeConstraint(this);
                    break;
                case DataTypeKind.Object:
                    constraint = new DataSetObjectConstraint(this);
                    break;
                default:
                    throw new InvalidOperationException("Unsupported type " + dataType.Kind);
            }
            return constraint;
        }

        /// <summary>
        /// Keeps the first parameter for each name, compared case-sensitively. A later parameter
        /// with the same name is dropped: silently if its type is equal, or with a problem if it
        /// differs. For example, a:Integer, b:String, a:Float gives result [a:Integer, b:String],
        /// one problem (a, Float, Integer), and the method returns false. Empty input gives an
        /// empty result and true.
        /// </summary>
        public static bool UnifyParameters(IEnumerable<DataSetParameter> parameterList, out List<DataSetParameter> result, out List<UnifyParametersProblem> problems)
        {
            problems = new List<UnifyParametersProblem>();
            result = new List<DataSetParameter>();

            bool isNew;
            foreach (DataSetParameter parameter in parameterList)
            {
                isNew = true;
                foreach (DataSetParameter unu in result)
                {
                    if (unu.Name == parameter.Name)
                    {
                        isNew = false;
                        if (!unu.Type.Equals(parameter.Type))
                        {
                            // De parameters hebben dezelfde naam, maar van verschillend datatype.
                            problems.Add(new UnifyParametersProblem(parameter.Name, parameter.Type, unu.Type));
                        }

                        // Names in result are unique, so no other entry can match once one has.
                        break;
                    }
                }
                if (isNew) result.Add(parameter);
            }
            return problems.Count == 0;
        }

        /// <summary>
        /// Looks a constraint up by its display text and returns the first match, or null if none
        /// matches. If two constraints render the same text, only the first can be found.
        /// </summary>
        internal DataSetParameterConstraint FindConstraint(string constraintText)
        {
            return constraints.FirstOrDefault(c => c.ToString() == constraintText);
        }
    }

    /// <summary>
    /// Records a name clash found by UnifyParameters. Type1 is the type of the dropped, later
    /// parameter and Type2 is the type of the parameter that was kept.
    /// </summary>
    public class UnifyParametersProblem
    {
        private readonly string parameterName;
        private readonly DataType type1;
        private readonly DataType type2;

        internal UnifyParametersProblem(string parameterName, DataType type1, DataType type2)
        {
            this.parameterName = parameterName;
            this.type1 = type1;
            this.type2 = type2;
        }

        public string ParameterName
        {
            get { return parameterName; }
        }

        public DataType Type1
        {
            get { return type1; }
        }

        public DataType Type2
        {
            get { return type2; }
        }
    }
}
