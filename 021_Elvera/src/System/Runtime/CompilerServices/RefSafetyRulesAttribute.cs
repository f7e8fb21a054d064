/*
 * Module-level marker recording which version of the C# ref safety rules applies; the constructor
 * only stores that number.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, Inherited = false, AllowMultiple = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int e)
        {
            Version = e;
        }
    }
}
