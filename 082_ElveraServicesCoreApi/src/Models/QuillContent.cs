using System;


namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// Represents a quill operation's content to insert.
    /// </summary>
    public abstract class QuillContent
    {
        /// <summary>
        /// Prevents a default instance of the <see cref="QuillContent"/> class from being created.
        /// </summary>
        protected QuillContent()
        { }
    }

    /// <summary>
    /// Represents a plain text quill operation's content.
    /// </summary>
    public sealed class QuillTextContent : QuillContent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuillTextContent"/> class with the given text.
        /// </summary>
        /// <param name="text">The text content.</param>
        public QuillTextContent(string text)
        {
            // A text content is immutable, so changing the text means replacing the content
            // object.
            Text = text;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; }
    }

    /// <summary>
    /// Represents an image quill operation's content.
    /// </summary>
    public sealed class QuillImageContent : QuillContent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuillImageContent"/> class with the image given by URL.
        /// </summary>
        /// <param name="image">The image URL.</param>
        public QuillImageContent(Uri image)
        {
            // The URL is kept as given; it is not checked for being absolute.
            Image = image;
        }

        /// <summary>
        /// Gets the image URL.
        /// </summary>
        /// <value>The image URL.</value>
        public Uri Image { get; }
    }

    /// <summary>
    /// Represents an video quill operation's content.
    /// </summary>
    public sealed class QuillVideoContent : QuillContent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuillVideoContent"/> class with the vidoe given by URL.
        /// </summary>
        /// <param name="video">The video URL.</param>
        public QuillVideoContent(Uri video)
        {
            // The video content is treated like the image content: as an embed, it counts as a
            // single replacement character in the document text.
            Video = video;
        }

        /// <summary>
        /// Gets the video URL.
        /// </summary>
        /// <value>The video URL.</value>
        public Uri Video { get; }
    }
}
