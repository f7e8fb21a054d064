using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Elvera.Common.Parallel.Threading;
using Elvera.Desktop.WebView.GosHandlers;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Desktop.WebView.Move.Transport.RPC;
using Elvera.Domain.Models.Transforms;
using Elvera.Env.Utils.Clipboards;
using Elvera.Gos.Sdk;
using Elvera.Tests.Gos;
using LanguageExt;
using Xunit;
using Range = Elvera.Common.Data.Range;

namespace Elvera.Tests.WebView
{
    /// <summary>
    /// The applet edits the document through the "host.editSession" handler; the test holds the
    /// edit session's document and applies what the handler hands on, as the app's edit session
    /// does with the focused editor.
    /// </summary>
    public class EditSessionGosHandlerTests : IDisposable
    {
        private readonly GosTestRuntime runtime = new GosTestRuntime();
        private readonly EditSessionGosHandler handler;
        private string document = "Hello world";
        private int caret = 11;

        public EditSessionGosHandlerTests()
        {
            handler = new EditSessionGosHandler(new GOSEditSessionEventsClient(new GOSRPCMessageHandler(runtime.Rpc)),
                Option<GOSObjectBroker>.Some(runtime.Broker), new Notices(), new NoClipboard(), null);
            handler.ReceiveApplyDeltaFromWebViewEvent += ApplyDelta;
            handler.ReceiveInsertTextFromWebViewEvent += InsertText;
        }

        public void Dispose()
        {
            handler.Dispose();
            runtime.Dispose();
        }

        private sealed class Notices : ILongDocumentNotificationTracker
        {
            public void LongDocumentNotificationDismissed() { }
        }

        private sealed class NoClipboard : IClipboardFactory
        {
            public ISyncThread GetClipboardThread(bool isBackground = true) => throw new InvalidOperationException("no clipboard here");
            public IClipboard GetClipboard() => throw new InvalidOperationException("no clipboard here");
        }

        /// <summary>The delta's inserted text takes the place of the range.</summary>
        private Task ApplyDelta(QuillDelta delta, Range range)
        {
            var inserted = string.Concat(delta.Operations.Where(o => o.Type == QuillOperationType.Insert).Select(o => o.Text));
            document = document.Substring(0, range.Start) + inserted + document.Substring(range.End);
            caret = range.Start + inserted.Length;
            return Task.CompletedTask;
        }

        private Task InsertText(string text)
        {
            document = document.Insert(caret, text);
            caret += text.Length;
            return Task.CompletedTask;
        }

        private string Request(string action, string data)
        {
            runtime.Bridge.FromApplet("{\"id\":\"4\",\"type\":\"request\",\"action\":\"host.editSession." + action + "\",\"data\":" + data + "}");
            return (string)JsonNode.Parse(runtime.Bridge.NextPosted())!["data"]!["status"]!;
        }

        [Fact]
        public void ApplyDelta_and_insertText_change_the_document()
        {
            Assert.Equal("success", Request("applyDelta", "{\"delta\":{\"ops\":[{\"retain\":6},{\"delete\":5},{\"insert\":\"there\"}]},\"range\":{\"start\":6,\"end\":11}}"));
            Assert.Equal("Hello there", document);

            Assert.Equal("success", Request("insertText", "{\"text\":\", friend\"}"));
            Assert.Equal("Hello there, friend", document);
        }

        [Fact]
        public void A_delta_without_its_range_is_refused_and_changes_nothing()
        {
            Assert.Equal("failure", Request("applyDelta", "{\"delta\":{\"ops\":[{\"insert\":\"Bye\"}]}}"));
            Assert.Equal("failure", Request("insertText", "{}"));
            Assert.Equal("Hello world", document);
        }
    }
}
