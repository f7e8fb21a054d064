/*
 * Checks a file's digital signature through the Win32 WinVerifyTrust API without showing any UI.
 * The path overload copies a WINTRUST_FILE_INFO into unmanaged memory and points a WINTRUST_DATA
 * at it. It then calls the native function with the generic verify action and frees the copy once
 * the call returns. The nested enums and structs mirror the native constants and layouts that the
 * call reads.
 */
using System;
using System.Runtime.InteropServices;

namespace Elvera.Utils.PInvoke
{
    public static class WinTrust
    {
        /// <summary>
        /// Action identifier that the path overload passes on every call; it selects the provider
        /// that performs the verification.
        /// </summary>
        private static readonly Guid _winTrustActionGenericVerifyV2 =
            new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");

        /// <summary>
        /// The Guid is marshaled as a pointer to a GUID, as the native signature expects. The
        /// structure is passed by reference, so the native side reads it in place.
        /// </summary>
        [DllImport("WinTrust", EntryPoint = "WinVerifyTrust")]
        public static extern uint WinVerifyTrust(
            IntPtr hWnd,
            [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionId,
            ref WINTRUST_DATA pWinTrustData);

        /// <summary>
        /// This function checks signature on PE file
        /// </summary>
        /// <param name="filePath">Path to a file</param>
        public static bool WinVerifyTrust(string filePath)
        {
            // cbStruct tells the native code which size of the structure it has been given.
            var fileInfo = new WINTRUST_FILE_INFO
            {
                cbStruct = (uint) Marshal.SizeOf<WINTRUST_FILE_INFO>(),
                pcwszFilePath = filePath
            };

            // The unmanaged copy has to outlive the native call, so it is freed only when the
            // using block ends, after the result has been read.
            using (var pFile = UnmanagedPointer.FromStructure(fileInfo))
            {
                var verifyData = new WINTRUST_DATA
                {
                    cbStruct = (uint) Marshal.SizeOf<WINTRUST_DATA>(),
                    dwUnionChoice = UnionChoice.WTD_CHOICE_FILE,
                    pInfoStruct = pFile,
                    dwUIChoice = UiChoice.WTD_UI_NONE,
                    fdwRevocationChecks = RevocationChecks.WTD_REVOKE_NONE,
                    dwStateAction = StateAction.WTD_STATEACTION_IGNORE,
                    dwProvFlags = TrustProviderFlags.WTD_SAFER_FLAG,
                    dwUIContext = UiContext.WTD_UICONTEXT_EXECUTE
                };

                uint verifyResult = WinVerifyTrust(
                    IntPtr.Zero,
                    _winTrustActionGenericVerifyV2,
                    ref verifyData);

                // Any nonzero status, whether the signature is untrusted, missing or the call
                // failed, yields false.
                return verifyResult == 0;
            }
        }

        public enum RevocationChecks
        {
            WTD_REVOKE_NONE = 0x00000000,
            WTD_REVOKE_WHOLECHAIN = 0x00000001,
        }

        public enum StateAction
        {
            WTD_STATEACTION_IGNORE = 0x00000000,
            WTD_STATEACTION_VERIFY = 0x00000001,
            WTD_STATEACTION_CLOSE = 0x00000002,
            WTD_STATEACTION_AUTO_CACHE = 0x00000003,
            WTD_STATEACTION_AUTO_CACHE_FLUSH = 0x00000004,
        }

        [Flags]
        public enum TrustProviderFlags
        {
            WTD_USE_IE4_TRUST_FLAG = 0x00000001,
            WTD_NO_IE4_CHAIN_FLAG = 0x00000002,
            WTD_NO_POLICY_USAGE_FLAG = 0x00000004,
            WTD_REVOCATION_CHECK_NONE = 0x00000010,
            WTD_REVOCATION_CHECK_END_CERT = 0x00000020,
            WTD_REVOCATION_CHECK_CHAIN = 0x00000040,
            WTD_REVOCATION_CHECK_CHAIN_EXCLUDE_ROOT = 0x00000080,
            WTD_SAFER_FLAG = 0x00000100,
            WTD_HASH_ONLY_FLAG = 0x00000200,
            WTD_USE_DEFAULT_OSVER_CHECK = 0x00000400,
            WTD_LIFETIME_SIGNING_FLAG = 0x00000800,
            WTD_CACHE_ONLY_URL_RETRIEVAL = 0x00001000,
            WTD_DISABLE_MD2_MD4 = 0x00002000,
            WTD_MOTW = 0x00004000,
        }

        public enum UiChoice
        {
            WTD_UI_ALL = 1,
            WTD_UI_NONE = 2,
            WTD_UI_NOBAD = 3,
            WTD_UI_NOGOOD = 4
        }

        public enum UiContext
        {
            WTD_UICONTEXT_EXECUTE = 0,
            WTD_UICONTEXT_INSTALL = 1
        }

        public enum UnionChoice
        {
            WTD_CHOICE_FILE = 1,
            WTD_CHOICE_CATALOG = 2,
            WTD_CHOICE_BLOB = 3,
            WTD_CHOICE_SIGNER = 4,
            WTD_CHOICE_CERT = 5
        }

        /// <summary>
        /// Field order mirrors the native structure, because the default sequential layout marshals
        /// fields in the order they are declared.
        /// </summary>
        public struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPCallbackData;
            public UiChoice dwUIChoice;
            public RevocationChecks fdwRevocationChecks;
            public UnionChoice dwUnionChoice;
            public WinTrustDataInfoStructPtr pInfoStruct;
            public StateAction dwStateAction;
            public IntPtr hWVTStateData;
            /// <summary>
            /// This field is private and never set here, so it marshals as a null pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)] private string pwszURLReference;
            public TrustProviderFlags dwProvFlags;
            public UiContext dwUIContext;
        }

        public struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            [MarshalAs(UnmanagedType.LPWStr)] public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        /// <summary>
        /// Explicit layout at offset 0 lets this wrapper fill the union slot. Its only field is an
        /// UnmanagedPointer whose single field is an IntPtr, so it marshals as exactly one pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct WinTrustDataInfoStructPtr
        {
            [FieldOffset(0)]
            public UnmanagedPointer<WINTRUST_FILE_INFO> pFile;

            public static implicit operator WinTrustDataInfoStructPtr(UnmanagedPointer<WINTRUST_FILE_INFO> pFile)
                => new WinTrustDataInfoStructPtr {pFile = pFile};
        }
    }
}
