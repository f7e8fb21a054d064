namespace Elvera.Desktop.Gnar
{
    using System;

    /// <summary>
    /// The name a metric is reported under, in place of its enum member's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MetricNameAttribute : Attribute
    {
        public MetricNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
