/*
 * Three-valued answer of Yes, No or Both. Yes is the default value, 0.
 */
namespace Zenranix.Modeler.Common
{
	internal enum Trool
	{
		Yes,
		No,
		Both
	}
}
