using Elvera.Services.CoreApi.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;


namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// Represents a quill operation in quill delta.
    /// </summary>
    [JsonConverter(typeof(QuillOperationConverter))]
    public abstract class QuillOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuillOperation"/> class with given attributes.
        /// </summary>
        /// <param name="attributes">The operation's attributes (optional).</param>
        protected QuillOperation(QuillAttributes attributes = default)
        {
            // Attributes are fixed at construction; changing formatting means building a new
            // operation.
            Attributes = attributes;
        }

        /// <summary>
        /// Gets the operation's type.
        /// </summary>
        /// <value>The operation's type.</value>
        public abstract QuillOperationType Type { get; }

        /// <summary>
        /// Gets a falsified (or the retained) text of this operation.
        /// </summary>
        /// <value>The text of this operation.</value>
        public abstract string Text { get; internal set; }

        /// <summary>
        /// Gets the number of characters this operation affects.
        /// </summary>
        /// <value>The number of characters this operation affects.</value>
        public abstract int Length { get; }

        /// <summary>
        /// Gets the operation's attributes.
        /// </summary>
        /// <value>The operation's attributes.</value>
        public QuillAttributes Attributes { get; }

        /// <summary>
        /// Populates the text.
        /// </summary>
        /// <param name="operations">The quill operations going sequentially.</param>
        /// <param name="text">The delta text.</param>
        /// <param name="position">The position of the first character for the given operations.</param>
        internal static void PopulateText(IEnumerable<QuillOperation> operations, string text, int position)
        {
            // Text is consumed in order only by Delete and Retain; inserts take no characters from
            // it.
            foreach (var operation in operations)
            {
                switch (operation.Type)
                {
                    case QuillOperationType.Insert:
                        // An insert's characters are not in the given text, so position does not
                        // advance.
                        continue;
                    case QuillOperationType.Delete:
                    case QuillOperationType.Retain:
                        // This replaces placeholder text with the real characters; the text must
                        // be at least as long as all retained and deleted spans, or Substring
                        // throws.
                        operation.Text = text.Substring(position, operation.Length);
                        position += operation.Length;
                        break;
                }
            }
        }
    }
}
