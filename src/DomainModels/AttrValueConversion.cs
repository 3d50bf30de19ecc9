/*
 * One-time project conversion that visits every stored Attr and builds its Value from the legacy
 * fields. A non-null OldMicroflowId yields a CalculatedValue for that microflow; otherwise a
 * StoredValue holds OldDefaultValue. FixIDs then runs on each attribute once its new value is
 * attached.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.DomainModels
{
    /// <summary>
    /// Converts the now removed Attr.MicroflowId and Attr.DefaultValue into
    /// the correct ValueType.
    /// </summary>
    internal class AttrValueConversion : OneTimeConversionBase
    {
        public override string Name
        {
            get { return "Zenranix.Modeler.DomainModels.AttrValueConversion"; }
        }

        public override void Convert(IProject project)
        {
            foreach (Attr attr in project.GetAllStorageObjects<Attr>())
            {
                if (attr.OldMicroflowId != null)
                {
                    attr.Value = new CalculatedValue(attr, attr.OldMicroflowId);
                }
                else
                {
                    attr.Value = new StoredValue(attr, attr.OldDefaultValue);
                }
                FixIDs(attr);
            }
        }
    }
}
