using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Elvera.AddIn.Utils
{
    public static class CompressionUtils
    {
        /// <summary>
        /// One GZip stream of the header line, then each file as a "==> path &lt;==" line and its content.
        /// The files are read while NLog may still be writing them.
        /// </summary>
        public static byte[] CompressListOfFilesGZip(IEnumerable<string> files, string header = null)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    if (header != null)
                    {
                        WriteLine(gzip, header);
                    }

                    foreach (var file in files)
                    {
                        WriteLine(gzip, "==> " + file + " <==");
                        using (var input = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                        {
                            input.CopyTo(gzip);
                        }

                        WriteLine(gzip, string.Empty);
                    }
                }

                return output.ToArray();
            }
        }

        private static void WriteLine(Stream stream, string line)
        {
            var bytes = Encoding.UTF8.GetBytes(line + "\n");
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
