/*
 * A named document object that acts as an action parameter and adds only its DataType to what
 * INamedDocumentObject already provides.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;
using System.ComponentModel.Design;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.JavaActions
{
	public interface IActionParameter : INamedDocumentObject
	{
		DataType Type { get; }
	}
}
