using System;
using LanguageExt;

namespace Elvera.Services.CoreApi.Interfaces
{
    /// <summary>
    /// The websocket reported an error; the exception is there only when one was caught.
    /// </summary>
    public class ErrorEvent
    {
        public ErrorEvent(string message, Option<Exception> exception)
        {
            Message = message;
            Exception = exception;
        }

        public string Message { get; }

        public Option<Exception> Exception { get; }
    }
}
