/*
 * Exposes C#-friendly EnsureEnabled overloads that wrap a Func<T> or an Action as an F# function
 * and run it through RetryFilter.runWithEnabled, returning its result or nothing.
 */
namespace Elvera.Interop
{
    using System;

    
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
    [System.Serializable()]
    public class RetryFilterEx
    {
        public static T EnsureEnabled<T>(Func<T> fn)
        {
            return RetryFilter.runWithEnabled<T>(new InteropSupport.InteropState.FuncAdapter<T>(fn), null);
        }
        public static void EnsureEnabled(Action action)
        {
            RetryFilter.runWithEnabled<Microsoft.FSharp.Core.Unit>(new InteropSupport.InteropState.ActionAdapter(action), null);
        }
    }
}
