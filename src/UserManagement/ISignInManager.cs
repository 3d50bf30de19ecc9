using System;

namespace Zenranix.Modeler.UserManagement
{
    /// <summary>The platform user the Modeler is signed in as.</summary>
    public interface ISignInManager
    {
        bool IsUserSignedIn { get; }

        /// <summary>Null when nobody is signed in.</summary>
        User SignedInUser { get; }

        /// <summary>Signs in unless somebody is signed in already; true when a user is signed in afterwards.</summary>
        bool SignIn();

        void SignOut();

        event Action UserSignedIn;
        event Action UserSignedOut;
    }
}
