/*
 * Exposes the ResultBuilderEx held in ExperimentalValues.ResultEx as the module value ResultEx,
 * read afresh on each access.
 */
namespace Elvera.Batteries.Errors
{
    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    public static partial class Experimental
    {
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        public static Result.ResultBuilderEx ResultEx
        {
            get { return ExperimentalValues.ResultEx; }
        }
    }
}
