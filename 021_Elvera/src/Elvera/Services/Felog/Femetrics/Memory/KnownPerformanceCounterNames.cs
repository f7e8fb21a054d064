/*
 * Holds the counter names that give a process ID in two performance counter categories.
 */
namespace Elvera.Services.Felog.Femetrics.Memory
{
    public class KnownPerformanceCounterNames
    {
        public static string DotNetMemoryCategoryProcessIdCounterName = "Process ID";
        public static string ProcessCategoryProcessIdCounterName = "ID Process";
    }
}
