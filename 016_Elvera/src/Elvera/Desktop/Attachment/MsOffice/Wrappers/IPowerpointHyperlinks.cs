using System;
using NetOffice.PowerPointApi;

namespace Elvera.Desktop.Attachment.MsOffice.Wrappers
{
    /// <summary>
    /// A wrapper over a PowerPoint hyperlink collection; disposing it releases the collection.
    /// </summary>
    public interface IPowerpointHyperlinks : IDisposable
    {
        Hyperlinks Original { get; }

        int Count { get; }
    }
}
