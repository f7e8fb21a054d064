using System.Threading;

namespace Elvera.Utils
{
  /// <summary>
  ///   Provides access control for an application so only one instance can run at a time.
  /// </summary>
  public class SingleInstanceGuard
  {
    private readonly string _name;
    private Mutex _mutex;

    public SingleInstanceGuard(string name)
    {
      _name = name;
    }

    public bool TryLock()
    {
      if (_mutex == null)
      {
        // createdNew is true only when this call created the mutex, which then belongs to the current
        // thread.
        _mutex = new Mutex(true, _name, out bool createdNew);
        if (createdNew)
        {
          return true;
        }
      }

      // The mutex already exists, so a zero wait succeeds only if no other holder has it.
      return _mutex.WaitOne(0);
    }
  }
}
