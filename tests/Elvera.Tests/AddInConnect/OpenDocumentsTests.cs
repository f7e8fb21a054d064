using System.Linq;
using Elvera.AddIn.Connect;
using Elvera.AddIn.Connect.OfficeWindow;
using NetOffice;
using NetOffice.StandIn;
using NetOffice.WordApi;
using Xunit;

namespace Elvera.Tests.AddInConnect
{
    /// <summary>
    /// Connect's and the office window factory's caches of open documents: after Word closes a
    /// document, their clean-ups drop it (and only it), as Connect's CleanupUnusableDocuments and the
    /// factory's cleanup of document windows ask.
    /// </summary>
    public class OpenDocumentsTests
    {
        private static bool DocumentIsNotUsable(COMObject document) => !(document is Document doc) || !doc.IsUsable(true);

        [Fact]
        public void CleaningUpForgetsTheDocumentsWordClosedAndKeepsTheOpenOnes()
        {
            var word = new WordHost();
            var kept = new Document(null, word.Open(@"C:\Docs\Kept.docx", "kept"));
            var closedDoc = word.Open(@"C:\Docs\Closed.docx", "closed");
            var closed = new Document(null, closedDoc);
            var opened = new ComObjectList { kept, closed };
            var windows = new ComObjectDictionary<string>();
            windows.Add(kept, "kept window");
            windows.Add(closed, "closed window");

            word.Close(closedDoc);
            opened.RemoveAll(DocumentIsNotUsable);
            var removedWindows = windows.RemoveAll(DocumentIsNotUsable).ToList();

            Assert.Equal(new COMObject[] { kept }, opened.ToArray());
            Assert.Equal(new[] { "closed window" }, removedWindows.Select(w => w.Value));
            Assert.True(windows.ContainsKey(kept));
            Assert.False(windows.ContainsKey(closed));
            word.Quit();
        }
    }
}
