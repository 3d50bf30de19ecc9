/*
 * Abstract base for the value of an attribute, owned by an Attr. Each kind supplies its own
 * validation into Problems and reports the references it holds through CollectUsages.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.DomainModels
{
    /// <summary>
    /// Base for the value of an Attr.
    /// </summary>
    [ModelClass("DomainModels", "ValueType")]
    public abstract class ValueType : DocumentObject<Attr>
    {
        #region Constructors

        protected ValueType(Attr container)
            : base(container)
        {
        }

        #endregion

        #region Methods

        public abstract void Check(Problems problems);

        public abstract void CollectUsages(Usages usages);

        #endregion
    }
}
