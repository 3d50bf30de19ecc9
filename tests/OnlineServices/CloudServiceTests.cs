/*
 * Points CloudService at a local server that returns one fixed HTTP answer and checks how the
 * service turns it into a result or a CloudServiceException. A stub connector reports a signed-in
 * user, so no call depends on a real sign-in. A 401 becomes an Authentication error with the
 * body's message. A 404 becomes a Client error with the body's errorCode. A 200 body is read into
 * a build job status.
 */
using Xunit;
using Zenranix.Modeler.CloudConnector;
using Zenranix.Modeler.MxIDConnector;

namespace Zenranix.Modeler.Tests.OnlineServices
{
    // How the cloud build service's refusals reach the deployer: 401 is an authentication error, a
    // refused request is a client error with the cloud's error code.
    public class CloudServiceTests
    {
        /// <summary>
        /// Each member answers as a signed-in demo user and both events accept and drop handlers,
        /// so the service never waits on a sign-in or reacts to a sign-out.
        /// </summary>
        private sealed class SignedIn : IMxIDConnector
        {
            public string UserName { get { return "demo"; } }
            public string Password { get { return "demo"; } }
            public bool IsUserSignedIn { get { return true; } }
            public bool EnsureSignedIn(bool startup = false) { return true; }
            public void SignOut() { }
            public event System.Action UserSignedIn { add { } remove { } }
            public event System.Action UserSignedOut { add { } remove { } }
        }

        [Fact]
        public void A401AnswerIsAnAuthenticationError()
        {
            using (var server = new OneAnswerServer(401, "application/json", "{\"errorCode\":\"ERR_AUTHENTICATION\",\"message\":\"Wrong password.\"}"))
            {
                var e = Assert.Throws<CloudServiceException>(() => new CloudService(server.Url, new SignedIn()).GetApp("P1"));

                Assert.Equal(CloudServiceErrorType.Authentication, e.ErrorType);
                // The message is taken from the JSON body.
                Assert.Equal("Wrong password.", e.Message);
            }
        }

        [Fact]
        public void AMissingAppIsAClientErrorWithTheCloudsCode()
        {
            using (var server = new OneAnswerServer(404, "application/json", "{\"errorCode\":\"ERR_APP_DOES_NOT_EXIST\",\"message\":\"No app.\"}"))
            {
                var e = Assert.Throws<CloudServiceException>(() => new CloudService(server.Url, new SignedIn()).GetApp("P1"));

                Assert.Equal(CloudServiceErrorType.Client, e.ErrorType);
                Assert.Equal("ERR_APP_DOES_NOT_EXIST", e.ErrorCode);
            }
        }

        [Fact]
        public void AFinishedBuildJobIsRead()
        {
            using (var server = new OneAnswerServer(200, "application/json", "{\"status\":\"Finished\",\"reasonForFailure\":null}"))
            {
                var job = new CloudService(server.Url, new SignedIn()).GetBuildJobStatus("J1");

                Assert.Equal(BuildJobStatus.Finished, job.Status);
            }
        }
    }
}
