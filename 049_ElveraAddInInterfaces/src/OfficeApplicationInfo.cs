/*
 * Describes a running Word or Outlook host: which of the two it is, its version, and the untyped
 * application object, which callers cast through the As... properties. Version checks look only at
 * the major number, and GetOfficeYear maps that number to a release name through the officeYears
 * table. The user-friendly properties supply format templates and fallback text for numbers the
 * table lacks.
 */
using System;
using System.Collections.Generic;
using NetOffice.OutlookApi;
using Word = NetOffice.WordApi;

namespace Elvera.AddIn.Interfaces
{
    public class OfficeApplicationInfo
    {
        public enum OfficeApplicationType
        {
            Word,
            Outlook
        }

       
        public OfficeApplicationType ApplicationType;
        public Version ApplicationVersion;

        // We keep this as Any because Various versions of Word, NetOffice and these addons
        // handle versions of Word COM differently here.
        public Object ApplicationInstance;

        public Application AsOutlookApplication
        {
            // The cast throws InvalidCastException when ApplicationInstance holds a Word object,
            // so check IsOutlook first.
            get { return (Application) ApplicationInstance; }
        }

        public Word.Application AsWordApplication
        {
            get { return (Word.Application) ApplicationInstance; }
        }

        public bool IsOffice2013
        {
            // Every version property dereferences ApplicationVersion and throws if it was never
            // set.
            get { return ApplicationVersion.Major == 15; }
        }

        public bool IsOffice2013OrLater
        {
            get { return ApplicationVersion.Major >= 15; }
        }

        public bool IsOffice2007
        {
            get { return ApplicationVersion.Major == 12; }
        }

        public bool IsOffice2010OrLater
        {
            get { return ApplicationVersion.Major >= 14; }
        }

        public bool IsWord
        {
            get { return ApplicationType == OfficeApplicationType.Word; }
        }

        public bool IsOutlook
        {
            get { return ApplicationType == OfficeApplicationType.Outlook; }
        }

        public string ApplicationName
        {
            // Any type other than Word is reported as "Outlook".
            get { return ApplicationType == OfficeApplicationType.Word ? "Word" : "Outlook"; }
        }

        public string UserFriendlyOffice6432Version
        {
            // For example, major 16 in a 64-bit process gives "Office 2016 x64".
            get { return UserFriendlyOfficeVersion + ( Environment.Is64BitProcess ? " x64" : " x86" ); }
        }
        
        public string FullOfficeDetailedVersion
        {
            // For example, version 16.0.4266.1001 in a 32-bit process gives "(x86) Office
            // 16.0.4266.1001".
            get { return (Environment.Is64BitProcess ? "(x64)" : "(x86)") + " Office " + ApplicationVersion.ToString(); }
        }

        /// <summary>
        /// Add more yearly versions here as needed.
        ///
        /// THIS IS OFFICE VERSIONS! NOT ANY KIND OF ELVERA VERSIONS.
        /// </summary>
        private Dictionary<int, string> officeYears = new Dictionary<int, string>()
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
        };

        public string GetOfficeYear(string template, Func<string> getUnknownVersion = null)
        {
            string officeYear;
            // Key 13 is absent from the table, so major 13 falls through to the fallback.
            if (officeYears.TryGetValue(ApplicationVersion.Major, out officeYear))
            {
                // A null or empty template returns the bare name, such as "2013"; otherwise the
                // name fills {0}, so "Office {0}" gives "Office 2013".
                return string.IsNullOrEmpty(template) ? officeYear : string.Format(template, officeYear);
            }
            else if (getUnknownVersion != null)
            {
                return getUnknownVersion();
            }
            // Without a fallback, an unlisted major yields null.
            return null;
        }

        public string UserFriendlyOfficeVersion
        {
            get
            {
                return GetOfficeYear("Office {0}", () => string.Format("Unknown version {0}", ApplicationVersion.ToString()));
            }
        }

        public string UserFriendlyOfficeYear
        {
            get
            {
                // The null template makes GetOfficeYear return the bare year, such as "2010" for
                // major 14.
                return GetOfficeYear(null, () => string.Format("Unknown year {0}", ApplicationVersion.ToString()));
            }
        }
    }

    public static class OfficeApplicationInfoEx
    {
        public static bool IsOutlook2013OrLater( this OfficeApplicationInfo officeAppInfo )
        {
            // Both checks must hold, so Word 2016 returns false.
            return officeAppInfo.IsOutlook && officeAppInfo.IsOffice2013OrLater;
        }
    }
}
