/*
 * A held position in a contract with its average cost, timestamped on construction.
 */
using IBApi;

namespace TwsApiWrapper.Models.Messages
{
    public class PositionMessage : MessageWithTimestamp
    {
        public Contract Contract { get; set; }
        public double Position { get; set; }
        public double AverageCost { get; set; }
    }
}
