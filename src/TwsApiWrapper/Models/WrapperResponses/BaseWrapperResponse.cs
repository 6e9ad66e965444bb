/*
 * Common base for replies, carrying the capped list of request errors.
 */
using Logging;
using TwsApiWrapper.Models.Messages;

namespace TwsApiWrapper.Models.WrapperResponses
{
    public abstract class BaseWrapperResponse
    {
        public CappedList<ErrorMessage> Errors { get; set; }
    }
}
