using System.Linq;
using Models.Entities.Messages;
using Models.Enums;
using Newtonsoft.Json;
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

        private ValneTia.Services.Interface.IServiceRequest syncRequest(string messageId)
        {
            var body = new { Messages = new[] { new ClientMessage { Id = messageId, Payload = new { done = true } } } };
            return wiring.Builder.buildPost("/sync", ServiceType.Portal, JsonConvert.SerializeObject(body));
        }

        [Fact]
        public void syncMessagesWaitOfflineAndAreSentLater()
        {
            var messages = wiring.Database.getOfflineData();
            Wiring.probeClosedPort();

            Assert.Null(wiring.Queue.addRequest(syncRequest("first")));

            var shelved = messages.getTable<ClientMessage>().ToList().Single();
            Assert.Equal("first", shelved.Id);
            Assert.Equal("{\"done\":true}", shelved.SerializedPayload);

            System.Environment.SetEnvironmentVariable("VALNETIA_PROBE_URL", standIn.Url);
            wiring.Queue.addRequest(syncRequest("second"));

            Assert.Empty(messages.getTable<ClientMessage>().ToList());
            Assert.Empty(wiring.Cleanups);
        }
    }
}
