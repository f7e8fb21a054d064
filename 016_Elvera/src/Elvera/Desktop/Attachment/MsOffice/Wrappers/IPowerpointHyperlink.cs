using System;
using NetOffice.PowerPointApi;

namespace Elvera.Desktop.Attachment.MsOffice.Wrappers
{
    /// <summary>
    /// A wrapper over one PowerPoint hyperlink; disposing it releases the hyperlink.
    /// </summary>
    public interface IPowerpointHyperlink : IDisposable
    {
        Hyperlink Original { get; }
    }
}
