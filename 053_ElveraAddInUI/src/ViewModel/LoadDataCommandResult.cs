/*
 * Outcome of loading data: success or one of five error cases, among them authentication session
 * and empty document.
 */
namespace Elvera.AddIn.UI.ViewModel
{
    public enum LoadDataCommandResult
    {
        Success,
        ErrorAuthSession,
        ErrorNoWordsCount,
        ErrorTurnaroundOptionsGeneral,
        ErrorTurnaroundOptionsTooManyAttempts,
        ErrorEmptyDocument
    }
}
