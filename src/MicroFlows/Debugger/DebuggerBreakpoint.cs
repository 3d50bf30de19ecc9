/*
 * A breakpoint request serialized to JSON as microflow_name, object_id and condition. Values are
 * fixed by the constructor, and the private properties are reachable only by the serializer.
 */
using Zenranix.Modeler.Utility;
using Newtonsoft.Json;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
	public class DebuggerBreakpoint
	{
		public DebuggerBreakpoint(string microflowName, string objectID, string condition)
		{
			this.MicroflowName = microflowName;
			this.ObjectID = objectID;
			this.Condition = condition;
		}

        private string breakpointMicroflowName;

        /// <summary>
        /// Json.NET serializes this private property because of the attribute; its getter is
        /// reached only by the serializer.
        /// </summary>
        [JsonProperty("microflow_name")]
		private string MicroflowName {
            [UsedImplicitly]
            get { return breakpointMicroflowName; }
            set { breakpointMicroflowName = value;}
        }

        private string breakpointObjectID;

        [JsonProperty("object_id")]
        private string ObjectID {
            [UsedImplicitly]
            get { return breakpointObjectID; }
            set { breakpointObjectID = value;}
        }

        private string breakpointCondition;

        [JsonProperty("condition")]
		private string Condition {
            [UsedImplicitly]
            get { return breakpointCondition; }
            set { breakpointCondition = value;}
        }
	}
}
