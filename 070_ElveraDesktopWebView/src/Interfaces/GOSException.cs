/*
 * Exception type for GOS errors, with a message-only constructor and one that wraps an inner
 * exception.
 */
using System;

namespace Elvera.Desktop.WebView.Interfaces;

public class GOSException : Exception
{
    public GOSException(string message) : base(message)
    {
    }

    public GOSException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
