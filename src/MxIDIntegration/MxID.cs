/*
 * Signs the modeler user in and out against a web service and keeps the signed-in user's
 * credentials. EnsureSignedIn runs DoSignIn through the main form. At startup DoSignIn may try a
 * remembered password silently; otherwise it shows a sign-in dialog that checks credentials
 * through CheckCredentials. On success, ProcessAuthorizationResult copies the credentials from the
 * dialog and saves them to the settings when not at startup. It then initialises version control
 * and raises UserSignedIn. The static form field is shared by these steps, so GetCredentials and
 * the helpers that use it rely on the dialog created in DoSignIn. A failed direct service call is
 * retried once with proxy credentials from the settings.
 */
namespace Zenranix.Modeler.MxIDIntegration
{
    using System;
    using Zenranix.Modeler.Main;
    using Zenranix.Modeler.MxIDConnector;
    using Zenranix.Modeler.MxIDService;
    using Zenranix.Modeler.Utility;
    using NLog;

    public class MxID : IMxIDConnector
    {
        private readonly ModelerServicePortTypeClient mxidService;
        private readonly authentication authentication;
        /// <summary>
        /// Static so that the static GetCredentials can read it; it is created and disposed inside
        /// DoSignIn.
        /// </summary>
        private static SignInForm form;
        /// <summary>
        /// Only SignedIn and SignedInWithProxy count as signed in; other values used here include
        /// PasswordWrong, ConnectionFailure and SignedOut.
        /// </summary>
        private AuthorizationResult authorizationResult;
        /// <summary>
        /// Holds the credentials last accepted or stored; SignOut clears them to null.
        /// </summary>
        private string userName;
        private string password;
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        public event Action UserSignedIn;
        public event Action UserSignedOut;

        public MxID(DtapEnvironment environment)
        {
            mxidService = new ModelerServicePortTypeClient("MxID" + environment);
            authentication = new authentication { username = "modeler_ws", password = "SERVICE_PASSWORD_PLACEHOLDER" };

            authorizationResult = AuthorizationResult.SignedOut;
            userName = null;
            password = null;
        }

        public bool IsUserSignedIn
        {
            get { return authorizationResult == AuthorizationResult.SignedIn || authorizationResult == AuthorizationResult.SignedInWithProxy; }
        }

        public string UserName
        {
            get { return userName; }
        }

        public string Password
        {
            get { return password; }
        }

        public bool EnsureSignedIn(bool startup = false)
        {
            if (IsUserSignedIn) return true;
            // The sign-in state is read again after the dialog flow, so this gives false if the
            // user cancelled or the check failed.
            ModelerGui.Instance.MainForm.Execute(() => DoSignIn(startup));
            return IsUserSignedIn;
        }

        private void DoSignIn(bool startup)
        {
            var settings = ModelerGui.Instance.Settings;
            // A remembered password that can no longer be decrypted is dropped, so the silent
            // startup sign-in below is not tried with it.
            if (settings.MxIDRememberPassword && !CredentialProtection.CanDecrypt(settings.EncryptedPassword))
            {
                settings.MxIDRememberPassword = false;
                settings.EncryptedPassword = "";
            }

            using (form = new SignInForm(settings.MxIDUserName, ModelerGui.Instance.Settings.MxIDRememberPassword, startup, CheckCredentials))
            {
                // At startup with a remembered password, the check runs without showing the
                // dialog. Only PasswordWrong falls through to the dialog; SignedOut or
                // ConnectionFailure return here and leave the user signed out without a prompt.
                if (startup && settings.MxIDRememberPassword)
                {
                    authorizationResult = CheckCredentials(true);
                    ProcessAuthorizationResult(true);
                    if (authorizationResult != AuthorizationResult.PasswordWrong)
                    {
                        return;
                    }
                }

                // The dialog calls CheckCredentials itself, and only its final result is taken
                // when it closes with OK.
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    authorizationResult = form.GetAuthorizationResult();
                    ProcessAuthorizationResult(false);
                }
            }
        }

        private void ProcessAuthorizationResult(bool startup)
        {
            if (authorizationResult == AuthorizationResult.SignedIn || authorizationResult == AuthorizationResult.SignedInWithProxy)
            {
                SetCredentials();

                // At startup the credentials came from the settings, so they are not written back.
                if (!startup)
                {
                    StoreCredentials();
                }

                VersionControl.SvnUtil.Init(new Uri(ModelerGui.Instance.SprintrConnector.BaseUri), authorizationResult == AuthorizationResult.SignedInWithProxy, ModelerGui.Instance.Settings.ProxyUserName, ModelerGui.Instance.Settings.ProxyPassword);
                RaiseSignedIn();
            }
            else
            {
                if (authorizationResult == AuthorizationResult.PasswordWrong)
                {
                    form.ClearPassword();
                }
                // On the default value or a connection failure outside startup, the entered
                // credentials are kept and stored even though they were not verified.
                if (authorizationResult == default(AuthorizationResult) || authorizationResult == AuthorizationResult.ConnectionFailure)
                {
                    if (!startup)
                    {
                        SetCredentials();
                        StoreCredentials();
                    }
                }
            }
        }

        private static Tuple<string, string> GetCredentials()
        {
            var userName = form.GetUserName();
            var password = form.GetPassword();

            // When the user name matches the saved one and the password box was not edited, the
            // password is taken from the stored encrypted value instead of from the box.
            if (userName == ModelerGui.Instance.Settings.MxIDUserName && !form.GetPasswordModified())
            {
                password = CredentialProtection.Decrypt(ModelerGui.Instance.Settings.EncryptedPassword);
            }
            return new Tuple<string, string>(userName, password);
        }

        private void SetCredentials()
        {
            var userPass = GetCredentials();
            userName = userPass.Item1;
            password = userPass.Item2;
        }

        private void StoreCredentials()
        {
            var settings = ModelerGui.Instance.Settings;
            settings.MxIDUserName = userName;
            settings.MxIDRememberPassword = form.GetRememberPassword();
            // If Remember password is unchecked, the stored password is cleared to an empty
            // string.
            settings.EncryptedPassword = settings.MxIDRememberPassword ? CredentialProtection.Encrypt(password) : "";
        }

        private AuthorizationResult CheckCredentials(bool startup)
        {
            // Runs the check under a progress dialog and returns whatever DoCheckCredentials
            // returns.
            return Dialogs.ProgressDo("Signing in...", () => DoCheckCredentials(startup));
        }

        private AuthorizationResult DoCheckCredentials(bool startup)
        {
            var userPass = GetCredentials();
            var userName = userPass.Item1;
            var password = userPass.Item2;

            var IsAuthorizedFor = new IsAuthorizedFor { Application = "mxid", Username = userName, Password = password };
            try
            {
                var response = mxidService.IsAuthorizedFor(authentication, IsAuthorizedFor);
                // A false result means the service rejected the credentials: an error message is
                // shown and PasswordWrong is returned.
                if (response.Result)
                {
                    return AuthorizationResult.SignedIn;
                }

                Dialogs.Error("The user name or password is incorrect.");
                return AuthorizationResult.PasswordWrong;
            }
            catch
            {
                // Any exception from the first call leads to one retry after setting the proxy
                // credentials from the settings on the process-wide default web proxy. A false
                // result on the retry gives SignedOut, not PasswordWrong.
                try
                {
                    var settings = ModelerGui.Instance.Settings;
                    System.Net.WebRequest.DefaultWebProxy.Credentials = new System.Net.NetworkCredential(settings.ProxyUserName, settings.ProxyPassword);
                    var response = mxidService.IsAuthorizedFor(authentication, IsAuthorizedFor);
                    return response.Result ? AuthorizationResult.SignedInWithProxy : AuthorizationResult.SignedOut;
                }
                catch (Exception ex)
                {
                    // At startup the failure is silent, with no message and no log entry.
                    if (!startup)
                    {
                        var message = string.Format("An error occurred while signing in. Please check your Internet connection.{0}{0}Note: If you are behind a proxy server that requires user name and password authentication you can configure these settings in the Preferences dialog.", Environment.NewLine);
                        Dialogs.Info(message);
                        logger.Error("MxID sign in failed: " + ex);
                    }
                    return AuthorizationResult.ConnectionFailure;
                }
            }
        }

        /// <summary>
        /// Also forgets the remembered password in the settings, so the next startup shows the
        /// dialog instead of signing in silently.
        /// </summary>
        public void SignOut()
        {
            authorizationResult = AuthorizationResult.SignedOut;
            userName = null;
            password = null;

            var settings = ModelerGui.Instance.Settings;
            settings.MxIDRememberPassword = false;
            settings.EncryptedPassword = "";

            RaiseSignedOut();
        }

        private void RaiseSignedIn()
        {
            if (UserSignedIn != null)
                UserSignedIn();
        }

        private void RaiseSignedOut()
        {
            if (UserSignedOut != null)
                UserSignedOut();
        }
    }
}
