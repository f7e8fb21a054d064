using System.Threading;

namespace Elvera.AddIn.Utils
{
    /// <summary>Ids unique in the process: one sequence for the model's alerts and units, one for windows.</summary>
    public static class IdGenerator
    {
        private static long nextId;
        private static int nextIdInt;

        public static long GetNextId() => Interlocked.Increment(ref nextId);

        public static int GetNextIdInt() => Interlocked.Increment(ref nextIdInt);
    }
}
