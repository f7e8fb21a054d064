using System;
using System.IO;

namespace Elvera.Env.Storage.Settings
{
    public static class SettingsPath
    {
        /// <summary>
        /// The app's folder in the user's roaming application data, where its settings and logs
        /// live.
        /// </summary>
        public static string GetSettingsDirectory() =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Elvera");
    }
}
