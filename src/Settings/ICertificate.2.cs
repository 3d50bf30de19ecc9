/*
 * A certificate model object under Settings that exposes its type, raw bytes, and its issuer,
 * subject and validity period as text. GetCertificate returns it as an X509Certificate2, Check
 * adds problems to a Problems instance, and DisplayCertificate displays it.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Settings
{
    [ModelInterface("Settings", "Certificate")]
    public interface ICertificate : IStorageObject
    {
        CertificateType Type { get; }

        byte[] Data { get; }

        string Issuer { get; }

        string Subject { get; }

        string ValidPeriod { get; }

        X509Certificate2 GetCertificate();
        void Check(Problems problems);
        void DisplayCertificate();
    }
}
