using System;
using Elvera.Batteries;
using Elvera.Utils;
using LanguageExt;
using Newtonsoft.Json;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Services.AppUpdater;

public static class Utils
{
    /// <summary>
    /// True for any difference, older or newer, as the CompareTo notes show.
    /// </summary>
    internal static bool IsLatestVersionDifferentThanCurrent(LatestVersionInfo info, Version currentVersion)
    {
        // CompareTo() == -1  => currentVersion < info.Version => Newer version available
        // CompareTo() == 0   => currentVersion == info.Version
        // CompareTo() == 1   => currentVersion > info.Version => Latest version is downloaded already - (e.g. Release Preview)
        return currentVersion.CompareTo(info.Version) != 0;
    }

    internal static Either<Exception, LatestVersionInfo> TryGetLatestVersionInfo(string json)
    {
        // A JSON parse failure becomes Left carrying the exception itself.
        return Try(() => JsonConvert.DeserializeObject<LatestVersionInfo>(json)).ToEither(Func.Self);
    }
}
