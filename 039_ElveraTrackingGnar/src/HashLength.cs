using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Gnar
{
    /// <summary>Lengths of the hashed ids (see GnarHash.hashString).</summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class HashLength
    {
        [Literal]
        public const int id8HexChars = 8;

        [Literal]
        public const int id12HexChars = 12;
    }
}
