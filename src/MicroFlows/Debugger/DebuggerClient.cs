using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Zenranix.Modeler.Utility;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
    /// <summary>
    /// Represents a client connected to the microflow debugger of Zenranix Business Server.
    /// </summary>
    public class DebuggerClient
    {
        private const string NULL_VALUE = "(empty)";

        private const string START_SESSION_ACTION_NAME = "start_session";
        private readonly string url;
        private readonly string password;
        private readonly string userAgent;
        private readonly EventPoller eventPoller;
        private string sessionToken;
        
        /// <summary>
        /// Occurs when the debugger sends a debug event (the debugger has entered a new microflow activity).
        /// </summary>
        public event Action<DebugEvent> DebugEventReceived;
        
        /// <summary>
        /// Occurs when the connection to the debugger is closed.
        /// </summary>
        public event Action<DisconnectedType, Exception> Disconnected;

        /// <summary>
        /// Constructs a client for microflow debugging.
        /// </summary>
        /// <param name="url">URL to reach the debugger.</param>
        /// <param name="password">Debugger password.</param>
        /// <param name="userAgent">Value for the HTTP User-Agent header field.</param>
        public DebuggerClient(string url, string password, string userAgent)
        {
            // Normalized to end with "/" because every action is posted to this one URL.
            if (!url.EndsWith("/"))
                url += "/";

            this.url = url;
            this.password = password;
            this.userAgent = userAgent;

            // The poller is created once per client and its events are forwarded. Handlers are
            // raised from the poller, whose thread StartReceivingEvents describes as a background
            // thread, so UI subscribers may need to marshal.
            eventPoller = new EventPoller(this);
            eventPoller.DebugEventReceived += RaiseDebugEventReceived;
            eventPoller.Disconnected += RaiseDisconnected;
        }

        private void RaiseDebugEventReceived(DebugEvent debugEvent)
        {
            if (DebugEventReceived != null)
                DebugEventReceived(debugEvent);
        }

        private void RaiseDisconnected(DisconnectedType type, Exception exception)
        {
            if (Disconnected != null)
                Disconnected(type, exception);
        }

        internal DebuggerRequest CreateRequest(string actionName)
        {
            // Every action except start_session needs the token that only StartSession stores, so
            // StartSession must run first. start_session itself is sent with whatever token is
            // held, null on the first call.
            if (actionName != START_SESSION_ACTION_NAME && sessionToken == null)
                throw new InvalidOperationException("Use StartSession to setup a session first.");

            return new DebuggerRequest(this, actionName, sessionToken);
        }

        /// <summary>
        /// Starts a new debug session with the specified breakpoints.
        /// </summary>
        /// <param name="breakpoints">All breakpoints that are to be activated.</param>
        /// <returns>Information about the session just started.</returns>
        public StartSessionResult StartSession(IEnumerable<DebuggerBreakpoint> breakpoints)
        {
            var result = CreateRequest(START_SESSION_ACTION_NAME)
                .Param("breakpoints", breakpoints)
                .Execute()
                .ResultAs<StartSessionResult>();

            // The token is kept only after a successful response. If Execute throws, the previous
            // token (or null) stays. StopSession does not clear it, so later requests still pass
            // the check in CreateRequest.
            sessionToken = result.SessionToken;
            return result;
        }

        /// <summary>
        /// Stops the current debug session.
        /// </summary>
        public void StopSession()
        {
            CreateRequest("stop_session").Execute();
        }

        /// <summary>
        /// Issues a command that controls debug execution.
        /// </summary>
        /// <param name="command">The debug command to execute.</param>
        /// <param name="debugId">The identifier of the debug session that the command should be applied to.</param>
        public void IssueCommand(DebuggerCommand command, Guid debugId)
        {
            ExecuteControlCommand(GetCommandName(command), debugId);
        }

        private static string GetCommandName(DebuggerCommand command)
        {
            switch (command)
            {
                case DebuggerCommand.StepInto:
                    return "step_into";

                case DebuggerCommand.StepOver:
                    return "step_over";

                case DebuggerCommand.StepOut:
                    return "step_out";

                case DebuggerCommand.Continue:
                    return "continue";

                default:
                    // Command values outside the four handled cases are rejected before any
                    // request is sent.
                    throw new ArgumentOutOfRangeException("command");
            }
        }

        private void ExecuteControlCommand(string commandName, Guid debugId)
        {
            CreateRequest(commandName)
                .Param("debug_id", debugId.ToString())
                .Execute();
        }

        /// <summary>
        /// Adds breakpoint to set of active breakpoints.
        /// </summary>
        /// <param name="objectID">An object id (can be a microflow, or an element) that will trigger the breakpoint.</param>
        /// <param name="microflowName">Name of the microflow (or nanoflow) that contains the activity that triggers the breakpoint.</param>
        /// <param name="condition">Condition used to break</param>
        public void AddBreakpoint(string microflowName, string objectID, string condition)
        {
            CreateRequest("add_breakpoint")
                .Param("microflow_name", microflowName)
                .Param("object_id", objectID)
                .Param("condition", condition)
                .Execute();
        }

        /// <summary>
        /// Removes breakpoint from the set of active breakpoints.
        /// </summary>
        /// <param name="objectID">An object id (can be a microflow, or an element) that identifies a breakpoint.</param>
        public void RemoveBreakpoint(string objectID)
        {
            CreateRequest("remove_breakpoint")
                .Param("object_id", objectID)
                .Execute();
        }

        /// <summary>
        /// Gets a variable of object type from the current state of the debugger.
        /// </summary>
        /// <param name="debugId">The identifier of the debug session.</param>
        /// <param name="variableName">The name of the object variable to get.</param>
        /// <returns>The object variable.</returns>
        public GetObjectResult GetObject(Guid debugId, string variableName)
        {
            return CreateRequest("get_object")
                .Param("debug_id", debugId.ToString())
                .Param("variable_name", variableName)
                .Execute()
                .ResultAs<GetObjectResult>();
        }

        /// <summary>
        /// Gets a variable of list type from the current state of the debugger. No objects are returned, just the size and a list id
        /// that can be used with <see cref="DebuggerClient.GetObjectFromList" /> to fetch individual objects.
        /// </summary>
        /// <param name="debugId">The identifier of the debug session.</param>
        /// <param name="variableName">The name of the list variable to get.</param>
        /// <returns>The list.</returns>
        public GetListResult GetList(Guid debugId, string variableName)
        {
            return CreateRequest("get_list")
                .Param("debug_id", debugId.ToString())
                .Param("variable_name", variableName)
                .Execute()
                .ResultAs<GetListResult>();
        }

        /// <summary>
        /// Gets an object from a list that was fetched with <see cref="DebuggerClient.GetList" />.
        /// </summary>
        /// <param name="debugId">The identifier of the debug session.</param>
        /// <param name="variableName">The name of the list variable.</param>
        /// <param name="index">The zero-based index in the list.</param>
        /// <returns>The object in the list.</returns>
        public GetObjectResult GetObjectFromList(Guid debugId, string variableName, int index)
        {
            return CreateRequest("get_object_from_list")
                .Param("debug_id", debugId.ToString())
                .Param("variable_name", variableName)
                .Param("index", index)
                .Execute()
                .ResultAs<GetObjectResult>();
        }

        /// <summary>
        /// Starts a background thread that fetches debug events with long-polling.
        /// </summary>
        public void StartReceivingEvents()
        {
            eventPoller.Start();
        }

        /// <summary>
        /// Terminates the background thread that was started by <see cref="StartReceivingEvents" />.
        /// </summary>
        public void StopReceivingEvents()
        {
            eventPoller.Stop();
        }

        internal DebuggerResponse PerformRequest(DebuggerRequest request, int timeout)
        {
            string actionName = request.ActionName;
            HttpWebResponse httpResponse = DoHttpRequest(url, password, userAgent, request.ToJson(), timeout);
            string jsonResponse = HttpUtil.GetResponseText(httpResponse);
            return new DebuggerResponse(actionName, jsonResponse);
        }

        /// <summary>
        /// Lets the event poller build requests with the same URL, password header and User-Agent
        /// as normal actions.
        /// </summary>
        internal HttpWebRequest CreateHttpRequest(int contentLength, int timeout)
        {
            return ComposeHttpRequest(url, password, userAgent, contentLength, timeout);
        }

        private static HttpWebResponse DoHttpRequest(string url, string password, string userAgent, string json, int timeout)
        {
            // ContentLength must be the UTF-8 byte count, not the string length. For example, "é"
            // is 1 char but 2 bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            int contentLength = bytes.Length;

            HttpWebRequest request = ComposeHttpRequest(url, password, userAgent, contentLength, timeout);
            try
            {
                using (Stream requestStream = request.GetRequestStream())
                    requestStream.Write(bytes, 0, bytes.Length);

                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                // The server will return status code 401 and 404 with a message text,
                // but the web request class throws an exception on these codes.
                var httpResponse = (HttpWebResponse)ex.Response;
                if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.NotFound)
                    throw new DebuggerException(DebuggerExceptionType.NotFound, "There is no debugger.", null);
                if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.Unauthorized)
                    throw new DebuggerException(DebuggerExceptionType.Unauthorized, "Access denied.", null);

                // Anything other than 404 or 401, including timeouts and connection failures, is
                // rethrown as the original WebException.
                throw;
            }
        }

        private static HttpWebRequest ComposeHttpRequest(string url, string password, string userAgent, int contentLength, int timeout)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";
            request.ContentLength = contentLength;
            // The password is sent as Base64 of its UTF-8 bytes, so "abc" becomes "YWJj".
            request.Headers.Add("X-Debugger-Authentication", Convert.ToBase64String(Encoding.UTF8.GetBytes(password)));
            request.UserAgent = userAgent;
            request.Timeout = timeout;
            // Timeout bounds only obtaining the stream and response. Reading the response body
            // waits with no limit.
            request.ReadWriteTimeout = Timeout.Infinite;
            return request;
        }

        /// <summary>
        /// Converts a JSON structure that presents an object, enumeration, list etc. to something less JSON-specific.
        /// Using JSON-specific objects in UI controls would be inconvenient (even though JSON.Net does give it full
        /// data-binding support), because that would change each time the file format was changed or another debugger
        /// was connected to.
        /// </summary>
        public static DebuggerValue ConvertValue(string name, JObject valueObj, bool inObject)
        {
            // A missing "value" is shown as NULL_VALUE. "inObject" decides only whether simple
            // values are tagged as object members or variables.
            var valueType = (string)valueObj["type"];
            var value = valueObj["value"];
            var simpleValueType = inObject ? SimpleValueType.Attribute : SimpleValueType.Variable;
            switch (valueType)
            {
                case "null":
                    return new SimpleValue(simpleValueType, name, "Empty", NULL_VALUE);

                case "boolean":
                    return new SimpleValue(simpleValueType, name, "Boolean", value != null ? ((bool)value ? "true" : "false") : NULL_VALUE);

                case "auto_number":
                    return new SimpleValue(simpleValueType, name, "AutoNumber", value != null ? (LongValueToString(value) ?? "") : NULL_VALUE);

                case "integer":
                    return new SimpleValue(simpleValueType, name, "Integer", value != null ? (LongValueToString(value) ?? "") : NULL_VALUE);

                case "long":
                    return new SimpleValue(simpleValueType, name, "Long", value != null ? LongValueToString(value) : NULL_VALUE);

                case "double":
                    return new SimpleValue(simpleValueType, name, "Float", value != null ? (DoubleValueToString(value) ?? "") : NULL_VALUE);

                case "currency":
                    return new SimpleValue(simpleValueType, name, "Currency", value != null ? (DoubleValueToString(value) ?? "") : NULL_VALUE);

                case "string":
                    // Strings get both a display value and a quoted literal. The literal is
                    // truncated by SimpleValue.TruncateValue and quotes are doubled, so it's
                    // becomes 'it''s'.
                    return new SimpleValue(simpleValueType, name, "String", value != null ? (string)value : NULL_VALUE, value != null ? LiteralStringValue((string)value) : NULL_VALUE);

                case "hash_string":
                    return new SimpleValue(simpleValueType, name, "HashString", value != null ? (string)value : NULL_VALUE);

                case "date_time":
                    // Shows both the UTC time and the session time, each on its own line.
                    return new SimpleValue(simpleValueType, name, "Date and Time", value != null ?
                        "UTC time: " + ((string)value) + Environment.NewLine +
                        "Session time: " + ((string)valueObj["session_time"])
                        : NULL_VALUE);

                case "binary":
                    // Binary contents are never shown, even when a value is present.
                    return new SimpleValue(simpleValueType, name, "Binary", "(not shown)");

                case "enum":
                    return new SimpleValue(simpleValueType, name, "Enumeration '" + ((string)valueObj["enumeration_name"]) + "'", value != null ? ((string)value) : NULL_VALUE);

                case "reference":
                    // Reference and reference-set values use their own SimpleValueType whatever
                    // "inObject" says.
                    return new SimpleValue(SimpleValueType.Reference, name, "Reference", GetReferenceValue(value));

                case "reference_set":
                    return new SimpleValue(SimpleValueType.ReferenceSet, name, "Reference set", GetReferenceSetValue(value));

                case "object":
                    // Only the identity and size are converted here, and the contents are fetched
                    // later. An absent "id" or "size" makes the cast throw.
                    return new ObjectValue(name, (long)valueObj["id"], ((string)valueObj["entity"]), (string)valueObj["state"]);

                case "list":
                    return new ListValue(name, (int)valueObj["size"]);

                default:
                    // Unknown types are still displayed: the type name in quotes and the raw JSON
                    // on one line.
                    return new SimpleValue(simpleValueType, name, "\"" + valueType + "\"", valueObj.ToString(Formatting.None));
            }
        }

        private static string LiteralStringValue(string value)
        {
            return '\'' + SimpleValue.TruncateValue(value).Replace("'", "''") + '\'';
        }

        private static string LongValueToString(JToken value)
        {
            // Uses invariant culture, so the output does not depend on the user's regional number
            // format.
            return ((long)value).ToString(CultureInfo.InvariantCulture.NumberFormat);
        }

        private static string DoubleValueToString(JToken value)
        {
            return Convert.ToDouble(((JValue)value).Value).ToString(CultureInfo.InvariantCulture.NumberFormat);
        }

        private static string GetReferenceValue(JToken value)
        {
            if (value != null)
                return (string)value["type"] + " (ID: " + LongValueToString(value["object_id"]) + ")";
            
            return NULL_VALUE;
        }

        private static string GetReferenceSetValue(IEnumerable<JToken> value)
        {
            if (value == null)
                return NULL_VALUE;

            // Each reference in the set is formatted as above and placed on its own line.
            return value.Select(GetReferenceValue).NewlineSeparated();
        }
    }
}
