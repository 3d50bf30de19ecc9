/*
 * Read-only view of a project certificate: its type, issuer, subject and validity text, plus the
 * loaded X509Certificate2.
 */
namespace Zenranix.Modeler.Settings
{
    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.Storage;
    using System.Security.Cryptography.X509Certificates;

    public interface ICertificate : IDocumentObject, IModelObject
    {
        CertificateType Type { get; }
        string Issuer { get; }
        string Subject { get; }
        string ValidPeriod { get; }
        X509Certificate2 GetCertificate();
    }
}
