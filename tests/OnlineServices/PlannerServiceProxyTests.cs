/*
 * Runs the generated service client against a OneAnswerServer that returns one fixed SOAP answer.
 * The assertions check how the client reads a fault and how it reads a story list. The first test
 * also uses LastRequest to check what the client sent.
 */
using System;
using System.ServiceModel;
using Xunit;
using Zenranix.Modeler.SprintrService;

namespace Zenranix.Modeler.Tests.OnlineServices
{
    // The planning service's answers as the proxy reads them under Mono: a fault (which makes the
    // connector fall back from GetProjectsV2 to GetProjects) and the sprint with its stories.
    public class PlannerServiceProxyTests
    {
        private static ModelerIntegrationPortTypeClient Client(OneAnswerServer server)
        {
            // BasicHttpBinding sends SOAP 1.1 over plain HTTP, which matches the envelope that
            // OneAnswerServer.Envelope builds.
            return new ModelerIntegrationPortTypeClient(new BasicHttpBinding(), new EndpointAddress(server.Url));
        }

        /// <summary>
        /// The authentication header goes with every call; the answer is fixed, so the server never
        /// checks it.
        /// </summary>
        private static readonly authentication Service = new authentication { username = "modeler", password = "x" };

        [Fact]
        public void AFaultReachesTheCallerAsAFaultException()
        {
            var fault = OneAnswerServer.Envelope("<s:Fault><faultcode>s:Client</faultcode><faultstring>Unknown operation GetProjectsV2</faultstring></s:Fault>");
            // Status 500 is the code SOAP 1.1 uses for a fault response.
            using (var server = new OneAnswerServer(500, "text/xml; charset=utf-8", fault))
            {
                // ThrowsAny also accepts subclasses such as a typed FaultException<T>.
                var e = Assert.ThrowsAny<FaultException>(() => Client(server).GetProjectsV2(Service, new GetProjectsV2 { Username = "u", Password = "p" }));

                // Code.Name is the local part of the fault code, so "s:Client" reads as "Client".
                Assert.Equal("Client", e.Code.Name);
                // The request body must carry the credentials from the GetProjectsV2 message.
                Assert.Contains("<Username>u</Username>", server.LastRequest);
            }
        }

        [Fact]
        public void StoriesAreReadWithTheirParentsStatesAndPoints()
        {
            // The first item is the sprint, with no parent; the second is a story whose Parent
            // points to Nr 1.
            var answer = OneAnswerServer.Envelope(
                "<GetStoriesResponse>" +
                "<Items><Nr>1</Nr><Title>Sprint 1</Title><SprintPlanning><EndDate>2026-12-31T00:00:00</EndDate></SprintPlanning></Items>" +
                "<Items><Nr>2</Nr><Title>Log in</Title><Parent><Nr>1</Nr></Parent><StoryType>Bug</StoryType><Details>d</Details><StoryPoints>_8</StoryPoints><State>Started</State></Items>" +
                "</GetStoriesResponse>");
            using (var server = new OneAnswerServer(200, "text/xml; charset=utf-8", answer))
            {
                var items = Client(server).GetStories(Service, new GetStories { Username = "u", Password = "p", ProjectID = "P1" });

                // The sprint and the story come back as two entries of one array.
                Assert.Equal(2, items.Length);
                Assert.Equal(new DateTime(2026, 12, 31), items[0].SprintPlanning[0].EndDate);
                // SprintPlanning and Parent are read as arrays, so each is reached through index
                // 0.
                Assert.Equal(1L, items[1].Parent[0].Nr);
                Assert.Equal(GetStoriesResponseItemsStoryType.Bug, items[1].StoryType);
                // The wire value "_8" maps onto the enum member of the same name.
                Assert.Equal(GetStoriesResponseItemsStoryPoints._8, items[1].StoryPoints);
                Assert.Equal(GetStoriesResponseItemsState.Started, items[1].State);
            }
        }
    }
}
