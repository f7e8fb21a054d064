using Microsoft.FSharp.Core;

namespace Elvera.Json
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class JsonV
    {
        [CompilationMapping(SourceConstructFlags.Value)]
        public static JsonValue __n73f0ae4a42dd02d75a353566 => JsonValue.Null;
    }
}
