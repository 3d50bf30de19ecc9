/*
 * Supplies an ICustomTypeDescriptor for its properties; the returned value is annotated as never
 * null.
 */
namespace Zenranix.Modeler.Common
{
    using Zenranix.Modeler.Utility;
    using System.ComponentModel;

    public interface ICustomPropertiesProvider
    {
        [NotNullAttribute] ICustomTypeDescriptor GetCustomProperties();
    }
}
