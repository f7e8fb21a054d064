namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// .NET Framework 4.8 lacks this type; it marks a constructor that sets all required members.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
    internal sealed class SetsRequiredMembersAttribute : Attribute
    {
    }
}
