using Microsoft.FSharp.Core;

namespace Elvera.Json
{
    [AutoOpen]
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class AutoOpens
    {
        private static readonly JsonReader.JsonReaderBuilder readJsonBuilder = new JsonReader.JsonReaderBuilder();

        [CompilationMapping(SourceConstructFlags.Value)]
        public static JsonReader.JsonReaderBuilder readJson => readJsonBuilder;
    }
}
