/*
 * Holds a closure whose Invoke adds one to a running count.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;

namespace Tracking.Support
{
    static class Counters
    {
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        internal sealed class Incrementer
        {
            internal int Invoke(string item, int o)
            {
                // The item is never read, so Invoke("x", 3) returns 4 whatever the string holds.
                return o + 1;
            }
        }
    }
}
