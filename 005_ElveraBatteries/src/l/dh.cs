using Elvera.Batteries.Errors;

namespace l
{
    /// <summary>
    /// Holds the module values of Elvera.Batteries.Errors.Experimental.
    /// </summary>
    internal static class dh
    {
        internal static readonly Experimental.Result.ResultBuilderEx ga = new Experimental.Result.ResultBuilderEx();
    }
}
