using System;
using System.Reactive.Subjects;
using Elvera.AddIn.Interfaces;
using Elvera.Batteries;
using NetOffice.OfficeApi;
using NetOffice.OutlookApi;
using NetOffice.WordApi;
using Selection = NetOffice.WordApi.Selection;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// The host's events as Connect receives them from Office (document opened, ribbon toggled,
    /// window resized, ...), handed on to the add-in's model as observables.
    /// </summary>
    public class HostApplicationEvents : IHostApplicationEvents
    {
        public ObservableProperty<IOfficeApplicationInfo> HostProperty { get; } = new ObservableProperty<IOfficeApplicationInfo>();

        public Subject<Document> DocumentOpenedSubject { get; } = new Subject<Document>();
        public Subject<IRibbonControl> ActivateSubject { get; } = new Subject<IRibbonControl>();
        public Subject<IRibbonControl> DeactivateSubject { get; } = new Subject<IRibbonControl>();
        public Subject<Tuple<Document, Window>> WindowSizeChangedSubject { get; } = new Subject<Tuple<Document, Window>>();
        public Subject<Document> BeforeDocumentPrintedSubject { get; } = new Subject<Document>();
        public Subject<Document> BeforeDocumentSavedSubject { get; } = new Subject<Document>();
        public Subject<Selection> BeforeRightClickSubject { get; } = new Subject<Selection>();
        public Subject<Document> BeforeDocumentClosedSubject { get; } = new Subject<Document>();
        public Subject<Selection> WindowSelectionChangedSubject { get; } = new Subject<Selection>();
        public Subject<Tuple<Document, Window>> WindowActivatedSubject { get; } = new Subject<Tuple<Document, Window>>();
        public Subject<MailItem> InlineResponseOpenedSubject { get; } = new Subject<MailItem>();

        public IObservableProperty<IOfficeApplicationInfo> Host => HostProperty;
        public IObservable<Document> DocumentOpened => DocumentOpenedSubject;
        public IObservable<IRibbonControl> Activated => ActivateSubject;
        public IObservable<IRibbonControl> Deactivated => DeactivateSubject;
        public IObservable<Tuple<Document, Window>> WindowSizeChanged => WindowSizeChangedSubject;
        public IObservable<Document> BeforeDocumentPrinted => BeforeDocumentPrintedSubject;
        public IObservable<Document> BeforeDocumentSaved => BeforeDocumentSavedSubject;
        public IObservable<Selection> BeforeRightClick => BeforeRightClickSubject;
        public IObservable<Document> BeforeDocumentClosed => BeforeDocumentClosedSubject;
        public IObservable<Selection> WindowSelectionChanged => WindowSelectionChangedSubject;
        public IObservable<Tuple<Document, Window>> WindowActivated => WindowActivatedSubject;
        public IObservable<MailItem> InlineResponseOpened => InlineResponseOpenedSubject;
    }
}
