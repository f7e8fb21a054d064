namespace Elvera.Common.Security
{
    /// <summary>
    /// Checks a downloaded installer before it is run.
    /// </summary>
    public interface IFileVerification
    {
        /// <summary>
        /// Whether the file is the installer the feed named by its hash (and signer); a warning
        /// names what could not be checked on a valid file, or why the file is not valid.
        /// </summary>
        (bool IsValid, string VerificationWarning) VerifyInstallerFile(string path, string hash);
    }
}
