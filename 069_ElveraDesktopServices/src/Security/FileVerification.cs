using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Elvera.Desktop.Services.AppUpdater;

namespace Elvera.Common.Security
{
    /// <summary>
    /// An installer is valid when its SHA-256 is the feed's hash and, on a channel that names a
    /// signer, its Authenticode signature chains to that signer's certificate.
    /// </summary>
    public sealed class FileVerification : IFileVerification
    {
        private readonly ReleaseChannelConfiguration _releaseChannelConfiguration;

        public FileVerification(ReleaseChannelConfiguration releaseChannelConfiguration)
        {
            _releaseChannelConfiguration = releaseChannelConfiguration;
        }

        public (bool IsValid, string VerificationWarning) VerifyInstallerFile(string path, string hash)
        {
            string actual;
            using (var stream = File.OpenRead(path))
            using (var sha256 = SHA256.Create())
            {
                actual = string.Concat(sha256.ComputeHash(stream).Select(b => b.ToString("x2")));
            }

            if (!string.Equals(actual, hash, StringComparison.OrdinalIgnoreCase))
            {
                return (false, $"Hash mismatch: expected {hash}, got {actual}");
            }

            var signer = _releaseChannelConfiguration.SignerThumbprint;
            if (signer == null)
            {
                return (true, "The release channel names no signer; the signature was not checked");
            }

            return IsSignedBy(path, signer) ? (true, null) : (false, $"The installer is not signed by {signer}");
        }

        private static bool IsSignedBy(string path, string thumbprint)
        {
            try
            {
                var certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(path));
                var chain = new X509Chain();
                return chain.Build(certificate)
                       && chain.ChainElements.Cast<X509ChainElement>().Any(element =>
                           string.Equals(element.Certificate.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception)
            {
                // An unsigned file has no certificate to read.
                return false;
            }
        }
    }
}
