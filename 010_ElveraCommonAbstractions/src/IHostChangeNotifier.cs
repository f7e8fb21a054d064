using System;
using LanguageExt;

namespace Elvera.Common.Abstractions
{
    /// <summary>
    /// Tells which app the client is attached to; None while it is attached to none.
    /// </summary>
    public interface IHostChangeNotifier
    {
        IObservable<Option<HostInfo>> HostChanged { get; }
    }
}
