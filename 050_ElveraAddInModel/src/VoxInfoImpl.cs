/*
 * Copies a VoxInfo into read-only properties. CompanyName falls back to "Company" when the fs()
 * result is None, LogoUrl stays an Option, and StyleGuideEnabled is copied as is.
 */
using Elvera.AddIn.Interfaces;
using Elvera.Auth.Data;
using LanguageExt;

namespace Elvera.AddIn.Model
{
    public class VoxInfoImpl : IVoxInfo
    {
        private const string DefaultCompanyName = "Company";

        public VoxInfoImpl(VoxInfo voxInfo)
        {
            CompanyName = voxInfo.CompanyName.fs().IfNone(DefaultCompanyName);
            LogoUrl = voxInfo.LogoUrl.fs();
            StyleGuideEnabled = voxInfo.StyleGuideEnabled;
        }

        public string CompanyName { get; }
        public Option<string> LogoUrl { get; }
        public bool StyleGuideEnabled { get; }
    }
}
