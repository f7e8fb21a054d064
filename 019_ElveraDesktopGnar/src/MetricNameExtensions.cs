namespace Elvera.Desktop.Gnar
{
    using System;
    using System.Reflection;

    public static class MetricNameExtensions
    {
        /// <summary>
        /// The member's MetricName, or null when it has none.
        /// </summary>
        public static string ToMetricNameString(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<MetricNameAttribute>()?.Name;
        }
    }
}
