using System.Collections.Concurrent;
using System.Linq;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Utils.Automation.UIAutomation.Extensions;
using UIAutomationClient;
using UIAutomationClient.StandIn;
using Xunit;

namespace Elvera.Tests.Automation
{
    /// <summary>
    /// The automation client on its worker thread hears the focus move to an edit field, reads the
    /// field's text and selection from the cache it asked for, and hears the text change.
    /// </summary>
    public class FocusedElementTests
    {
        [Fact]
        public void Client_reads_the_focused_edit_field_and_hears_its_text_change()
        {
            var window = UiDesktop.Root.Add(new UiNode(UIA_ControlTypeIds.UIA_WindowControlTypeId, "Notes - Editor", "Notepad"));
            var edit = window.Add(new UiNode(UIA_ControlTypeIds.UIA_EditControlTypeId, "Focused field", "Edit") { Text = "Hello world" });
            edit.Select(6, 5);

            var context = AutomationContextInstance.WrapStatic();
            var cacheRequest = context.Client.CreateCacheRequest()
                .AddProperties(UIA_PropertyIds.UIA_NamePropertyId, UIA_PropertyIds.UIA_ControlTypePropertyId)
                .AddPatterns(UIA_PatternIds.UIA_TextPatternId);
            var focused = new BlockingCollection<(IUIAutomationElement Element, bool OnWorker)>();
            IUIAutomationElement element;
            using (context.Client.AddFocusChangedEventHandler(cacheRequest, context.WorkerThread,
                       e => focused.Add((e, context.WorkerThread.IsCurrentThread))))
            {
                // Subscribing is posted to the worker: wait for it before the focus moves.
                context.WorkerThread.ExecuteSync(() => { });
                UiDesktop.Focus(edit);
                Assert.True(focused.TryTake(out var focus, 5000));
                Assert.True(focus.OnWorker);
                element = focus.Element;
            }

            Assert.Equal(("Focused field", UIA_ControlTypeIds.UIA_EditControlTypeId), (element.CachedName, element.CachedControlType));
            var textPattern = element.GetCachedPattern<IUIAutomationTextPattern>();
            Assert.Equal("Hello world", textPattern.GetDocumentRange().GetText());
            Assert.Equal("world", textPattern.GetSelection().ToEnumerable().Single().GetText());

            var changes = new BlockingCollection<string>();
            using (element.AddAutomationEventHandler(context, TreeScope.TreeScope_Element, UIA_EventIds.UIA_Text_TextChangedEventId, cacheRequest,
                       (sender, eventId) => changes.Add(sender.GetCachedPattern<IUIAutomationTextPattern>().GetDocumentRange().GetText())))
            {
                context.WorkerThread.ExecuteSync(() => { });
                edit.Type("there");
                Assert.True(changes.TryTake(out var text, 5000));
                Assert.Equal("Hello there", text);
            }

            // Unsubscribing is posted too: once it has run, typing reaches no listener.
            context.WorkerThread.ExecuteSync(() => { });
            edit.Type("!");
            Assert.False(changes.TryTake(out _, 300));
            UiDesktop.Root.Remove(window);
        }
    }
}
