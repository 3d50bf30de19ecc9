// Stand-in for SharpSvn.UI (SvnUI, SvnUIBindArgs), written for this project from its callers. SharpSvn.UI binds
// its certificate and credential dialogs to a client; the command-line client runs without prompts and asks for
// credentials through SvnAuthentication, so binding only keeps the window the dialogs would belong to.

namespace SharpSvn.UI
{
    public class SvnUIBindArgs
    {
        /// <summary>
        /// The owner window of the dialogs (the callers give the main form).
        /// </summary>
        public object ParentWindow { get; set; }

        /// <summary>
        /// What the dialogs would be shown through (the callers give the main form).
        /// </summary>
        public object Synchronizer { get; set; }
    }

    public static class SvnUI
    {
        public static void Bind(SvnClient client, SvnUIBindArgs bindArgs)
        {
            client.UIBindArgs = bindArgs;
        }
    }
}
