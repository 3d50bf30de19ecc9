/*
 * Builds one call to the debugger server from an action name, an optional session token and named
 * parameters added through chained Param calls. ToJson writes these as an object with action,
 * session_token and params properties. Execute and CreateHttpRequest pass the work to the owning
 * DebuggerClient, which sends the request.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
  internal class DebuggerRequest
  {
    private readonly DebuggerClient client;
    private readonly string actionName;
    private readonly string sessionToken;
    private readonly Dictionary<string, object> parameters;

    public DebuggerRequest(DebuggerClient client, string actionName, string sessionToken)
    {
      this.client = client;
      this.actionName = actionName;
      this.sessionToken = sessionToken;

      parameters = new Dictionary<string, object>();
    }

    public string ActionName { get { return actionName; } }

    /// <summary>
    /// Each Param overload returns this so calls can be chained. Dictionary.Add throws
    /// ArgumentException if the same name is added twice.
    /// </summary>
    public DebuggerRequest Param(string name, int value)
    {
      parameters.Add(name, value);
      return this;
    }

    public DebuggerRequest Param(string name, string value)
    {
      parameters.Add(name, value);
      return this;
    }

    public DebuggerRequest Param(string name, IEnumerable<DebuggerBreakpoint> value)
    {
      parameters.Add(name, value);
      return this;
    }

    /// <summary>
    /// The default timeout of 100000 is passed unchanged to DebuggerClient.PerformRequest.
    /// </summary>
    public DebuggerResponse Execute(int timeout = 100000)
    {
      return client.PerformRequest(this, timeout);
    }

    public HttpWebRequest CreateHttpRequest(int contentLength, int timeout = 100000)
    {
      return client.CreateHttpRequest(contentLength, timeout);
    }

    public string ToJson()
    {
      var builder = new StringBuilder();
      using (JsonWriter writer = new JsonTextWriter(new StringWriter(builder)))
      {
        writer.WriteStartObject();
        writer.WritePropertyName("action");
        writer.WriteValue(actionName);
        // A null token leaves out the session_token property entirely rather than writing a JSON
        // null.
        if (sessionToken != null)
        {
          writer.WritePropertyName("session_token");
          writer.WriteValue(sessionToken);
        }
        writer.WritePropertyName("params");
        writer.WriteStartObject();
        WriteJsonParameterValues(writer, parameters);
        writer.WriteEndObject();
        writer.WriteEndObject();
        writer.Close();
      }
      return builder.ToString();
    }

    private static void WriteJsonParameterValues(JsonWriter writer, Dictionary<string, object> parameters)
    {
      foreach (var parameter in parameters)
      {
        writer.WritePropertyName(parameter.Key);
        // A breakpoint collection becomes a JSON array. Each element is serialized on its own by
        // JsonConvert and inserted raw. Ints and strings go through WriteValue.
        if (parameter.Value is IEnumerable<DebuggerBreakpoint>)
        {
          writer.WriteStartArray();
          foreach (var breakpoint in (parameter.Value as IEnumerable<DebuggerBreakpoint>))
          {
            writer.WriteRawValue(JsonConvert.SerializeObject(breakpoint));
          }
          writer.WriteEndArray();
        }
        else
        {
          writer.WriteValue(parameter.Value);
        }
      }
    }
  }
}
