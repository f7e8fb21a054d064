using System;

namespace Elvera.Desktop.Main.Controllers.TouchTypist
{
    /// <summary>
    /// The touch typist: it offers a rewrite of the paragraph being typed once typing pauses, and
    /// applies or dismisses its previews.
    /// </summary>
    public interface ITouchTypistControllerOld : IDisposable
    {
    }
}
