/*
 * Creates an IXChecker from an IApiModel instance supplied by the caller.
 */
using Elvera.AddIn.Interfaces;
using Elvera.Api.Interfaces;

namespace Elvera.AddIn.Model.Factory
{
    public interface IXCheckerFactory
    {
        IXChecker CreateChecker(IApiModel apiModel);
    }
}
