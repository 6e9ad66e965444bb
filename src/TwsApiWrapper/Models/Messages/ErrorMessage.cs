/*
 * An error report, timestamped on construction, that can carry a request id, error code,
 * description and exception. Only the exception's message is public: the internal Exception setter
 * copies its Message into ExceptionMessage.
 */
using System;
using System.Diagnostics;

namespace TwsApiWrapper.Models.Messages
{
    public class ErrorMessage : MessageWithTimestamp
    {
        private Exception _exception;
        //------------------------------------------------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _requestId;
        /// <summary>
        /// Backing fields are hidden from the debugger, so only the properties appear in watch
        /// windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _errorCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _errorDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _exceptionMessage;
        //------------------------------------------------
        internal Exception Exception
        {
            get => _exception;
            set
            {
                _exception = value;
                // Assigning null clears ExceptionMessage as well; setting ExceptionMessage
                // directly leaves Exception unchanged.
                ExceptionMessage = _exception?.Message;
            }
        }
        //------------------------------------------------
        public int? RequestId
        {
            get => _requestId;
            set => _requestId = value;
        }
        //------------------------------------------------
        public int? ErrorCode
        {
            get => _errorCode;
            set => _errorCode = value;
        }
        //------------------------------------------------
        public string ErrorDescription
        {
            get => _errorDescription;
            set => _errorDescription = value;
        }
        //------------------------------------------------
        public string ExceptionMessage
        {
            get => _exceptionMessage;
            set => _exceptionMessage = value;
        }
    }
}
