/*
 * Exception for package failures whose text is the message, followed on a new line by the inner
 * exception when there is one.
 */
using System;

namespace Zenranix.Modeler.Packages
{
	public class PackageException : Exception
	{
		public PackageException(string message) : base(message)
		{ }

		public PackageException(string message, Exception innerException) : base(message, innerException)
		{ }

		public override string ToString()
		{
			if (InnerException != null)
			{
				return Message + Environment.NewLine + InnerException;
			}

			return Message;
		}
	}
}
