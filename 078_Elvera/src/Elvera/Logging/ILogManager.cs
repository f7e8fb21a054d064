namespace Elvera.Logging
{
    public interface ILogManager
    {
        ILoggerEx GetLogger(string name);
    }
}
