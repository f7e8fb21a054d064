namespace Elvera.Logging
{
    using System;

    public class DefaultLogManager : ILogManager
    {
        private readonly Func<string, ILoggerEx> createLogger;

        public DefaultLogManager(Func<string, ILoggerEx> createLogger)
        {
            this.createLogger = createLogger;
        }

        public ILoggerEx GetLogger(string name) => createLogger(name);
    }
}
