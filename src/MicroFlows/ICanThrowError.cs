/*
 * A document object whose failures are handled according to an ErrorHandlingType setting, together
 * with a flag for custom errors.
 */
using System.Collections.Generic;
using System.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.IO;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.Gui.Forms;
using Zenranix.Modeler.Utility.Images;
using Zenranix.Modeler.Main;
// ReSharper disable PossibleNullReferenceException

namespace Zenranix.Modeler.MicroFlows
{
	public interface ICanThrowError : IDocumentObject
	{
		bool ThrowsCustomError { get; }

		/// <summary>
		/// The setter accepts any ErrorHandlingType. GetAllowedErrorHandlingTypes returns the list
		/// of types this object permits, so the two can disagree unless callers check that list.
		/// </summary>
		ErrorHandlingType ErrorHandlingType { get; set; }

		List<ErrorHandlingType> GetAllowedErrorHandlingTypes();
	}
}
