/*
 * Three outcomes for saving changes. Save is declared first, so it is the default value, 0.
 */
namespace Zenranix.Modeler.Common
{
    internal enum SaveChangesResult { Save, Discard, Cancel }
}
