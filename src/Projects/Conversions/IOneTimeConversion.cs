/*
 * A named conversion that is applied to a whole project by Convert.
 */
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Projects.Conversions {
	public interface IOneTimeConversion {
		string Name { get; }
		void Convert(IProject project);
	}
}
