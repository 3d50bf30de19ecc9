/*
 * Supplies a set of one-time conversions together with an integer Weight.
 */
using System.Collections.Generic;

namespace Zenranix.Modeler.Projects.Conversions
{
    public interface IOneTimeConversionProvider
    {
        IEnumerable<IOneTimeConversion> Conversions { get; }

        int Weight { get; }
    }
}
