using System;
using Elvera.Common.Diagnostics;

namespace Elvera.Desktop.Attachment.MsOffice.Wrappers
{
    /// <summary>
    /// Times the calls a measured wrapper makes to the Office object it wraps: each call is one
    /// external measurement of the wrapped type's member.
    /// </summary>
    public sealed class GenericTimingMeasurer
    {
        private readonly Type _wrappedType;
        private readonly ITimingAggregator _timingAggregator;

        private GenericTimingMeasurer(Type wrappedType, ITimingAggregator timingAggregator)
        {
            _wrappedType = wrappedType;
            _timingAggregator = timingAggregator;
        }

        public static GenericTimingMeasurer GetMeasurer(Type wrappedType, ITimingAggregator timingAggregator) =>
            new GenericTimingMeasurer(wrappedType, timingAggregator);

        public void Measure(Action action, string memberName) => Measure(() =>
        {
            action();
            return true;
        }, memberName);

        /// <summary>
        /// The measurement ends when the call does, also when it throws.
        /// </summary>
        public T Measure<T>(Func<T> func, string memberName)
        {
            var timing = _timingAggregator.BeginMeasurement(MeasurementDescriptor.FromMethod(string.Empty, _wrappedType, memberName, true));
            try
            {
                return func();
            }
            finally
            {
                _timingAggregator.EndMeasurement(timing);
            }
        }
    }
}
