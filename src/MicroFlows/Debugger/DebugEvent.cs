/*
 * An event read from the debugger's JSON. Ids arrive as strings and are parsed into Guids on each
 * read. The variables map is converted into a name-ordered sequence of debugger values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
	[UsedImplicitly]
	public class DebugEvent
	{
		public DebugEvent()
		{
			// Provides an empty map when the JSON has no variables key, so GetVariables can still
			// enumerate.
			this.Variables = new Dictionary<string, JObject>();
		}

        private string mfIdText;

        private string debugIdText;

		[JsonIgnore]
		public Guid DebugId
		{
			// Parsed on every access. new Guid throws if the stored text is null or is not
			// GUID-formatted, for example before deserialization has filled it.
			get { return new Guid(debugIdText); } 
		}

        [JsonProperty("debug_id")]
        private string DebugIdText {
            get { return debugIdText; }
            [UsedImplicitly]
            set { debugIdText = value;}
        }

		[JsonIgnore]
		public Guid MicroflowId 
		{ 
			get { return new Guid(mfIdText); }
		}

        [JsonProperty("microflow_id")]
        private string MicroflowIdText {
            get { return mfIdText; }
            [UsedImplicitly]
            set { mfIdText = value;}
        }

        private string mfName;

        [JsonProperty("microflow_name")]
        public string MicroflowName {
            get { return mfName; }
            [UsedImplicitly]
            private set { mfName = value;}
        }

        private string mfObjectText;

        [JsonIgnore]
        public Guid MicroflowObjectID {
            get { return new Guid(mfObjectText); }
        }

        [JsonProperty("object_id")]
        private string MicroflowObjectIdText {
            get { return mfObjectText; }
            [UsedImplicitly]
            set { mfObjectText = value;}
        }

        private string mfObjectName;

        [JsonProperty("object_name")]
        public string MicroflowObjectName {
            get { return mfObjectName; }
            [UsedImplicitly]
            private set { mfObjectName = value;}
        }


		[JsonProperty("variables")]
		private Dictionary<string, JObject> Variables { get; set; }

		public IEnumerable<DebuggerValue> GetVariables()
		{
			// Select and OrderBy are deferred, so each enumeration of the result runs the
			// conversion again, and results come back sorted by Name rather than in JSON order.
			return Variables.Select(pair => DebuggerClient.ConvertValue(pair.Key, pair.Value, false))
				.OrderBy(v => v.Name);
		}
	}
}
