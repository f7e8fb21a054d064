using System;
using System.Security.Cryptography;
using System.Text;

namespace Elvera.Desktop.Services.Logging
{
    public static class ExceptionInfoProvider
    {
        /// <summary>
        /// A hash that is the same for crashes of one kind at one place: the SHA-256, in hex, of
        /// the exception's type and stack trace and those of its inner exceptions. The message is
        /// left out, since it may hold user data.
        /// </summary>
        public static string GetHash(Exception exception)
        {
            var builder = new StringBuilder();
            for (var current = exception; current != null; current = current.InnerException)
            {
                builder.Append(current.GetType().FullName).Append('\n').Append(current.StackTrace).Append('\n');
            }

            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(builder.ToString()));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
        }
    }
}
