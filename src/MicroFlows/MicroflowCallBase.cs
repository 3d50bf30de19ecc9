/*
 * Generic base for a stored call to a microflow-like target, holding an undoable target identifier
 * and an undoable list of argument mappings. Subclasses supply factories for identifiers and
 * mappings. The base uses them to test whether the mappings still match the target's parameters,
 * to report usages and problems, and to rename or list the variables that argument expressions
 * refer to. Changes to the identifier and to the list go through UndoManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using System.Collections;

namespace Zenranix.Modeler.MicroFlows
{
    public abstract class MicroflowCallBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier>
        : DocumentObject<IDocumentObject>, IUseVariable
		where TMicroflow : class, IMicroflowBase
		where TMicroflowIdentifier : Identifier<TMicroflow>
		where TParameterMapping : MicroflowCallParameterMappingBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier>
		where TParameterIdentifier : Identifier
    {
        /// <summary>
        /// Backing store for MicroflowId; the UndoAware wrapper is bound to this object.
        /// </summary>
        private readonly UndoAware<TMicroflowIdentifier> _microflowId;
        /// <summary>
        /// Protected so that subclasses can expose the same list to storage, as RuleCall does with
        /// DbParameterMappings.
        /// </summary>
        protected readonly UndoAwareList<TParameterMapping> parameterMappings;
		
        /// <summary>
        /// Builds the identifier that a mapping for the named parameter of the given target must
        /// carry. CheckParameters compares mappings against these identifiers.
        /// </summary>
        protected internal abstract TParameterIdentifier CreateParameterIdentifier(TMicroflowIdentifier microflowId, string name);

        /// <summary>
        /// Parses the "Module.Name" text of an identifier; an empty text gives null.
        /// </summary>
        public abstract TMicroflowIdentifier CreateMicroflowIdentifier(string text);

        public abstract TParameterMapping CreateParameterMapping(TParameterIdentifier parameterId, MicroFlowExpression argument);

        /// <summary>
        /// A null microflow gives null. Otherwise the identifier is cast to the concrete type, and
        /// the cast throws if the types differ.
        /// </summary>
        public TMicroflowIdentifier GetIdentifier(TMicroflow microflow)
        {
            return microflow == null ? null : (TMicroflowIdentifier)microflow.Identifier;
        }

        protected MicroflowCallBase(IDocumentObject container, TMicroflowIdentifier microflowId, IEnumerable<TParameterMapping> parameterMappings)
            : base(container)
        {
            _microflowId = new UndoAware<TMicroflowIdentifier>(this, microflowId);
            this.parameterMappings = new UndoAwareList<TParameterMapping>(this, parameterMappings);
        }

        /// <summary>
        /// Resolves the stored identifier to the target document. CheckParameters treats a null
        /// result as nothing to check.
        /// </summary>
        public TMicroflow Microflow => MicroflowId.ApplyResolve(this);

        [ModelProperty("Microflow")]
        public TMicroflowIdentifier MicroflowId
        {
            get { return _microflowId.Value; }
            set
            {
                // The property name passed here labels the undo step for this change.
                UndoManager.PropDo(this, "microflow", delegate
                {
                    _microflowId.Value = value;
                });
            }
        }

        /// <summary>
        /// Read-only view; edits go through ClearParameterMappings and AddParameterMapping so that
        /// they are undoable.
        /// </summary>
        public ReadOnlyList<TParameterMapping> ParameterMappings => parameterMappings.ReadOnly();

        public void ClearParameterMappings()
        {
            UndoManager.Do(this, "clear parameter mappings", delegate
            {
                parameterMappings.Clear();
            });
        }

        public void AddParameterMapping(TParameterMapping mapping)
        {
            UndoManager.Do(this, "add parameter mapping", delegate
            {
                parameterMappings.Add(mapping);
            });
        }

        public override string ToString()
        {
            return string.Concat(MicroflowId);
        }

        /// <summary>
        /// Forwards the scope variables to each mapping. RuleSplitCondition.Postprocess calls this
        /// with its split's scope variables.
        /// </summary>
        internal void CrappyPostprocess(List<Variable> scopeVariables)
        {
            foreach (TParameterMapping parameterMapping in parameterMappings)
            {
                parameterMapping.CrappyPostprocess(scopeVariables);
            }
        }

        internal void CollectUsages(Usages usages)
        {
            // Records the target microflow as used by this call, with an empty property path,
            // before adding the usages from each argument.
            usages.AddUsage(this, MicroflowId, "");
            foreach (TParameterMapping parameterMapping in parameterMappings)
            {
                parameterMapping.CollectUsages(usages);
            }
        }

        /// <summary>
        /// Checks run in a set order. A missing target stops checking. An entity-access mismatch is
        /// reported but checking goes on. A mapping set that no longer matches the target stops
        /// checking before the per-mapping checks run.
        /// </summary>
        internal void Check(MicroflowBase caller, IDocumentObject origin, Problems problems)
        {
            if (MicroflowId == null)
            {
                problems.AddError("No microflow selected.").At(origin);
                return;
            }

            MicroflowBase microflow = (MicroflowBase)MicroflowId.ResolveUntyped(this);

            // Only one combination is an error: a caller that does not apply entity access calling
            // a target that does. The other three combinations pass.
            if (!caller.ApplyEntityAccess && microflow.ApplyEntityAccess)
            {
                problems.AddError("A microflow/rule that does not apply entity access can only call microflows/rules that also do not apply entity access.").At(
                    origin);
            }

            // Per-mapping checks are skipped here, because they would be judged against parameters
            // the mappings no longer match.
            if (!CheckParameters())
            {
                problems.AddError("Parameter mapping needs to be refreshed.").At(origin);
                return;
            }

            foreach (TParameterMapping pm in parameterMappings)
            {
                pm.Check(origin, problems);
            }
        }

        /// <summary>
        /// Returns true when the target cannot be resolved. Otherwise it is true only when the
        /// counts are equal and every parameter has a mapping with the same identifier. For
        /// example, parameters A and B with mappings for A and C give equal counts of 2, but B
        /// matches no mapping, so the result is false. Duplicate mappings for A, A also fail at B.
        /// </summary>
        public bool CheckParameters()
        {
            TMicroflow microflow = Microflow;
            if (microflow == null)
            {
                return true;
            }

            var mfParams = microflow.GetParameters().ToList();
            if (mfParams.Count != parameterMappings.Count)
            {
                return false;
            }

            foreach (IMicroflowParameter parameter in mfParams)
            {
                TParameterIdentifier parameterId = CreateParameterIdentifier(MicroflowId, parameter.Name);
                if (!parameterMappings.Any(p => p.ParameterId.Equals(parameterId)))
                {
                    return false;
                }
            }

            return true;
        }

        public void RenameVariable(string oldName, string newName)
        {
            foreach (TParameterMapping mapping in parameterMappings)
            {
                // Mappings with no argument have nothing to rename and are skipped.
                if (mapping.Argument != null)
                {
                    mapping.Argument = mapping.Argument.RenameVariable(oldName, newName);
                }
            }
        }

        /// <summary>
        /// The list is not de-duplicated, so a variable used in two arguments can appear twice.
        /// Mappings with no argument add nothing.
        /// </summary>
        public IList<string> GetUsedVariables()
        {
            var result = new List<string>();
            foreach (TParameterMapping mapping in parameterMappings)
            {
                if (mapping.Argument != null)
                {
                    result.AddRange(mapping.Argument.GetReferredVariables());
                }
            }
            return result;
        }
    }
}
