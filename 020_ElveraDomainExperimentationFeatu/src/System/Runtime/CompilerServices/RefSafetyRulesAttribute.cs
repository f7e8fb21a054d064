/*
 * A module-level attribute, allowed once and not inherited, that stores one integer in its public
 * Version field.
 */
namespace System.Runtime.CompilerServices
{
    [System.AttributeUsage(System.AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : System.Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int e)
        {
            Version = e;
        }
    }
}
