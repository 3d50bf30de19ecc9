using System;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// Apply this attribute on document object classes, if you want the object to behave as a focus object, which is an
	/// object that can be scrolled to and automatically focussed.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class FocusObjectAttribute : Attribute
	{
	}
}
