/*
 * Reply to an executions request, holding its request id, execution details and errors, plus an
 * internal readiness flag that serialization skips and that starts false.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using TwsApiWrapper.Models.Messages;

namespace TwsApiWrapper.Models.WrapperResponses
{
    public class ExecutionsDataResponse : BaseWrapperResponse
    {
        public int RequestId { get; set; }
        public ICollection<ExecutionDetailsMessage> Executions { get; set; }
        [IgnoreDataMember]
        internal bool DataIsReady { get; set; }
        //-------------------------------------------
        public ExecutionsDataResponse()
        {
            // Executions starts empty, so results can be appended at once.
            Executions = new List<ExecutionDetailsMessage>();
            DataIsReady = false;
        }
    }
}
