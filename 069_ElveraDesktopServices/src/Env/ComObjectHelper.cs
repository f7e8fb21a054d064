using System.Runtime.InteropServices;

namespace Elvera.Env.Utils.ComObject
{
    public static class ComObjectHelper
    {
        /// <summary>
        /// Releases the runtime callable wrapper of a COM object; null and managed objects are left
        /// alone.
        /// </summary>
        public static void SafeRelease(object comObject)
        {
            if (comObject != null && Marshal.IsComObject(comObject))
            {
                Marshal.ReleaseComObject(comObject);
            }
        }
    }
}
