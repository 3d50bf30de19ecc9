/*
 * Installs a process-wide callback that decides whether TLS server certificates are accepted.
 * Certificates without policy errors pass straight away; any other certificate makes the callback
 * ask the user to accept, decline or view it. Accepted certificates are remembered by their public
 * key string in a static set, so that key is not asked about again for the rest of the process.
 * Init has to run before the HTTPS requests it is meant to cover, because it is what registers the
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zenranix.Modeler.Utility;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;


namespace Zenranix.Modeler.Main
{
    public static class CertificateHandling
    {
        /// <summary>
        /// Public key strings the user accepted. The set is only added to here and lives as long as
        /// the process.
        /// </summary>
        private static readonly HashSet<string> trustedPublicKeys = new HashSet<string>();

        public static void Init()
        {
            // Replaces whatever callback ServicePointManager held before, for every connection in
            // the process.
            ServicePointManager.ServerCertificateValidationCallback = ValidateCertificate;
        }

        private const string ACCEPT_CAPTION = "Accept for this Modeler session";
        private const string DECLINE_CAPTION = "Decline";
        private const string VIEW_CAPTION = "View certificate information";

        private static bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain,
                                                SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None) // correct certificate
                return true;

            X509Certificate2 cert2;

            cert2 = certificate as X509Certificate2;
            // The name lookups and the public key string below need an X509Certificate2, so other
            // certificate objects are rejected without asking.
            if (cert2 == null)
                return false;

            var publicKey = cert2.GetPublicKeyString();

            if (publicKey == null)
                return false;

            // A declined certificate is never stored, so it is asked about again on the next
            // connection.
            if (trustedPublicKeys.Contains(publicKey)) // previously accepted certificate
                return true;

            // Viewing the certificate does not decide anything; the loop then shows the same
            // question again.
            while (true)
            {
                string issuer = cert2.GetNameInfo(X509NameType.SimpleName, true);
                string subject = cert2.GetNameInfo(X509NameType.SimpleName, false);

                string message =
                    string.Format(
                        "An untrusted certificate was encountered.\n\n" +
                        "If this is the certificate of the local HTTP proxy server you can safely accept it.\n\n" +
                        "You can also view the certificate and install it permanently.\n\n" +
                        "Issuer: {0}\nSubject: {1}", issuer, subject);


                var answer = Dialogs.AskQuestion(message, new[] {ACCEPT_CAPTION, DECLINE_CAPTION, VIEW_CAPTION},
                                                 DECLINE_CAPTION);
                if (answer == VIEW_CAPTION)
                {
                    var form = ModelerGui.Instance.MainForm;
                    // The certificate viewer is shown through the main form's Execute, with the
                    // main form's handle as its parent window.
                    form.Execute(() => X509Certificate2UI.DisplayCertificate(cert2, Dialogs.MainForm.Handle));
                    continue;
                }

                if (answer == ACCEPT_CAPTION)
                {
                    trustedPublicKeys.Add(publicKey);
                    return true;
                }
                
                // Any other answer, including the default Decline, rejects the certificate.
                return false;
            }
        }
    }
}
