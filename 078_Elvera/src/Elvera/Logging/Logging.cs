namespace Elvera.Logging
{
    using System;

    /// <summary>
    /// Where the add-in's classes get their loggers. Until Init is called every logger is a NullLogger;
    /// the add-in calls Init with its NLog set-up at start, the installer with its engine's log.
    /// </summary>
    public static class Logging
    {
        private static ILogManager logManager = new DefaultLogManager(_ => new NullLogger());

        public static ILogManager LogManager => logManager;

        public static void Init(ILogManager manager)
        {
            logManager = manager;
        }

        public static void Init(Func<string, ILoggerEx> createLogger) => Init(new DefaultLogManager(createLogger));

        public static ILoggerEx GetLogger(string name) => logManager.GetLogger(name);

        public static ILoggerEx GetLogger(Type type) => GetLogger(type.FullName);

        public static ILoggerEx GetLogger<T>() => GetLogger(typeof(T));
    }
}
