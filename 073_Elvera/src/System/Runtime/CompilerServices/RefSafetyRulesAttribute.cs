/*
 * Internal attribute for modules, usable once per module, whose constructor stores its integer
 * argument in Version.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        public RefSafetyRulesAttribute(int i)
        {
            Version = i;
        }
    }
}
