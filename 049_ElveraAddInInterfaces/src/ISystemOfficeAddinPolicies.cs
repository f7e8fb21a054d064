/*
 * Exposes the enrollment token as an Option, so absence is None, not null.
 */
using LanguageExt;

namespace Elvera.AddIn.Interfaces {
    public interface ISystemOfficeAddinPolicies {
        Option<string> ElveraEnrollmentToken { get; }
    }
}
