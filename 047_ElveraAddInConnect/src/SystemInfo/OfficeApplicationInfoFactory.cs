/*
 * Detects and describes the Office host the add-in runs in.
 * OfficeApplicationInfoFactory.GetAppInstance wraps a raw application object through a factory the
 * caller passes in. It checks that the reported name contains the expected application type,
 * parses the version, and returns an immutable OfficeApplicationInfo, or null on any failure.
 * OfficeApplicationInfo answers version and host questions from the major version and turns it
 * into display strings through its year table.
 */
using System;
using NetOffice;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Connect.Configuration;
using Elvera.AddIn.Utils;
using Elvera.Logging;

namespace Elvera.AddIn.Connect.SystemInfo
{
    public class OfficeApplicationInfo : IOfficeApplicationInfo
    {
        /// <summary>
        /// Maps Office major versions to release labels. There is no entry for 13, so GetOfficeYear
        /// treats a host reporting major 13 as unknown.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, string> officeYears = new System.Collections.Generic.Dictionary<int, string>
        {
            {7, "97"},
            {8, "98"},
            {9, "2000"},
            {10, "XP"},
            {11, "2003"},
            {12, "2007"},
            {14, "2010"},
            {15, "2013"},
            {16, "2016"},
            {17, "2019"}
        };


        public OfficeApplicationInfo(OfficeApplicationType applicationType, Version applicationVersion,
            object applicationInstance, UnderlineEngineAppSettings enableUnderlineEngine, bool connectModeIsStartup)
        {
            ApplicationType = applicationType;
            ApplicationVersion = applicationVersion;
            ApplicationInstance = applicationInstance;
            EnableUnderlineEngine = enableUnderlineEngine;
            ConnectModeIsStartup = connectModeIsStartup;
        }

        public OfficeApplicationType ApplicationType { get; }
        public Version ApplicationVersion { get; }
        public object ApplicationInstance { get; }
        public bool ConnectModeIsStartup { get; }

        public UnderlineEngineAppSettings EnableUnderlineEngine { get; }
        
        /// <summary>
        /// This is a direct cast, so it throws InvalidCastException when the stored instance is of
        /// another type.
        /// </summary>
        public NetOffice.OutlookApi.Application AsOutlookApplication => (NetOffice.OutlookApi.Application)ApplicationInstance;

        public NetOffice.WordApi.Application AsWordApplication => (NetOffice.WordApi.Application)ApplicationInstance;

        public bool IsOffice2016 => ApplicationVersion.Major == 16;

        public bool IsOffice2013 => ApplicationVersion.Major == 15;

        public bool IsOffice2013OrLater => ApplicationVersion.Major >= 15;

        public bool IsOffice2007 => ApplicationVersion.Major == 12;

        public bool IsOffice2007OrLater => ApplicationVersion.Major >= 12;

        public bool IsOffice2010OrLater => ApplicationVersion.Major >= 14;

        public bool IsWord => ApplicationType == OfficeApplicationType.Word;

        public bool IsOutlook => ApplicationType == OfficeApplicationType.Outlook;

        /// <summary>
        /// Any type other than Word is reported as Outlook.
        /// </summary>
        public string ApplicationName => ApplicationType == OfficeApplicationType.Word ? "Word" : "Outlook";

        /// <summary>
        /// For example, major 16 in a 64-bit process gives "Office 2016 x64".
        /// </summary>
        public string UserFriendlyOffice6432Version => UserFriendlyOfficeVersion + (Environment.Is64BitProcess ? " x64" : " x86");

        public string FullOfficeDetailedVersion => (Environment.Is64BitProcess ? "(x64)" : "(x86)") + " Office " + ApplicationVersion.ToString();

        /// <summary>
        /// Looks up the major version. An unknown major returns the fallback delegate's result, or
        /// null when no delegate is given. A non-empty template is formatted with the label as {0},
        /// so "Office {0}" with major 15 gives "Office 2013". A null or empty template returns the
        /// bare label.
        /// </summary>
        public string GetOfficeYear(string template, Func<string> getUnknownVersion = null)
        {
            string officeYear;
            if (!officeYears.TryGetValue(ApplicationVersion.Major, out officeYear))
                return getUnknownVersion?.Invoke();

            return !string.IsNullOrEmpty(template) ? string.Format(template, officeYear) : officeYear;
        }

        public string UserFriendlyOfficeVersion => GetOfficeYear("Office {0}", () => "Unknown version " + ApplicationVersion);

        public string UserFriendlyOfficeYear => GetOfficeYear(null, () => "Unknown year " + ApplicationVersion);

        public bool IsOutlook2013OrLater()
        {
            return IsOutlook && IsOffice2013OrLater;
        }
    }

    public class OfficeApplicationInfoFactory
    {
        private static readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<OfficeApplicationInfoFactory>();

        /// <summary>
        /// Returns null when the name check fails and also when creating the wrapper or reading its
        /// name throws, so callers must handle null. The check uses StringHelper.Contains with the
        /// enum name of appType, ignoring case.
        /// </summary>
        public static IOfficeApplicationInfo GetAppInstance<T>(Func<object, T> createInstance,
            Func<T, string> getVersion, Func<T, string> getAppName,
            OfficeApplicationType appType, object application, bool connectModeIsStartup)
            where T : COMObject
        {
            try
            {
                var obtainedApplication = createInstance(application);

                var name = getAppName(obtainedApplication);
                if (StringHelper.Contains(name, appType.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    Version version;
                    try
                    {
                        // If the version string cannot be parsed, the code falls back to new
                        // Version(), which is 0.0. Every IsOffice check is then false and the year
                        // lookup reports an unknown version, but detection still succeeds.
                        version = new Version(getVersion(obtainedApplication));
                    }
                    catch (Exception e)
                    {
                        version = new Version();
                        log.WarnException($"Error detecting application version. AppType: {appType}", e);
                    }

                    var appInstance = obtainedApplication;

                    // The underline setting is read from AppSettings.Current at detection time and
                    // stays fixed in the returned object.
                    return new OfficeApplicationInfo(appType, version, appInstance, AppSettings.Current.EnableUnderlineEngine, connectModeIsStartup);
                }
                else
                {
                    log.Debug($"Detect Application. Fail. Name not recognized. name = {name}. expect to contain = {appType}");
                    return null;
                }
            }
            catch (Exception ex)
            {
                log.ErrorException("Error obtaining application instance.", ex);
                return null;
            }
        }
    }
}
