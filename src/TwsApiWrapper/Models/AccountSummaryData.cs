/*
 * Per-request state: its lookup key and the replies gathered since the last read.
 */
using TwsApiWrapper.Models.WrapperResponses;

namespace TwsApiWrapper.Models
{
    public class AccountSummaryData
    {
        public string ParamsSummary { get; set; }
        public AccountSummaryDataResponse Response { get; set; }
    }
}
