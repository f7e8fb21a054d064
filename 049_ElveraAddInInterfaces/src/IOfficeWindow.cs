/*
 * Wraps one Office window: its id, document, caption, raw COM object, DPI and on-screen rectangle,
 * plus the scroll and position events of its base interface. It is disposable, so the holder must
 * dispose it when done.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.Drawing;
    using NetOffice.WordApi;
    using NetOffice.WordApi.Enums;
    using LanguageExt;

    public interface IOfficeWindow : IScrollOrPositionChangingOfficeWindow, IDisposable
    {
        int Id { get; }
        Document Document { get; }
        string Caption { get; }
        object COMObject { get; }
        bool IsActiveWindowAvailable { get; }
        PointF Dpi { get; }
        int Top { get; }
        int Left { get; }
        int Width { get; }
        int Height { get; }
        bool IsOutlookInline { get; }
        Option<CensoredTextSearchType> GetCensoredTextSearchType();
    }
}
