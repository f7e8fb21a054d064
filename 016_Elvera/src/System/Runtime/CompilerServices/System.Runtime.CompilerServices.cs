/*
 * Defines an internal attribute that holds an integer version. It can be applied only to a module,
 * at most once.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsageAttribute(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// The value passed to the constructor, stored unchanged.
        /// </summary>
        public readonly int Version;

        public RefSafetyRulesAttribute(int version)
        {
            this.Version = version;
        }
    }
}
