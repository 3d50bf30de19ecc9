/*
 * Forwards sign-in state, sign-in, sign-out and both sign-in events to the IMxIDConnector given to
 * the constructor, keeping no state of its own.
 */
using System;
using Zenranix.Modeler.MxIDConnector;

namespace Zenranix.Modeler.UserManagement
{
    /// <summary>ISignInManager over the platform sign-in (IMxIDConnector).</summary>
    public class SignInManager : ISignInManager
    {
        private readonly IMxIDConnector mxid;

        public SignInManager(IMxIDConnector mxid)
        {
            this.mxid = mxid;
        }

        public bool IsUserSignedIn
        {
            get { return mxid.IsUserSignedIn; }
        }

        public User SignedInUser
        {
            // Builds a new User from the connector's name and password on each read; null when
            // nobody is signed in.
            get { return mxid.IsUserSignedIn ? new User(mxid.UserName, mxid.Password) : null; }
        }

        public bool SignIn()
        {
            return mxid.EnsureSignedIn(false);
        }

        public void SignOut()
        {
            mxid.SignOut();
        }

        public event Action UserSignedIn
        {
            // Handlers live on the connector's event; none are stored here.
            add { mxid.UserSignedIn += value; }
            remove { mxid.UserSignedIn -= value; }
        }

        public event Action UserSignedOut
        {
            add { mxid.UserSignedOut += value; }
            remove { mxid.UserSignedOut -= value; }
        }
    }
}
