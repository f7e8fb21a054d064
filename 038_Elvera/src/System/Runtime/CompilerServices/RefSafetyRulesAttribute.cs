/*
 * Declares a module-level attribute holding one integer version; a module may carry at most one,
 * and it is not inherited.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int Version)
        {
            this.Version = Version;
        }
    }
}
