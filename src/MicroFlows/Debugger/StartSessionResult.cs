/*
 * Deserialized reply to starting a debug session. It holds the session token for later requests,
 * the runtime version, the project id and the microflows already paused when the session began.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Utility;
using Newtonsoft.Json;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
  [UsedImplicitly]
  public class StartSessionResult
  {
    [JsonProperty("session_token")]
    internal string SessionToken { get; set; }

    [JsonProperty("runtime_version")]
    public string RuntimeVersion { get; private set; }

    [JsonProperty("project_id")]
    private string ProjectIdText { get; set; }

    /// <summary>
    /// Parsed from the text on every read. The Guid constructor throws if the text is null or not
    /// in a valid format.
    /// </summary>
    [JsonIgnore]
    public Guid ProjectId { get { return new Guid(ProjectIdText); } }

    private readonly List<DebugEvent> pausedMicroflows = new List<DebugEvent>();

    [JsonProperty("paused_microflows")]
    public List<DebugEvent> PausedMicroflows { get { return pausedMicroflows; } }
  }
}
