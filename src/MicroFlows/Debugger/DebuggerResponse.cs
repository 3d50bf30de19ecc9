/*
 * Parses the server's JSON reply to a request and turns failures into exceptions. Any parse or
 * cast error becomes a Server DebuggerException carrying the raw text. Status 1 raises a Server
 * exception and any status above 1 raises a Client exception, each with the server message.
 * ResultAs deserializes the result object into a typed class.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
  internal class DebuggerResponse
  {
    public DebuggerResponse(string requestActionName, string responseText)
    {
      RequestActionName = requestActionName;
      ResponseText = responseText;

      try
      {
        var response = JObject.Parse(responseText);
        Status = (int)response["status"];
        // A missing message becomes an empty string, so Message is never null.
        Message = (string)response["message"] ?? "";
        Result = (JObject)response["result"];
      }
      catch (Exception e)
      {
        throw new DebuggerException(DebuggerExceptionType.Server, "Failed to parse response text for " + requestActionName + " request. Response text: " + responseText, e);
      }

      if (Status == 1)
        throw new DebuggerException(DebuggerExceptionType.Server, Message, null);
      if (Status > 1)
        throw new DebuggerException(DebuggerExceptionType.Client, Message, null);
    }

    public string RequestActionName { get; private set; }
    internal string ResponseText { get; private set; }

    public int Status { get; private set; }
    public JObject Result { get; private set; }
    public string Message { get; private set; }

    public TResult ResultAs<TResult>() where TResult : class
    {
      // Returns null when the reply had no result object. Otherwise it reserializes it to text and
      // deserializes that into TResult.
      return Result == null ? null : JsonConvert.DeserializeObject<TResult>(Result.ToString());
    }
  }
}
