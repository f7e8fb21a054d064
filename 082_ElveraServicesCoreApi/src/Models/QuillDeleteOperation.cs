using Elvera.Services.CoreApi.Enums;
using System;

namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// Represents a delete quill operation in quill delta.
    /// </summary>
    public sealed class QuillDeleteOperation : QuillOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuillDeleteOperation"/> class that deletes the given text with given attributes.
        /// </summary>
        /// <param name="text">The text to be deleted.</param>
        /// <param name="attributes">The operation's attributes (optional).</param>
        public QuillDeleteOperation(string text, QuillAttributes attributes = default)
            : base(attributes)
        {
            // Length comes from the text, so a null text makes Length throw.
            Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuillDeleteOperation"/> class that deletes the given number of characters with given attributes.
        /// </summary>
        /// <param name="length">The number of characters to be deleted.</param>
        /// <param name="attributes">The operation's attributes (optional).</param>
        public QuillDeleteOperation(int length, QuillAttributes attributes = default)
            : base(attributes)
        {
            // The dashes only give the right Length until PopulateText replaces them with the real
            // deleted text.
            Text = new String('-', length);
        }

        /// <inheritdoc />
        public override QuillOperationType Type => QuillOperationType.Delete;

        /// <inheritdoc />
        public override string Text { get; internal set; }

        /// <inheritdoc />
        public override int Length => Text.Length;
    }
}
