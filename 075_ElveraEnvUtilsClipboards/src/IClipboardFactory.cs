using Elvera.Common.Parallel.Threading;

namespace Elvera.Env.Utils.Clipboards
{
    /// <summary>
    /// The clipboard must be used from one STA thread; work on it runs through that thread.
    /// </summary>
    public interface IClipboardFactory
    {
        ISyncThread GetClipboardThread(bool isBackground = true);

        IClipboard GetClipboard();
    }
}
