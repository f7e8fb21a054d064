/*
 * Holds one ResultBuilder, created once, and hands that same instance out through the result
 * property.
 */
using Microsoft.FSharp.Core;

namespace Elvera.Batteries.Errors
{
    [AutoOpen]
    public static class AutoOpen
    {
        private static readonly Result.ResultBuilder resultBuilder = new Result.ResultBuilder();

        public static Result.ResultBuilder result => resultBuilder;
    }
}
