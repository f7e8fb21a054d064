using System.Collections.Concurrent;

namespace Elvera.Batteries
{
    /// <summary>
    /// A thread-safe set: the keys of a concurrent dictionary whose byte values mean nothing.
    /// </summary>
    public class ConcurrentHashSet<T> : ConcurrentDictionary<T, byte>
    {
    }
}
