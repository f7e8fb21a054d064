/*
 * Exception subclass that carries only a message, with no inner exception.
 */
using System;

namespace Elvera.Services.Auth.Tools
{
    public class AuthException : Exception
    {
        public AuthException(string message)
            : base(message)
        {
        }
    }
}
