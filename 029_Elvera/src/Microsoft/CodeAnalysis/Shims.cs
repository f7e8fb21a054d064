/*
 * Declares two internal attribute types for this assembly's own use: a marker with no members, and
 * a module-level attribute that stores the integer it is constructed with as Version.
 */
namespace Microsoft.CodeAnalysis
{
	using global::System;

	internal sealed class EmbeddedAttribute : Attribute
	{
		public EmbeddedAttribute()
		{
		}
	}
}

namespace System.Runtime.CompilerServices
{
	using global::System;

    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int e)
        {
            this.Version = e;
        }
    }
}
