/*
 * An ApplicationException that also carries a DebuggerExceptionType, which the constructor sets
 * and Type exposes.
 */
using System;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
	public sealed class DebuggerException : ApplicationException
	{
		public DebuggerException(DebuggerExceptionType type, string message, Exception innerException = null) : base(message, innerException)
		{
			Type = type;
		}

		public DebuggerExceptionType Type { get; private set; }
	}
}
