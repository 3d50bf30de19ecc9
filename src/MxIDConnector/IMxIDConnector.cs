using System;

namespace Zenranix.Modeler.MxIDConnector
{
    /// <summary>
    /// The signed-in platform user: the account the online services (Team Server, App Store,
    /// cloud) are called with.
    /// </summary>
    public interface IMxIDConnector
    {
        string UserName { get; }
        string Password { get; }
        bool IsUserSignedIn { get; }

        /// <summary>
        /// Signs in when nobody is signed in yet (with the remembered password at startup, else
        /// through the sign-in dialog); true when a user is signed in afterwards.
        /// </summary>
        bool EnsureSignedIn(bool startup = false);

        void SignOut();

        event Action UserSignedIn;
        event Action UserSignedOut;
    }
}
