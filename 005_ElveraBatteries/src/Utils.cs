using System;
using System.IO;
using System.IO.Compression;

namespace Elvera.Batteries
{
    public static class Utils
    {
        /// <summary>
        /// Runs action; an exception goes to onError, or is dropped when onError is null.
        /// </summary>
        public static void Try(Action action, Action<Exception> onError = null)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                onError?.Invoke(ex);
            }
        }

        /// <summary>A Try of the value, which fails when reading it throws or gives null.</summary>
        public static LanguageExt.Try<T> TryOption<T>(Func<T> f)
        {
            return () =>
            {
                var value = f();
                return value == null
                    ? new LanguageExt.Common.Result<T>(new NullReferenceException(typeof(T).Name + " is null."))
                    : new LanguageExt.Common.Result<T>(value);
            };
        }

        /// <summary>
        /// The value of f, or of fallback when f throws.
        /// </summary>
        public static T Try<T>(Func<T> f, Func<T> fallback)
        {
            try
            {
                return f();
            }
            catch (Exception)
            {
                return fallback();
            }
        }

        /// <summary>
        /// The value of f, or what onError makes of the exception f throws.
        /// </summary>
        public static T Try<T>(Func<T> f, Func<Exception, T> onError)
        {
            try
            {
                return f();
            }
            catch (Exception ex)
            {
                return onError(ex);
            }
        }

        /// <summary>
        /// The bytes as a GZip stream, which GZipStream in Decompress mode reads back.
        /// </summary>
        public static byte[] CompressGZip(this byte[] input)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(input, 0, input.Length);
                }
                return output.ToArray();
            }
        }
    }
}
