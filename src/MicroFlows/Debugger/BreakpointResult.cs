/*
 * Deserialized reply with a success flag and a message, which default to false and empty.
 */
using Zenranix.Modeler.Utility;
using Newtonsoft.Json;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
	[UsedImplicitly]
	public class BreakpointResult
	{
		public BreakpointResult()
		{
			Success = false;
			Message = "";
		}

		[JsonProperty("success")]
		public bool Success { get; private set; }

		[JsonProperty("message")]
		public string Message { get; private set; }
	}
}
