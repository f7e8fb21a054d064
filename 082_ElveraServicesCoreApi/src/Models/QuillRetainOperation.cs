using Elvera.Services.CoreApi.Enums;
using System;


namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// Represents a retain quill operation in quill delta.
    /// </summary>
    public sealed class QuillRetainOperation : QuillOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuillRetainOperation"/> class that retains the given text with given attributes.
        /// </summary>
        /// <param name="text">The text to be retained.</param>
        /// <param name="attributes">The operation's attributes (optional).</param>
        public QuillRetainOperation(string text, QuillAttributes attributes = default)
            : base(attributes)
        {
            // Length comes from the text, so a null text makes Length throw.
            Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuillRetainOperation"/> class that retains the given number of characters with given attributes.
        /// </summary>
        /// <param name="length">The number of characters to be retained.</param>
        /// <param name="attributes">The operation's attributes (optional).</param>
        public QuillRetainOperation(int length, QuillAttributes attributes = default)
            : base(attributes)
        {
            // The equals signs only give the right Length until PopulateText replaces them with
            // the real retained text.
            Text = new String('=', length);
        }

        /// <inheritdoc />
        public override QuillOperationType Type => QuillOperationType.Retain;

        /// <inheritdoc />
        public override string Text { get; internal set; }

        /// <inheritdoc />
        public override int Length => Text.Length;
    }
}
