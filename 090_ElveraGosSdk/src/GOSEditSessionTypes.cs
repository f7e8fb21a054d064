using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public static partial class GOSEditSessionTypes
    {
        public class InsertTextRequest
        {
            public InsertTextRequest(string text)
            {
                Text = text;
            }

            public string Text { get; private set; }
        }

        /// <summary>
        /// Data is the encoded image in the given format.
        /// </summary>
        public class PasteImageRequest
        {
            public PasteImageRequest(string data, ImageFormat format)
            {
                Data = data;
                Format = format;
            }

            public string Data { get; private set; }

            public ImageFormat Format { get; private set; }
        }

        public class CopyImageRequest
        {
            public CopyImageRequest(string data, ImageFormat format)
            {
                Data = data;
                Format = format;
            }

            public string Data { get; private set; }

            public ImageFormat Format { get; private set; }
        }

        public class CopyTextRequest
        {
            public CopyTextRequest(string text)
            {
                Text = text;
            }

            public string Text { get; private set; }
        }

        public class DocumentStateRequest
        {
            public DocumentStateRequest(bool withSelection)
            {
                WithSelection = withSelection;
            }

            public bool WithSelection { get; private set; }
        }

        /// <summary>
        /// A snapshot of the document as a delta, with the selection when it was asked for.
        /// </summary>
        public class DocumentState
        {
            public DocumentState(object delta, Option<GOSSharedTypes.TextRange> selection)
            {
                Delta = delta;
                Selection = selection;
            }

            public object Delta { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<GOSSharedTypes.TextRange> Selection { get; private set; }
        }

        /// <summary>
        /// Delta arrives as raw JSON and is read by the handler.
        /// </summary>
        public class InsertAtCaretRequest
        {
            public InsertAtCaretRequest(object delta)
            {
                Delta = delta;
            }

            public object Delta { get; private set; }
        }

        public class SetSelectionRequest
        {
            public SetSelectionRequest(GOSSharedTypes.TextRange range)
            {
                Range = range;
            }

            public GOSSharedTypes.TextRange Range { get; private set; }
        }

        /// <summary>
        /// Applies Delta to the text in Range.
        /// </summary>
        public class ApplyDeltaRequest
        {
            public ApplyDeltaRequest(Elvera.Domain.Models.Transforms.QuillDelta delta, GOSSharedTypes.TextRange range)
            {
                Delta = delta;
                Range = range;
            }

            public Elvera.Domain.Models.Transforms.QuillDelta Delta { get; private set; }

            public GOSSharedTypes.TextRange Range { get; private set; }
        }

        /// <summary>
        /// What the host editor can do, in the order the capability provider fills them.
        /// </summary>
        public class Capabilities
        {
            public Capabilities(CapabilityStatus insertText, CapabilityStatus insertTextWithFormatting, CapabilityStatus insertTextWithImages, CapabilityStatus insertTextWithLinks, CapabilityStatus pasteImages)
            {
                InsertText = insertText;
                InsertTextWithFormatting = insertTextWithFormatting;
                InsertTextWithImages = insertTextWithImages;
                InsertTextWithLinks = insertTextWithLinks;
                PasteImages = pasteImages;
            }

            public CapabilityStatus InsertText { get; private set; }

            public CapabilityStatus InsertTextWithFormatting { get; private set; }

            public CapabilityStatus InsertTextWithImages { get; private set; }

            public CapabilityStatus InsertTextWithLinks { get; private set; }

            public CapabilityStatus PasteImages { get; private set; }
        }
    }
}
