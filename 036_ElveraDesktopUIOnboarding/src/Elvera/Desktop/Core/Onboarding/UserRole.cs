namespace Elvera.Desktop.Core.Onboarding
{
    /// <summary>
    /// What the user writes for, as the personalization survey asks it.
    /// </summary>
    public enum UserRole
    {
        Student,
        Work,
        Creator,
        Business,
        Other
    }
}
