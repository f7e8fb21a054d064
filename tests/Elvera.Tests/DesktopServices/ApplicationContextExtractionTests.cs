using System;
using System.Diagnostics;
using Elvera.Common.Diagnostics;
using Elvera.Desktop.Services.ApplicationContextExtraction;
using Elvera.Env.PInvoke;
using Elvera.Utils;
using Elvera.Utils.Automation.UIAutomation;
using UIAutomationClient;
using UIAutomationClient.StandIn;
using Xunit;

namespace Elvera.Tests.DesktopServices
{
    /// <summary>
    /// A Word window's context, read by the Word extractor from the UI Automation element tree of
    /// the stand-in, as the app's context extraction takes it from the focused element.
    /// </summary>
    public class ApplicationContextExtractionTests
    {
        private static readonly int Pid = Process.GetCurrentProcess().Id;

        private static UiNode WordWindow(string title, bool documentLoaded)
        {
            var window = UiDesktop.Root.Add(new UiNode(UIA_ControlTypeIds.UIA_WindowControlTypeId, title, "OpusApp")
                { NativeWindowHandle = new IntPtr(0x5a1), ProcessId = Pid });
            var pane = window.Add(new UiNode(UIA_ControlTypeIds.UIA_PaneControlTypeId, "", "_WwF") { ProcessId = Pid });
            if (documentLoaded)
            {
                pane.Add(new UiNode(UIA_ControlTypeIds.UIA_DocumentControlTypeId, "Page 1 content", KnownElementClass.WordAndOutlookClassicDocument)
                    { ProcessId = Pid, Text = "Dear team,\rthe report is attached." });
            }

            window.Add(new UiNode(UIA_ControlTypeIds.UIA_PaneControlTypeId, "Status Bar", "MsoCommandBar") { ProcessId = Pid })
                .Add(new UiNode(50020, "Page 1 of 1") { ProcessId = Pid, Text = "Page 1 of 1" });
            return window;
        }

        private static IUIAutomationElement Find(IAutomationContext context, UiNode node) =>
            context.Client.GetRootElement().FindFirst(TreeScope.TreeScope_Descendants,
                context.Client.CreateAndCondition(
                    context.Client.CreatePropertyCondition(UIA_PropertyIds.UIA_NamePropertyId, node.Name),
                    context.Client.CreatePropertyCondition(UIA_PropertyIds.UIA_ClassNamePropertyId, node.ClassName)));

        private static WordElementApplicationContextProvider Extractor(IAutomationContext context, IUIAutomationElement focused)
        {
            // The cache the app's focus tracking requests for the focused element's walks.
            var cacheRequest = context.Client.CreateCacheRequest();
            cacheRequest.AddProperty(UIA_PropertyIds.UIA_NamePropertyId);
            cacheRequest.AddProperty(UIA_PropertyIds.UIA_ClassNamePropertyId);
            cacheRequest.AddProperty(UIA_PropertyIds.UIA_NativeWindowHandlePropertyId);
            return new WordElementApplicationContextProvider(new TimingAggregator(), context, cacheRequest, focused,
                new RunningProcessInfo(Pid), new ApplicationIconExtractor(new WinApi()), new ApplicationContextSerializer(context));
        }

        [Fact]
        public void Word_document_gives_its_metadata_and_its_text_as_the_context_body()
        {
            var window = WordWindow("Report.docx - Word", documentLoaded: true);
            try
            {
                var context = AutomationContextInstance.WrapStatic();
                var extractor = Extractor(context, Find(context, window.Children[0]));

                Assert.Equal($"P:Word;D:Report.docx;W:{0x5a1};PID:{Pid}", extractor.Id);
                Assert.True(extractor.IsContextExtractable);
                var metadata = extractor.GetMetadata();
                Assert.Equal(extractor.Id, metadata.ApplicationContextId);
                Assert.Equal("Report.docx", metadata.Title);
                Assert.Equal("Report.docx", metadata.Path);
                Assert.Equal(new RunningProcessInfo(Pid).ExecutableName, metadata.Application);

                var body = extractor.GetBody();
                Assert.Equal("Page 1 content", (string)body["name"]);
                Assert.Equal(UIA_ControlTypeIds.UIA_DocumentControlTypeId, (int)body["controlType"]);
                Assert.Equal("Dear team,\rthe report is attached.", (string)body["text"]);
            }
            finally
            {
                UiDesktop.Root.Remove(window);
            }
        }

        [Fact]
        public void Word_window_without_its_document_yet_is_not_extractable()
        {
            var window = WordWindow("Document1 - Word", documentLoaded: false);
            try
            {
                var context = AutomationContextInstance.WrapStatic();
                var extractor = Extractor(context, Find(context, window.Children[0]));

                Assert.False(extractor.IsContextExtractable);
                Assert.Equal("Document1", extractor.GetMetadata().Title);
            }
            finally
            {
                UiDesktop.Root.Remove(window);
            }
        }

        [Fact]
        public void Tauri_window_metadata_says_it_is_not_extractable()
        {
            var window = UiDesktop.Root.Add(new UiNode(UIA_ControlTypeIds.UIA_WindowControlTypeId, "Notes", "Tauri Window") { ProcessId = Pid });
            try
            {
                var context = AutomationContextInstance.WrapStatic();
                var cacheRequest = context.Client.CreateCacheRequest();
                cacheRequest.AddProperty(UIA_PropertyIds.UIA_NamePropertyId);
                cacheRequest.AddProperty(UIA_PropertyIds.UIA_ClassNamePropertyId);
                var extractor = new DefaultElementApplicationContextProvider(new TimingAggregator(), context, cacheRequest, Find(context, window),
                    new RunningProcessInfo(Pid), new ApplicationIconExtractor(new WinApi()), new ApplicationContextSerializer(context));

                Assert.False(extractor.IsContextExtractable);
                Assert.False(extractor.GetMetadata().IsContextExtractable);
            }
            finally
            {
                UiDesktop.Root.Remove(window);
            }
        }
    }
}
