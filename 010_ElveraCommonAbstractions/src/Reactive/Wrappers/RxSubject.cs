namespace Elvera.Common.Reactive.Wrappers
{
    /// <summary>
    /// The desktop's name for Elvera.Common.Abstractions.Reactive.RxSubject.
    /// </summary>
    public class RxSubject<TData> : Abstractions.Reactive.RxSubject<TData>
    {
    }
}
