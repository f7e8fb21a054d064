// Stand-in for Office's object model: what Outlook's two kinds of window (explorer, inspector) share.
using NetOffice.OutlookApi.Enums;

namespace NetOffice.StandIn
{
    internal interface IOutlookWindow
    {
        OlObjectClass Class { get; }

        OutlookHost Host { get; }

        string Caption { get; }

        int Left { get; }

        int Top { get; }

        int Width { get; }

        int Height { get; }

        void Display();
    }
}
