/*
 * One account summary row, holding account, tag, value and currency, timestamped when it is
 * constructed.
 */
namespace TwsApiWrapper.Models.Messages
{
    public class AccountSummaryMessage : MessageWithTimestamp
    {
        public string Account { get; set; }
        public string Tag { get; set; }
        public string Value { get; set; }
        public string Currency { get; set; }
    }
}
