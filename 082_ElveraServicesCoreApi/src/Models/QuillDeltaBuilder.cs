using Elvera.Services.CoreApi.Enums;
using System;
using System.Collections.Generic;


namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// Helps to construct a quill delta operation by operation.
    /// </summary>
    public sealed class QuillDeltaBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuillDeltaBuilder"/> class that is empty.
        /// </summary>
        public QuillDeltaBuilder() => Operations = new List<QuillOperation>();

        /// <summary>
        /// Gets the collection of quill operations that have been constructed so far.
        /// </summary>
        /// <value>The collection of quill operations.</value>
        public List<QuillOperation> Operations { get; }

        /// <summary>
        /// Adds a new insert quill operation that has the given content and attributes.
        /// </summary>
        /// <param name="content">The insert quill operation's content.</param>
        /// <param name="attributes">The insert quill operation's attributes (optional).</param>
        /// <returns>The same instance, for method call chaining.</returns>
        public QuillDeltaBuilder Insert(QuillContent content, QuillAttributes attributes = default)
        {
            // A default QuillAttributes struct leaves every Option at None and Type at Normal.
            Operations.Add(new QuillInsertOperation(content, attributes));
            return this;
        }

        /// <summary>
        /// Adds a new insert quill operation that has the given text.
        /// </summary>
        /// <param name="text">The text to insert.</param>
        /// <param name="attributes">The insert quill operation's attributes (optional).</param>
        /// <returns>The same instance, for method call chaining.</returns>
        public QuillDeltaBuilder InsertText(string text, QuillAttributes attributes = default)
        {
            // A null text is passed straight into the content.
            return Insert(new QuillTextContent(text), attributes);
        }

        /// <summary>
        /// Adds a new insert quill operation that takes an image given by URL.
        /// </summary>
        /// <param name="image">The image URL.</param>
        /// <param name="attributes">The insert quill operation's attributes (optional).</param>
        /// <returns>The same instance, for method call chaining.</returns>
        public QuillDeltaBuilder InsertImage(Uri image, QuillAttributes attributes = default)
        {
            return Insert(new QuillImageContent(image), attributes);
        }

        /// <summary>
        /// Adds a new insert quill operation that takes an video given by URL.
        /// </summary>
        /// <param name="video">The video URL.</param>
        /// <param name="attributes">The insert quill operation's attributes (optional).</param>
        /// <returns>The same instance, for method call chaining.</returns>
        public QuillDeltaBuilder InsertVideo(Uri video, QuillAttributes attributes = default)
        {
            return Insert(new QuillVideoContent(video), attributes);
        }

        /// <summary>
        /// Adds a new delete quill operation that removes the given number of characters.
        /// </summary>
        /// <param name="length">The number of characters to erase.</param>
        /// <param name="attributes">The delete quill operation's attributes (optional).</param>
        public QuillDeltaBuilder Delete(int length, QuillAttributes attributes = default)
        {
            // Lengths are not validated; a negative length throws from the String constructor
            // inside QuillDeleteOperation.
            Operations.Add(new QuillDeleteOperation(length, attributes));
            return this;
        }

        /// <summary>
        /// Adds a new retain quill operation that keeps the given number of characters.
        /// </summary>
        /// <param name="length">The number of characters to retain.</param>
        /// <param name="attributes">The retain quill operation's attributes (optional).</param>
        public QuillDeltaBuilder Retain(int length, QuillAttributes attributes = default)
        {
            // Retain also stores a placeholder text of the given length instead of real document
            // characters.
            Operations.Add(new QuillRetainOperation(length, attributes));
            return this;
        }

        /// <summary>
        /// Builds the quill delta from current state.
        /// </summary>
        /// <returns>The constructed delta.</returns>
        /// <remarks>The delta gets a dump of sequence of quill operations, so this method can be called multiple times to get the delta of different size (building it incrementally).</remarks>
        public QuillDelta Build()
        {
            // Build copies the list, but the operation objects themselves are shared between
            // deltas built from the same builder.
            return new QuillDelta(Operations);
        }
    }
}
