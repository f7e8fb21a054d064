/*
 * Describes the hosting Office application, such as Word or Outlook, with its version, the raw
 * instance and typed NetOffice wrappers for each host type. Version checks come as boolean
 * properties, plus IsOutlook2013OrLater as a method. Several string forms of the version are
 * offered for display and reporting.
 */
using LanguageExt;
using NetOffice.OutlookApi;
using NetOffice.WordApi;
using System;
using ReactiveUI;

namespace Elvera.AddIn.Interfaces
{
    public interface IOfficeApplicationInfo
    {
        OfficeApplicationType ApplicationType { get; }
        Version ApplicationVersion { get; }
        object ApplicationInstance { get; }
        bool ConnectModeIsStartup { get; }
        NetOffice.OutlookApi.Application AsOutlookApplication { get; }
        NetOffice.WordApi.Application AsWordApplication { get; }
        bool IsOffice2013 { get; }
        bool IsOffice2013OrLater { get; }
        bool IsOffice2007 { get; }
        bool IsOffice2007OrLater { get; }
        bool IsOffice2010OrLater { get; }
        bool IsWord { get; }
        bool IsOutlook { get; }
        string ApplicationName { get; }
        string UserFriendlyOffice6432Version { get; }
        string FullOfficeDetailedVersion { get; }
        /// <summary>
        /// Formats the Office year into template; the optional getUnknownVersion callback defaults
        /// to null and supplies text for a version with no known year.
        /// </summary>
        string GetOfficeYear(string template, Func<string> getUnknownVersion = null);
        string UserFriendlyOfficeVersion { get; }
        string UserFriendlyOfficeYear { get; }
        bool IsOutlook2013OrLater();
        UnderlineEngineAppSettings EnableUnderlineEngine { get; }
    }
}
