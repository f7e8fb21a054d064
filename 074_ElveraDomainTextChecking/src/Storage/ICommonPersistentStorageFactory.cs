namespace Elvera.Domain.TextChecking.Storage
{
    public interface ICommonPersistentStorageFactory
    {
        /// <summary>
        /// The storage of this name; one name gives the same values each time.
        /// </summary>
        ICommonPersistentStorage GetOrCreateStorage(string name);
    }
}
