using System;
using Xunit;
using Zenranix.Modeler.MxIDIntegration;

namespace Zenranix.Modeler.Tests.MxIDIntegration
{
    // The remembered sign-in password is kept encrypted in the settings and read back at the next start.
    public class CredentialProtectionTests
    {
        [Fact]
        public void RememberedPasswordIsReadBackAndTamperedDataIsRefused()
        {
            var encrypted = CredentialProtection.Encrypt("s3cret-pässword");

            Assert.NotEqual("s3cret-pässword", encrypted);
            Assert.True(CredentialProtection.CanDecrypt(encrypted));
            Assert.Equal("s3cret-pässword", CredentialProtection.Decrypt(encrypted));

            var bytes = Convert.FromBase64String(encrypted);
            bytes[bytes.Length / 2] ^= 0xFF;
            Assert.False(CredentialProtection.CanDecrypt(Convert.ToBase64String(bytes)));
        }
    }
}
