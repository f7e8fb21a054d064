using System;
using Elvera.Common.Diagnostics;
using NetOffice.PowerPointApi;
using NLog;

namespace Elvera.Desktop.Attachment.MsOffice.Wrappers.Generated
{
    [System.CodeDom.Compiler.GeneratedCode("OfficeApiWrappersGenerator", "1.0.0.0")]
    public class MeasuredPowerpointHyperlink : IPowerpointHyperlink
    {
        private readonly IPowerpointHyperlink _wrapped;
        private readonly ITimingAggregator _timingAggregator;
        private readonly GenericTimingMeasurer _measurer;

        public MeasuredPowerpointHyperlink(IPowerpointHyperlink wrapped, ITimingAggregator timingAggregator)
        {
            _wrapped = wrapped;
            _timingAggregator = timingAggregator;

            _measurer = GenericTimingMeasurer.GetMeasurer(_wrapped.GetType(), timingAggregator);
        }

        public Hyperlink Original => _wrapped.Original;

        public void Dispose()
        {
            _measurer.Measure(() =>{_wrapped.Dispose();}, "Dispose");
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("OfficeApiWrappersGenerator", "1.0.0.0")]
    public class MeasuredPowerpointHyperlinks : IPowerpointHyperlinks
    {
        private readonly IPowerpointHyperlinks _wrapped;
        private readonly ITimingAggregator _timingAggregator;
        private readonly GenericTimingMeasurer _measurer;

        public MeasuredPowerpointHyperlinks(IPowerpointHyperlinks wrapped, ITimingAggregator timingAggregator)
        {
            _wrapped = wrapped;
            _timingAggregator = timingAggregator;

            _measurer = GenericTimingMeasurer.GetMeasurer(_wrapped.GetType(), timingAggregator);
        }

        public Hyperlinks Original => _wrapped.Original;

        public int Count
        {
            get { return _measurer.Measure(() => _wrapped.Count, "Count"); }
        }

        public void Dispose()
        {
            _measurer.Measure(() =>{_wrapped.Dispose();}, "Dispose");
        }
    }
}
