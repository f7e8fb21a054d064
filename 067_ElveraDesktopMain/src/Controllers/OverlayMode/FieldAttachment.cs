using System;
using Elvera.Utils.Disposable;

namespace Elvera.Desktop.Main.Controllers.OverlayMode
{
    /// <summary>
    /// The app attached to one field: the overlay's context for it, and what is released when the
    /// field loses the focus.
    /// </summary>
    internal sealed class FieldAttachment : IDisposable
    {
        public FieldAttachment(OverlayModeContext context, DisposeBag resources)
        {
            Context = context;
            Resources = resources;
        }

        public OverlayModeContext Context { get; }

        public DisposeBag Resources { get; }

        public void Dispose() => Resources.Dispose();
    }
}
