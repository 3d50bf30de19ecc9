// Stand-in for SharpSvn.Security (SvnAuthentication, SvnUserNamePasswordEventArgs), written for this project
// from its callers. The command-line client runs without prompts (--non-interactive); when it fails for want of
// credentials, SvnClient asks the UserNamePasswordHandlers and runs it again with the name and password given.

using System;

namespace SharpSvn.Security
{
    public class SvnAuthentication
    {
        public event EventHandler<SvnUserNamePasswordEventArgs> UserNamePasswordHandlers;

        internal bool HasUserNamePasswordHandlers
        {
            get { return UserNamePasswordHandlers != null; }
        }

        internal void OnUserNamePassword(object sender, SvnUserNamePasswordEventArgs e)
        {
            UserNamePasswordHandlers?.Invoke(sender, e);
        }
    }

    public class SvnUserNamePasswordEventArgs : EventArgs
    {
        internal SvnUserNamePasswordEventArgs(Uri realmUri)
        {
            RealmUri = realmUri;
        }

        /// <summary>
        /// The server that asks: scheme, host and port of the repository URL.
        /// </summary>
        public Uri RealmUri { get; private set; }

        public string UserName { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Lets svn keep the credentials in its configuration directory.
        /// </summary>
        public bool Save { get; set; }

        /// <summary>
        /// Gives up: the operation fails as not authorized.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
