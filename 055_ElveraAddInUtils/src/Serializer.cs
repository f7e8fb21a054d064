/*
 * Builds a JSON array from each alert group's own JSON, joined with commas; empty input gives "[
 * ]".
 */
using Elvera.AddIn.Interfaces;
using System.Linq;

namespace Elvera.AddIn.Utils
{
    public class Serializer
    {
        public static string GroupedLensAlerts (System.Collections.Generic.IEnumerable<IGroupedLensAlerts> groupedLensAlerts)
        {
            return "[ " + string.Join(",", groupedLensAlerts.Select(x => x.ToJsonString()).ToArray()) + " ]";
        }
    }
}
