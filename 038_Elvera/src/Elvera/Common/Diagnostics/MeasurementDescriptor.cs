using System;

namespace Elvera.Common.Diagnostics
{
    /// <summary>
    /// Names a measured method: prefix (the data source, e.g. "NetOffice."), type and method.
    /// </summary>
    public readonly struct MeasurementDescriptor
    {
        public MeasurementDescriptor(string prefix, Type type, string method, MeasurementType measurementType)
        {
            Prefix = prefix ?? string.Empty;
            Type = type;
            Method = method;
            MeasurementType = measurementType;
        }

        public string Prefix { get; }

        public Type Type { get; }

        public string Method { get; }

        public MeasurementType MeasurementType { get; }

        /// <summary>
        /// External methods run in another app and are measured as ExternalMsAa, the others as
        /// Local.
        /// </summary>
        public static MeasurementDescriptor FromMethod(string prefix, Type type, string method, bool isExternal) =>
            new MeasurementDescriptor(prefix, type, method, isExternal ? MeasurementType.ExternalMsAa : MeasurementType.Local);

        public override string ToString() => $"{Prefix}{Type?.Name}.{Method}";
    }
}
