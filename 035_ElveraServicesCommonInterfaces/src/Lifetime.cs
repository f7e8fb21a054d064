namespace Elvera.Services.Common.Interfaces
{
    /// <summary>
    /// How long one instance of a registered service lives.
    /// </summary>
    public enum Lifetime
    {
        Singleton
    }
}
