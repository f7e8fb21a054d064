using System;
using System.Runtime.Serialization;
namespace Elvera.Desktop.Services.ApplicationRecovery
{
    /// <summary>
    /// An exception that is thrown by the controlled restart initiated by the application to identify it with a defined reason.
    /// </summary>
    public class ControlledRestartException : Exception
    {
        /// <summary>
        /// Creates an instance of the <see cref="ControlledRestartException"/>.
        /// </summary>
        public ControlledRestartException()
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="ControlledRestartException"/>.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ControlledRestartException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlledRestartException"/> class with serialized data.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">
        /// The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        public ControlledRestartException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
