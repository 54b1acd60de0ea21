using Newtonsoft.Json;
using SQLite;

namespace Models.Entities.Messages
{
    /// <summary>
    /// A sync message as the offline store keeps it: the payload is not a column, serialize()
    /// writes it as JSON into SerializedPayload.
    /// </summary>
    public class ClientMessage
    {
        [PrimaryKey]
        public string Id { get; set; }

        [Ignore]
        public object Payload { get; set; }

        public string SerializedPayload { get; set; }

        public void serialize()
        {
            SerializedPayload = JsonConvert.SerializeObject(Payload);
        }
    }
}
