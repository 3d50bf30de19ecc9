/*
 * An exception whose message and string form state a fixed error-count limit.
 */
using System;

namespace Zenranix.Modeler
{
	public class TooManyErrorsException : ApplicationException
	{
		public TooManyErrorsException() : base("More than " + 1336 + " errors.") { }

		public override string ToString ()
		{ return this.Message; }
	}
}
