namespace Elvera.Services.CoreApi.Enums
{
    /// <summary>
    /// The English dialect a checking session follows.
    /// </summary>
    public enum Dialect
    {
        American,
        British,
        Canadian,
        Australian,
        Indian
    }
}
