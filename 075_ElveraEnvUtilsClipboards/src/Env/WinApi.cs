using System;
using System.Runtime.InteropServices;

namespace Elvera.Env.PInvoke
{
    /// <summary>
    /// The Windows calls of IWinApi, straight to user32 and shell32.
    /// </summary>
    public partial class WinApi : IWinApi
    {
        public uint GetWindowThreadProcessId(IntPtr hwnd, out uint processId) => NativeGetWindowThreadProcessId(hwnd, out processId);

        public IntPtr SHGetFileInfo(string path, uint fileAttributes, ref SHFILEINFO fileInfo, uint fileInfoSize, uint flags) =>
            NativeSHGetFileInfo(path, fileAttributes, ref fileInfo, fileInfoSize, flags);

        public IntPtr ExtractIcon(IntPtr instance, string exeFileName, int iconIndex) => NativeExtractIcon(instance, exeFileName, iconIndex);

        public bool DestroyIcon(IntPtr icon) => NativeDestroyIcon(icon);

        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
        private static extern uint NativeGetWindowThreadProcessId(IntPtr hwnd, out uint processId);

        [DllImport("shell32.dll", EntryPoint = "SHGetFileInfoW", CharSet = CharSet.Unicode)]
        private static extern IntPtr NativeSHGetFileInfo(string path, uint fileAttributes, ref SHFILEINFO fileInfo, uint fileInfoSize, uint flags);

        [DllImport("shell32.dll", EntryPoint = "ExtractIconW", CharSet = CharSet.Unicode)]
        private static extern IntPtr NativeExtractIcon(IntPtr instance, string exeFileName, int iconIndex);

        [DllImport("user32.dll", EntryPoint = "DestroyIcon", SetLastError = true)]
        private static extern bool NativeDestroyIcon(IntPtr icon);
    }
}
