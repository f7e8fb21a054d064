using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Elvera.Desktop.WebView.Interfaces;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.GosHandlers
{
    /// <summary>
    /// The page's copy requests, run on the clipboard thread.
    /// </summary>
    public sealed partial class EditSessionGosHandler
    {
        /// <summary>
        /// CopyText implementation from `protocol.applet.editSession`.
        /// </summary>
        public Task<GOSNothing> CopyText(GOSEditSessionTypes.CopyTextRequest request)
        {
            if (request?.Text == null)
            {
                return Task.FromException<GOSNothing>(new GOSException("Couldn't find the Text"));
            }

            return OnClipboardThread(() => _clipboard.CopyTextToClipboard(request.Text));
        }

        /// <summary>
        /// CopyImage implementation from `protocol.applet.editSession`: the image comes as base64
        /// in one of the formats PasteImage accepts.
        /// </summary>
        public Task<GOSNothing> CopyImage(GOSEditSessionTypes.CopyImageRequest request)
        {
            if (request?.Data == null)
            {
                return Task.FromException<GOSNothing>(new GOSException("Couldn't find the Data"));
            }

            if (!_allowedImageFormats.Contains(request.Format))
            {
                return Task.FromException<GOSNothing>(new GOSException($"Unsupported image format {request.Format}"));
            }

            return OnClipboardThread(() =>
            {
                using (var stream = new MemoryStream(Convert.FromBase64String(request.Data)))
                using (var image = Image.FromStream(stream))
                {
                    _clipboard.SetDataObject(new Bitmap(image), true);
                }

                return true;
            });
        }

        private Task<GOSNothing> OnClipboardThread(Func<bool> copy)
        {
            var result = new TaskCompletionSource<GOSNothing>();
            _clipboardThread.Match(
                thread => thread.Post(() =>
                {
                    try
                    {
                        if (copy())
                        {
                            result.SetResult(GOSNothing.Nothing);
                        }
                        else
                        {
                            result.SetException(new GOSException("The clipboard could not be set"));
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.Warn(e, "Failed to copy to the clipboard");
                        result.SetException(e);
                    }
                }),
                () => result.SetException(new GOSException("The clipboard is not available")));
            return result.Task;
        }
    }
}
