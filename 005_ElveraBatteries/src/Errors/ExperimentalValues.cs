namespace Elvera.Batteries.Errors
{
    /// <summary>
    /// Holds the module values of Elvera.Batteries.Errors.Experimental.
    /// </summary>
    internal static class ExperimentalValues
    {
        internal static readonly Experimental.Result.ResultBuilderEx ResultEx = new Experimental.Result.ResultBuilderEx();
    }
}
