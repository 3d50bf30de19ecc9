/*
 * Long-polls the debugger server for events. Each poll_events request is sent asynchronously, and
 * when its response arrives every event is dispatched. Unless one of those events ended the
 * session, the next poll then starts. Paused microflows are raised through DebugEventReceived,
 * while stop and session-takeover events and request failures are raised through Disconnected.
 * pollingRequest and pollingEnabled are shared between callers and response callbacks and guarded
 * by a lock on this instance.
 */
using System;
using System.Net;
using System.Text;
using Zenranix.Modeler.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
  internal class EventPoller
  {
    private const string POLL_EVENTS_ACTION_NAME = "poll_events";

    [UsedImplicitly]
    public event Action<DebugEvent> DebugEventReceived;

    [UsedImplicitly]
    public event Action<DisconnectedType, Exception> Disconnected;

    private readonly DebuggerClient client;

    private HttpWebRequest pollingRequest;
    /// <summary>
    /// Cleared by StopPolling. A response arriving afterwards calls StartPolling(false), which then
    /// sends no new poll, so the loop ends.
    /// </summary>
    private bool pollingEnabled;

    public EventPoller(DebuggerClient client)
    {
      this.client = client;
    }

    private void RaiseDebugEventReceived(DebugEvent debugEvent)
    {
      var handler = DebugEventReceived;
      if (handler != null)
        handler(debugEvent);
    }

    private void RaiseDisconnected(DisconnectedType type, Exception exception)
    {
      var handler = Disconnected;
      if (handler != null)
        handler(type, exception);
    }

    /// <summary>
    /// Aborts any outstanding poll before enabling polling again and sending a fresh request, so
    /// the earlier request is abandoned rather than left running alongside.
    /// </summary>
    public void Start()
    {
      StopPolling();
      StartPolling(true);
    }

    public void Stop()
    {
      StopPolling();
    }

    private void StartPolling(bool forceStart)
    {
      lock (this)
      {
        // False when called from a response callback. In that case a poll is only sent if Stop has
        // not run in the meantime.
        if (forceStart)
          pollingEnabled = true;

        if (pollingEnabled)
          pollingRequest = PollEvents();
      }
    }

    private void StopPolling()
    {
      lock (this)
      {
        if (pollingRequest != null)
          pollingRequest.Abort();
        pollingRequest = null;

        pollingEnabled = false;
      }
    }

    private HttpWebRequest PollEvents()
    {
      var request = client.CreateRequest(POLL_EVENTS_ACTION_NAME);
      var requestText = request.ToJson();
      var requestBytes = Encoding.UTF8.GetBytes(requestText);

      var webRequest = request.CreateHttpRequest(requestBytes.Length);
      HttpUtil.DoRequestAsync(webRequest, requestStream =>
      {
        requestStream.Write(requestBytes, 0, requestBytes.Length);
      }, response =>
      {
        var responseText = HttpUtil.GetResponseText(response);
        var pollResponse = new DebuggerResponse(POLL_EVENTS_ACTION_NAME, responseText);

        var endPolling = false;
        // ProcessEvent runs for every event even after one returns true. The |= keeps the end flag
        // set once any event sets it.
        foreach (var eventObj in pollResponse.ResultAs<PollEventsResult>().Events)
        {
          endPolling |= ProcessEvent(eventObj);
        }

        if (!endPolling)
          StartPolling(false);
      }, exception =>
      {
        // A request cancelled by Stop or Start is not a failure.
        var webException = exception as WebException;
        if (webException != null && webException.Status == WebExceptionStatus.RequestCanceled)
          return;

        RaiseDisconnected(DisconnectedType.Exception, exception);
      });

      return webRequest;
    }

    /// <summary>
    /// Returns true for events that end the debugging session, which stops the polling loop. An
    /// unknown event type throws.
    /// </summary>
    private bool ProcessEvent(JObject eventObj)
    {
      var eventType = (string)eventObj["type"];
      switch (eventType)
      {
        case "paused_microflow":
          var debugEvent = JsonConvert.DeserializeObject<DebugEvent>(eventObj["data"].ToString());
          RaiseDebugEventReceived(debugEvent);
          return false;
        case "stop_debugging":
          RaiseDisconnected(DisconnectedType.Silent, null);
          return true;
        case "session_takeover":
          RaiseDisconnected(DisconnectedType.SessionTakeover, null);
          return true;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    [UsedImplicitly]
    private class PollEventsResult
    {
      [JsonProperty("events")]
      public System.Collections.Generic.IEnumerable<JObject> Events { get { return events; } }
      private readonly System.Collections.Generic.List<JObject> events = new System.Collections.Generic.List<JObject>();
    }
  }
}
