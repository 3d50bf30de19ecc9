/*
 * Checks HashUtil's hash strings. Each starts with a scheme tag in braces. The salted SSHA256 and
 * BCrypt hashes verify only the password they were made from, while unsalted SHA256 and MD5 hashes
 * come out the same for the same input.
 */
using Xunit;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Utility
{
    // Admin password hashes: the salted ones verify the right password only.
    public class PasswordHashTests
    {
        [Fact]
        public void SaltedSha256VerifiesTheRightPasswordOnly()
        {
            var hash = HashUtil.CreateSSHA256Hash("secret");

            Assert.StartsWith("{SSHA256}", hash);
            // Two hashes of one password differ, because each gets its own salt; verification must
            // therefore take the salt from the stored hash.
            Assert.NotEqual(hash, HashUtil.CreateSSHA256Hash("secret"));
            Assert.True(HashUtil.VerifySSHA256Hash("secret", hash));
            // Case matters: "Secret" does not verify against a hash of "secret".
            Assert.False(HashUtil.VerifySSHA256Hash("Secret", hash));
        }

        [Fact]
        public void BCryptVerifiesTheRightPasswordOnly()
        {
            var hash = HashUtil.CreateBCryptHash("1");

            Assert.StartsWith("{BCrypt}", hash);
            Assert.True(HashUtil.VerifyBCryptHash("1", hash));
            Assert.False(HashUtil.VerifyBCryptHash("2", hash));
        }

        // MD5 and SHA256 hashes are checked by comparing them, so they must not vary.
        [Fact]
        public void UnsaltedHashesAreTheSameForTheSamePassword()
        {
            // Equal input gives an equal hash and different input a different one, since these
            // hashes are verified by comparing them.
            Assert.Equal(HashUtil.CreateSHA256Hash("1"), HashUtil.CreateSHA256Hash("1"));
            Assert.NotEqual(HashUtil.CreateSHA256Hash("1"), HashUtil.CreateSHA256Hash("2"));
            Assert.Equal(HashUtil.CreateMD5Hash("1"), HashUtil.CreateMD5Hash("1"));
            Assert.StartsWith("{MD5}", HashUtil.CreateMD5Hash("1"));
        }
    }
}
