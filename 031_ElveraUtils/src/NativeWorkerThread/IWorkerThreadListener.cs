/*
 * Declares a single OnIdle callback for listeners of a worker thread.
 */
namespace Elvera.Utils.NativeWorkerThread
{
    public interface IWorkerThreadListener
    {
        void OnIdle();
    }
}
