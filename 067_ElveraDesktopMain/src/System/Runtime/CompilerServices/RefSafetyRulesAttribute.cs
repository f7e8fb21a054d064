/*
 * Records at module level, as one integer in Version, which version of the C# ref-safety rules the
 * module's code follows.
 */
namespace System.Runtime.CompilerServices
{
    [Microsoft.CodeAnalysis.Embedded]
    [AttributeUsage(AttributeTargets.Module,
                    AllowMultiple = false,
                    Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int a)
        {
            this.Version = a;
        }
    }
}
