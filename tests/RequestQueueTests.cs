using System.Linq;
using Models.Entities.Messages;
using Models.Enums;
using Newtonsoft.Json;
using Services.Network;
using Xunit;

namespace ValneTia.Tests
{
    public class RequestQueueTests : IClassFixture<StandIn>
    {
        private readonly StandIn standIn;
        private readonly Wiring wiring;

        public RequestQueueTests(StandIn standIn)
        {
            this.standIn = standIn;
            wiring = new Wiring(standIn);
            wiring.signIn();
        }

        private ValneTia.Services.Interface.IServiceRequest syncRequest(string messageId, ServiceType service = ServiceType.Portal)
        {
            // One ClientMessage whose anonymous payload serializes to {"done":true}, which is the
            // text checked after shelving.
            var body = new { Messages = new[] { new ClientMessage { Id = messageId, Payload = new { done = true } } } };
            return wiring.Builder.buildPost("/sync", service, JsonConvert.SerializeObject(body));
        }

        [Theory]
        [InlineData(ServiceType.Portal)]
        [InlineData(ServiceType.API)]
        public void syncMessagesWaitOfflineAndAreSentLater(ServiceType service)
        {
            var messages = wiring.Database.getOfflineData();
            Wiring.probeClosedPort();

            // While offline, addRequest returns null instead of a response.
            Assert.Null(wiring.Queue.addRequest(syncRequest("first", service)));

            var shelved = messages.getTable<ClientMessage>().ToList().Single();
            Assert.Equal("first", shelved.Id);
            // The payload is stored as JSON text, not as an object.
            Assert.Equal("{\"done\":true}", shelved.SerializedPayload);

            // Restoring the probe URL makes the network check pass for the next request.
            System.Environment.SetEnvironmentVariable("VALNETIA_PROBE_URL", standIn.Url);
            wiring.Queue.addRequest(syncRequest("second", service));

            // Sending the second request also sent the shelved first one, so the table is empty.
            Assert.Empty(messages.getTable<ClientMessage>().ToList());
            Assert.Empty(wiring.Cleanups);
        }

        [Fact]
        public void aSyncThatFailsToSendStaysShelvedAndTheQueueReturns()
        {
            Wiring.probeClosedPort();
            System.Environment.SetEnvironmentVariable("VALNETIA_AUTH_URL", System.Environment.GetEnvironmentVariable("VALNETIA_PROBE_URL"));
            System.Environment.SetEnvironmentVariable("VALNETIA_PROBE_URL", standIn.Url);
            // This queue's executor has a null alerter. The queue shares wiring.Database, so
            // whatever it shelves can be read below.
            var queue = new RequestQueue(new RequestExector(null), wiring.Database);

            // Runs on a worker thread so that a hang shows up as a timeout instead of blocking the
            // test run.
            var sending = System.Threading.Tasks.Task.Run(() => queue.addRequest(syncRequest("first")));

            Assert.True(sending.Wait(System.TimeSpan.FromSeconds(30)));
            // After the failed send, the message is still shelved under its id.
            Assert.Equal("first", wiring.Database.getOfflineData().getTable<ClientMessage>().ToList().Single().Id);
        }
    }
}
