/*
 * Holds a certificate in project settings as raw bytes plus a type, and imports new ones from
 * files. Import runs ShowOpenFileDialog, then GetContentType, which accepts only Cert or Pfx
 * files, then GetCertificateDatas, which first reads the file without a password and, on a
 * cryptographic error, asks for one through a dialog whose validator retries the read. Each
 * imported certificate is re-exported with DEFAULT_PASSWORD. GetCertificate later loads those
 * bytes with the same password and caches the result, which Issuer, Subject, ValidPeriod, Check
 * and DisplayCertificate all read.
 */
namespace Zenranix.Modeler.Settings
{
    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.Storage;
    using Zenranix.Modeler.Utility;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;

    [FocusObjectAttribute, ModelClassAttribute("Settings", "Certificate")]
    public class Certificate : DocumentObject<IProjectSettings>, ICertificate, IStorageObject, IDescribable
    {
        /// <summary>
        /// The same value is passed to Export on import and to the X509Certificate2 constructor in
        /// GetCertificate, so data written with it is read back with it.
        /// </summary>
        internal const string DEFAULT_PASSWORD = "1";

        private CertificateType type;

        private byte[] data;

        /// <summary>
        /// Built from data on the first GetCertificate call and reused after that; the Data setter
        /// leaves it as it is.
        /// </summary>
        private X509Certificate2 _certificate;

        /// <summary>
        /// A new certificate starts as Authority and has no data until Data is assigned.
        /// </summary>
        internal Certificate(IProjectSettings container)
          : base(container)
        {
            this.type = CertificateType.Authority;
            this.data = null;
        }

        [ModelProperty("Type", RetentionType.webServicePublished)]
        public CertificateType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        [ModelProperty("Data", RetentionType.webServicePublished)]
        public byte[] Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
            }
        }

        /// <summary>
        /// Simple name of the issuer, since true selects the issuer in GetNameInfo; reading it
        /// loads the certificate.
        /// </summary>
        public string Issuer
        {
            get
            {
                return GetCertificate().GetNameInfo(X509NameType.SimpleName, true);
            }
        }

        /// <summary>
        /// The same lookup with false, which gives the subject's simple name.
        /// </summary>
        public string Subject
        {
            get
            {
                return GetCertificate().GetNameInfo(X509NameType.SimpleName, false);
            }
        }

        /// <summary>
        /// Joins NotBefore and NotAfter as short dates in the current culture, with " to " between
        /// them.
        /// </summary>
        public string ValidPeriod
        {
            get
            {
                return string.Concat(new string[]
                {
          this.GetCertificate().NotBefore.ToShortDateString(),
          " to ",
          this.GetCertificate().NotAfter.ToShortDateString() 
                });
            }
        }

        public X509Certificate2 GetCertificate()
        {
            if (this._certificate == null)
            {
                this._certificate = new X509Certificate2(this.data, DEFAULT_PASSWORD);
            }
            return this._certificate;
        }

        /// <summary>
        /// The lower flag only sets the case of the first letter; for example (true, false, x)
        /// returns "Certificate for " followed by Subject, which loads the certificate.
        /// </summary>
        public string GetDescription(bool includeName, bool lower, bool includeContainer)
        {
            string str = lower ? "certificate" : "Certificate";
            if (includeName)
            {
                str = str + " for " + this.Subject;
            }
            return str;
        }

        /// <summary>
        /// Adds a warning located at this certificate when the current local time is before
        /// NotBefore or after NotAfter; inside that window nothing is added.
        /// </summary>
        public void Check(Problems problems)
        {
            if (DateTime.Now < this.GetCertificate().NotBefore)
            {
                problems.AddWarning("Certificate is not yet valid.", new object[0]).At(this);
            }
            if (DateTime.Now > this.GetCertificate().NotAfter)
            {
                problems.AddWarning("Certificate has expired.", new object[0]).At(this);
            }
        }

        public void DisplayCertificate()
        {
            // The system certificate dialog is parented to the active form, or to the main form
            // when no form is active.
            X509Certificate2UI.DisplayCertificate(this.GetCertificate(), (Form.ActiveForm ?? Dialogs.MainForm).Handle);
        }

        /// <summary>
        /// Returns an empty sequence when the dialog is cancelled, when the file type is rejected
        /// (after showing the error) or when no certificates are read; otherwise it returns one new
        /// Certificate for each certificate in the file.
        /// </summary>
        public static IEnumerable<Certificate> OpenWithDialog(IProjectSettings container)
        {
            string fileName = Certificate.ShowOpenFileDialog();
            if (fileName == null)
            {
                return Enumerable.Empty<Certificate>();
            }
            
            Result<X509ContentType> contentTypeResult = Certificate.GetContentType(fileName);
            if (contentTypeResult.Failed)
            {
                Dialogs.Error(contentTypeResult.ErrorMessage);
                return Enumerable.Empty<Certificate>();
            }
            List<X509Certificate2> certDatas = Certificate.GetCertificateDatas(fileName);
            if (certDatas == null || !certDatas.Any<X509Certificate2>())
            {
                return Enumerable.Empty<Certificate>();
            }
            // The query is deferred, so new Certificate objects and their exported bytes are
            // created each time the result is enumerated; Cert files give Authority certificates
            // and Pfx files give Client ones.
            return from certData in certDatas
                   select new Certificate(container) { Type = (contentTypeResult.Value == X509ContentType.Cert) ? CertificateType.Authority : CertificateType.Client, Data = certData.Export(contentTypeResult.Value, DEFAULT_PASSWORD) };
        }

        private static string ShowOpenFileDialog()
        {
            string result;
            // The finally block disposes the dialog whatever ShowDialog returns; a null result
            // means the user did not confirm a file.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            try
            {
                openFileDialog.Title = "Open Certificate File";
                openFileDialog.Filter = "Certificate Files (*.cer;*.crt;*.p12;*.pfx)|*.cer;*.crt;*.p12;*.pfx|All Files (*.*)|*.*";
                result = (openFileDialog.ShowDialog() == DialogResult.OK) ? openFileDialog.FileName : null;
            }
            finally
            {
                if (openFileDialog != null)
                {
                    ((IDisposable)openFileDialog).Dispose();
                }
            }
            return result;
        }

        private static Result<X509ContentType> GetContentType(string filePath)
        {
            X509ContentType contentType;

            try
            {
                // A CryptographicException from the type check becomes a "not a certificate file"
                // failure.
                contentType = X509Certificate2.GetCertContentType(filePath);
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return Result.Failure<X509ContentType>(string.Concat(new object[]
                {
          "File '",
          filePath,
          "' is not a certificate file."
                }), new object[0]);
            }
            // Only Cert and Pfx pass; any other recognised type, such as Pkcs7, fails as "not
            // supported".
            if(contentType == X509ContentType.Cert || contentType == X509ContentType.Pfx)
            {
                return Result.Success<X509ContentType>(contentType);
            }
            return Result.Failure<X509ContentType>(string.Concat(new object[]
            {
        "File '",
        filePath,
        "' is not supported."
      }), new object[0]);
        }

        /// <summary>
        /// Returns null when the password prompt is not confirmed, which OpenWithDialog treats like
        /// a file with no certificates.
        /// </summary>
        private static List<X509Certificate2> GetCertificateDatas(string filePath)
        {
            List<X509Certificate2> result = null;
            try
            {
                // The first attempt uses no password; a CryptographicException here leads to the
                // password prompt.
                result = Certificate.ReadCertificateDatas(filePath, null);
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                using (NameEditorForm nameEditorForm = new NameEditorForm("Enter Password", ""))
                {
                    // The validator reads the file with each entered password and stores the list
                    // in result when the read succeeds; a wrong password returns a failure message
                    // instead.
                    nameEditorForm.ValidateName(delegate(string password)
                    {
                        try
                        {
                            result = Certificate.ReadCertificateDatas(filePath, password);
                            return Result.Success();
                        }
                        catch (System.Security.Cryptography.CryptographicException)
                        {
                            return Result.Failure("Incorrect password.", new object[0]);
                        }
                    });
                    nameEditorForm.UsePasswordChar = true;
                    if (nameEditorForm.ShowDialog() != DialogResult.OK)
                    {
                        return null;
                    }
                }
            }
            return result;
        }

        private static List<X509Certificate2> ReadCertificateDatas(string filePath, string password)
        {
            X509Certificate2Collection x509Certificate2Collection = new X509Certificate2Collection();
            // Keys are marked exportable so the later Export call in OpenWithDialog can include
            // them.
            x509Certificate2Collection.Import(filePath, password, X509KeyStorageFlags.Exportable);
            return new List<X509Certificate2>(Enumerable.Cast<X509Certificate2>(x509Certificate2Collection));
        }
    }
}
