/*
 * Holds the access settings of one data set parameter for one module role, as a list of constraint
 * entries that can each be switched on or off. UpdateModel builds the expected constraint texts
 * from the parameter's type. It keeps existing entries by text, creates missing ones, and replaces
 * the list only when the sequence of texts differs. GetAccessLevel turns the enabled flags into
 * full, limited or no access. Check removes this record once its parameter has left the data set,
 * and it reports a "(not empty)" entry that is enabled alone.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Security
{
    [ModelClass("DataSets", "DataSetParameterAccess")]
    public class DataSetParameterAccess : DocumentObject<DataSetModuleRoleAccess>
    {
        /// <summary>
        /// Extra constraint text added for object-kind parameters; Check and the error message
        /// treat it apart from the other entries.
        /// </summary>
        public const string NOT_EMPTY = "(not empty)";
        private string parameterName;
        private readonly UndoAwareList<DataSetConstraintAccess> constraintAccessList;

        public DataSetParameterAccess(DataSetModuleRoleAccess container, string parameterName) : base(container)
        {
            this.parameterName = parameterName;
            constraintAccessList = new UndoAwareList<DataSetConstraintAccess>(this);
        }

        public void Check(Problems problems)
        {
            // Goes up from the module role record to the data set access and then to the data set,
            // whose parameters are matched by name.
            DataSetParameter parameter = Container.Container.Container.Parameters.FirstOrDefault(p => p.Name == ParameterName);
            if (parameter == null)
            {
                // The record now points at a parameter that no longer exists, so it removes itself
                // from its container's list through the undo manager and skips the remaining
                // checks.
                UndoManager.JustDo(this, () => Container.ParameterAccessList.Remove(this));
                return;
            }
            if (!parameter.IsObject)
                return; // only check other constraints when our parameter is an object reference
            // check if at least one combination is selected which is not empty
            bool notEmptyEnabled = constraintAccessList.First(c => c.ConstraintText == NOT_EMPTY).Enabled;
            if (!notEmptyEnabled)
                return;
            IEnumerable<DataSetConstraintAccess> relevantCombinations =
                constraintAccessList.Where(c => c.ConstraintText != NOT_EMPTY).Where(c => c.Enabled);
            // Example: "(not empty)" is enabled and every other entry is disabled, so no other
            // constraint is selected and an error is reported at this record.
            if (!relevantCombinations.Any())
                problems.AddError("{0} can only be enabled when at least one other constraint is enabled", NOT_EMPTY).At(this);
        }

        /// <summary>
        /// Starts with an empty parameter name, which the ParameterName setter can fill in
        /// afterwards.
        /// </summary>
        [UsedImplicitly]
        private DataSetParameterAccess(DataSetModuleRoleAccess container) : this(container, "")
        {
        }

        [ModelProperty("ParameterName", RetentionType.Eager)]
        public string ParameterName
        {
            get { return parameterName; }
            set { parameterName = value; }
        }

        [ModelProperty("ConstraintAccessList", RetentionType.Eager)]
        public UndoAwareList<DataSetConstraintAccess> ConstraintAccessList
        {
            get { return constraintAccessList; }
        }
        
        /// <summary>
        /// Rebuilds the entries in the order AllConstraintTexts gives them. Matching by text keeps
        /// each existing entry's enabled flag. New entries start enabled for non-object parameters
        /// and disabled for object ones. The method returns true only when the text sequence
        /// differs, so a changed flag alone never counts as modified.
        /// </summary>
        internal bool UpdateModel(DataSetParameter parameter)
        {
            List<DataSetConstraintAccess> newModel = new List<DataSetConstraintAccess>();
            DataSetConstraintAccess dsca;
            foreach (string constraintText in AllConstraintTexts(parameter))
            {
                dsca = FindConstraintAccess(constraintText);
                if (dsca == null)
                {
                    // If boolean / enum: all constraints enabled.
                    dsca = new DataSetConstraintAccess(this, constraintText, !parameter.IsObject);
                }
                // Two constraints with the same text resolve to one entry, which is added only
                // once.
                if (!newModel.Contains(dsca))
                    newModel.Add(dsca);
            }
            bool modified = !newModel.Select(access => access.ConstraintText).SequenceEqual(constraintAccessList.Select(access => access.ConstraintText));
            if (modified)
            {
                constraintAccessList.Clear();
                constraintAccessList.AddRange(newModel);
            }
            return modified;
        }

        /// <summary>
        /// Boolean gives "true" and "false", and enumeration gives its value names, or none when
        /// the enumeration can't be resolved. Any other kind gives each constraint's text. A
        /// trailing entry follows: none for boolean, "(not empty)" for object, and "(empty)"
        /// otherwise. For example, an enumeration with values Red and Green yields Red, Green,
        /// (empty).
        /// </summary>
        private static IEnumerable<string> AllConstraintTexts(DataSetParameter parameter)
        {
            switch (parameter.Type.Kind)
            {
                case Common.DataTypeKind.Boolean:
                    yield return "true";
                    yield return "false";
                    break;
                case Common.DataTypeKind.Enumeration:
                    var enumeration = IdentifierUtil.Resolve<Enumeration>(parameter.Type.EnumerationId, parameter);
                    if (enumeration != null)
                    {
                        foreach (var ev in enumeration.Values)
                            yield return ev.Name;
                    }
                    break;
                default:
                    foreach (var constraint in parameter.Constraints)
                        yield return constraint.ToString();
                    break;
            }
            switch (parameter.Type.Kind)
            {
                case Common.DataTypeKind.Boolean:
                    break;
                case Common.DataTypeKind.Object:
                    yield return NOT_EMPTY;
                    break;
                default:
                    yield return "(empty)";
                    break;
            }
        }

        private DataSetConstraintAccess FindConstraintAccess(string constraintText)
        {
            return constraintAccessList.FirstOrDefault(a => a.ConstraintText == constraintText);
        }

        /// <summary>
        /// An empty list means full access. Otherwise it counts entries whose flag equals
        /// !IsObject. A non-object parameter counts enabled entries: all gives Full, none gives No,
        /// and a mix gives Limited. An object parameter counts disabled entries, so it never gets
        /// No. With three entries and one enabled, two are disabled, which gives Limited.
        /// </summary>
        internal AccessLevel GetAccessLevel(DataSetParameter parameter)
        {
            if (constraintAccessList.Count == 0)
                return AccessLevel.Full;
            // constraints not working on entities can only be disabled
            bool accessible = !parameter.IsObject;
            int enabledCount = constraintAccessList.Count(constraintAccess => constraintAccess.Enabled == accessible);
            if (enabledCount == constraintAccessList.Count)
                return AccessLevel.Full;
            if (enabledCount == 0 && !parameter.IsObject)
                return AccessLevel.No;
            // some combinations of constraints are enabled and some are disabled(no in the case of entity constraints)
            return AccessLevel.Limited;
        }
    }
}
