/*
 * Declares a container of conditions bound to one enumeration, together with the three ways of
 * handling those conditions that the Description texts name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Enumerations
{
	public interface IConditionsContainer : IDocumentObject, IUndoManagerProvider
	{
		IList<Condition> Conditions { get; }
		Identifier<Enumeration> EnumId { get; }
	}

	/// <summary>
	/// Without an access modifier this enum is internal to its assembly. The explicit values 0 to 2
	/// fix the integer of each choice independently of member order.
	/// </summary>
	enum UpdateConditions
	{
		[Description("Update conditions; do not tick the editable/visible check box")]
		UpdateDoNotTick = 0,
		[Description("Update conditions; tick the editable/visible check box")]
		UpdateAndTick = 1,
		[Description("Do not update; fix resulting errors by hand")]
		DoNotUpdate = 2
	}
}
