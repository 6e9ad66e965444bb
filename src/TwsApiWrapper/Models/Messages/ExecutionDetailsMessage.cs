/*
 * A contract paired with the execution received for it.
 */
using IBApi;

namespace TwsApiWrapper.Models.Messages
{
    public class ExecutionDetailsMessage
    {
        public Contract Contract { get; set; }
        public ExecutionExtendedInfo Execution { get; set; }
    }
}
