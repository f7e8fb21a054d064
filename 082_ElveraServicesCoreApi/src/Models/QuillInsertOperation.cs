using Elvera.Services.CoreApi.Enums;
using System;


namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// Represents an insert quill operation in quill delta.
    /// </summary>
    public sealed class QuillInsertOperation : QuillOperation
    {
        // https://drafts.csswg.org/css-text-3/#ref-for-char-object-replacement
        private const string _unicodeObjectReplacement = "\uFFFC";

        /// <summary>
        /// Initializes a new instance of the <see cref="QuillInsertOperation"/> class that has the given content and attributes.
        /// </summary>
        /// <param name="content">The operation's content.</param>
        /// <param name="attributes">The operation's attributes (optional).</param>
        public QuillInsertOperation(QuillContent content, QuillAttributes attributes = default)
            : base(attributes)
        {
            Content = content;
        }

        /// <summary>
        /// Gets the operation's content.
        /// </summary>
        /// <value>The operation's content.</value>
        public QuillContent Content { get; private set; }

        /// <inheritdoc />
        public override QuillOperationType Type => QuillOperationType.Insert;

        /// <inheritdoc />
        /// <remarks>
        /// Set method accepts only text content. Method tries to cast the <see cref="Content"/> into text content's property and updates it if succeeded, otherwise throws exception.
        /// </remarks>
        /// <exception cref="InvalidOperationException">Inserting of text content is only supported.</exception>
        public override string Text
        {
            // A non-text embed reports one object replacement character, so its Length is 1.
            get => (Content as QuillTextContent)?.Text ?? _unicodeObjectReplacement;
            internal set
            {
                // Only a text insert can take new text; an embed has no text to replace.
                if (Content is QuillTextContent)
                {
                    Content = new QuillTextContent(value);
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <inheritdoc />
        public override int Length => Text.Length;
    }
}
