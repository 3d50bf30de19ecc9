/*
 * Writes every certificate in the project settings as a raw file under the deployment directory's
 * model/certificates folder, with the certificate's thumbprint as the file name.
 */
using System.IO;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Settings;
namespace Zenranix.Modeler.Deployment
{
  public class CertificateFilesGenerator
  {
    private readonly IProject project;
    private readonly string certificateDirectory;

    public CertificateFilesGenerator(IProject project)
    {
      this.project = project;
      this.certificateDirectory = Path.Combine(project.DeploymentDir, "model", "certificates");
    }

    public void GenerateCertificateFiles()
    {
      Directory.CreateDirectory(this.certificateDirectory);
      foreach (ICertificate certificate in this.project.Settings.Certificates)
        this.CreateCertificateFile(certificate);
    }

    private void CreateCertificateFile(ICertificate certificate)
    {
      // CreateDirectory does not fail when the folder already exists, and WriteAllBytes overwrites
      // an existing file, so a rerun or a repeated thumbprint replaces the earlier file.
      File.WriteAllBytes(Path.Combine(this.certificateDirectory, certificate.GetCertificate().Thumbprint), certificate.Data);
    }
  }
}
