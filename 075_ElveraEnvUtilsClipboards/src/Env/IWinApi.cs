using System;
using System.Runtime.InteropServices;

namespace Elvera.Env.PInvoke
{
    /// <summary>
    /// The Windows calls the desktop app makes, behind an interface so they can be replaced.
    /// </summary>
    public interface IWinApi
    {
        uint GetWindowThreadProcessId(IntPtr hwnd, out uint processId);

        IntPtr SHGetFileInfo(string path, uint fileAttributes, ref WinApi.SHFILEINFO fileInfo, uint fileInfoSize, uint flags);

        IntPtr ExtractIcon(IntPtr instance, string exeFileName, int iconIndex);

        bool DestroyIcon(IntPtr icon);
    }

    public partial class WinApi
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }
    }
}
