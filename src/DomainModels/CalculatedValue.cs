/*
 * An attribute value computed by a microflow. It holds an undoable microflow identifier and a flag
 * for passing the owning entity. Check validates in stages: the attribute type must allow
 * calculation, a microflow must be selected, and every microflow reachable from it must be free of
 * side effects. The microflow must also match the parameters from GetParameters and the type from
 * GetReturnType, and none of the reachable microflows may use the attribute being calculated.
 * CollectUsages reports the microflow reference.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
    /// <summary>
    /// Calculated value.
    /// </summary>
    [ModelClass("DomainModels", "CalculatedValue")]
    public class CalculatedValue : ValueType
    {
        #region Fields

        /// <summary>
        /// Default for PassEntity in the public constructor, so new calculated values receive the
        /// owning entity unless told otherwise.
        /// </summary>
        public const bool DEFAULT_PASS_ENTITY = true;
        private readonly UndoAware<bool> _passEntity;
        private readonly UndoAware<MicroflowIdentifier> _microFlowId;

        #endregion

        #region Constructors

        public CalculatedValue(Attr container, MicroflowIdentifier microflowId, bool passEntity = DEFAULT_PASS_ENTITY)
            : base(container)
        {
            _microFlowId = new UndoAware<MicroflowIdentifier>(this, microflowId);
            _passEntity = new UndoAware<bool>(this, passEntity);
        }

        /// <summary>
        /// Creates a value with no microflow selected and PassEntity at its default of true; Check
        /// reports such a value as having no microflow.
        /// </summary>
        [UsedImplicitly]
        protected CalculatedValue(Attr container)
            : this(container, null)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Whether the entity that owns this attribute should be passed as a parameter to the microflow.
        /// </summary>
        [ModelProperty("PassEntity", RetentionType.Full)]
        public bool PassEntity
        {
            get { return _passEntity.Value; }
            set { _passEntity.Value = value; }
        }

        /// <summary>
        /// The identifier of the microflow referred to by this attribute, if any.
        /// </summary>
        [ModelProperty("Microflow", RetentionType.Full)]
        public MicroflowIdentifier MicroflowId
        {
            get { return _microFlowId.Value; }
            set { _microFlowId.Value = value; }
        }

        /// <summary>
        /// The microflow referred to by this attribute, or null if there is no microflow.
        /// </summary>
        public IMicroflow Microflow
        {
            // Resolves the stored identifier on every read, so the result follows whatever
            // microflow the identifier currently names and can be null.
            get { return IdentifierUtil.ApplyResolve(MicroflowId, this); }
            set
            {
                MicroflowId = value.Apply(v => v.Identifier);
            }
        }

        #endregion

        #region Methods

        public override void Check(Problems problems)
        {
            // This type error does not end the check, so the microflow errors below can be
            // reported alongside it.
            if (Container.Type == AttributeType.AutoNumber || Container.Type == AttributeType.HashString || Container.Type == AttributeType.Binary)
            {
                problems.AddError("An attribute of type AutoNumber, Binary or HashString cannot be calculated by a microflow.").At(this);
            }
            IMicroflow microflow = IdentifierUtil.ApplyResolve(MicroflowId, this);
            if (microflow == null)
            {
                problems.AddError("No microflow selected.").AtProperty(this, "Microflow");
                // Without a microflow the remaining checks have nothing to inspect, so they are
                // skipped.
                return;
            }

            // The selected microflow and those it reaches form one set, which feeds both the
            // side-effect check and the recursion check.
            IDictionary<IDocumentObject, IMicroflowBase> visitedMicroflows = microflow.GetReachableMicroflows(this);

            MicroflowUtil.CheckSideEffectFree(this, visitedMicroflows, problems, "it is used as the source of an attribute");

            // Expected signature: one parameter of the owning entity's object type when PassEntity
            // is set, none otherwise, returning the attribute's own data type.
            Result result = MicroflowUtil.CheckSignature(microflow,
                                                         GetParameters().Select(nt => nt.Type).ToList(), GetReturnType());
            if (result.Failed)
            {
                problems.AddError(result).AtProperty(this, "Microflow").At(microflow);
            }

            CheckRecursiveCalculatedAttribute(problems, visitedMicroflows.Values);
        }

        public List<NameAndType> GetParameters()
        {
            var parameters = new List<NameAndType>();
            if (PassEntity)
            {
                IEntity entity = Container.Container;
                // The parameter is named after the entity; e.g. for an attribute on entity Order
                // with PassEntity true, the list holds one entry named Order typed as an Order
                // object.
                parameters.Add(new NameAndType(entity.Name, DataType.Object(entity)));
            }
            return parameters;
        }

        public DataType GetReturnType()
        {
            return DataType.FromAttribute(Container);
        }

        public override void CollectUsages(Usages usages)
        {
            usages.AddUsage(this, MicroflowId);
        }

        private void CheckRecursiveCalculatedAttribute(Problems problems, IEnumerable<IMicroflowBase> visitedMicroflows)
        {
            foreach (IMicroflowBase microflow in visitedMicroflows)
            {
                var usages = new Usages();
                microflow.CollectUsages(usages);
                // Searches each reachable microflow's usages for this attribute's identifier;
                // every hit is reported both at the spot that uses it and at this value.
                foreach (Usage usage in usages.FindUsagesOf(this, Container.Identifier, false, false))
                {
                    problems.AddError("{0} cannot be used during its own calculation.", Description.TypeAndName(this, false, true)).At(usage.Origin).At(this);
                }
            }
        }

        #endregion
    }
}
