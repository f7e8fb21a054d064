using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Elvera.AddIn.Utils.InstallationIntegrity
{
    /// <summary>
    /// Fails when the user is an administrator whose process runs without elevation (UAC's
    /// limited token), where the add-in's per-machine registration can't be repaired.
    /// </summary>
    public class NonElevatedAdminValidator : IComponentValidator
    {
        private const string Name = "Not a non-elevated administrator";
        private const int TokenElevationType = 18;
        private const int TokenElevationTypeLimited = 3;

        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetTokenInformation(IntPtr tokenHandle, int tokenInformationClass, out int tokenInformation, int tokenInformationLength, out int returnLength);

        public IValidationResult Validate()
        {
            try
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    if (!GetTokenInformation(identity.Token, TokenElevationType, out var elevationType, sizeof(int), out _))
                    {
                        return new ValidationError(Name, WinApiStatics.GetLastWin32Exception().Message);
                    }

                    if (elevationType == TokenElevationTypeLimited)
                    {
                        return new ValidationError(Name, "The user is an administrator whose process runs without elevation");
                    }
                }
            }
            catch (Exception ex)
            {
                return new ValidationError(Name, ex.Message);
            }

            return new ValidationOk(Name);
        }
    }
}
