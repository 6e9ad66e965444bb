/*
 * Reply to an account summary request: summary rows plus the inherited request errors.
 */
using System.Collections.Generic;
using TwsApiWrapper.Models.Messages;

namespace TwsApiWrapper.Models.WrapperResponses
{
    public class AccountSummaryDataResponse : BaseWrapperResponse
    {
        public ICollection<AccountSummaryMessage> DataList { get; set; }
    }
}
