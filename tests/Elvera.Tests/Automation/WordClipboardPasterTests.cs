using System.Threading;
using System.Windows.Forms;
using Elvera.Common.Diagnostics;
using Elvera.Desktop.Attachment.MsOffice.Word;
using NetOffice.StandIn;
using Xunit;

namespace Elvera.Tests.Automation
{
    /// <summary>
    /// The Word paster pastes the clipboard into the running Word, opening a document when none is
    /// open, and answers false when it can't, so that the caller pastes by keyboard. Tests that run
    /// an Office host share the collection "Office hosts": the running hosts are process-wide.
    /// </summary>
    [Collection("Office hosts")]
    public class WordClipboardPasterTests
    {
        private static void SetClipboard(string text)
        {
            var writer = new Thread(() => Clipboard.SetText(text));
            writer.SetApartmentState(ApartmentState.STA);
            writer.Start();
            writer.Join();
        }

        [Fact]
        public void Paster_pastes_the_clipboard_into_a_new_document_of_the_running_Word()
        {
            var paster = new WordClipboardPaster(new TimingAggregator());
            Assert.False(paster.TryPaste());

            var word = new WordHost();
            try
            {
                SetClipboard("Pasted text");
                Assert.True(paster.TryPaste());
                var document = Assert.Single(word.Documents);
                Assert.Equal("Pasted text", document.Text.TrimEnd('\r'));
            }
            finally
            {
                word.Quit();
            }
        }
    }
}
