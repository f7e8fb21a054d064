using LanguageExt;

namespace Elvera.AddIn.Utils
{
    /// <summary>
    /// A pool of objects kept for reuse: Add puts one back, TakeOne takes the one added last (None
    /// when the pool is empty), Clear empties it.
    /// </summary>
    public interface IObjectPool<T> where T : class
    {
        void Add(T item);

        Option<T> TakeOne();

        void Clear();
    }
}
