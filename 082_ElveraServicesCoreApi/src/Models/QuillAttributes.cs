using Elvera.Services.CoreApi.Enums;
using LanguageExt;
using Newtonsoft.Json;
using System;

namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// Represents a quill attributes for quill operation.
    /// </summary>
    public struct QuillAttributes
    {
        /// <summary>
        /// Gets or sets the heading level for quill operation, none or null means no change.
        /// </summary>
        /// <value>
        /// The heading level--1, 2 or 3.
        /// </value>
        [JsonConverter(typeof(OptionConverter<int>))] public Option<int> Header { get; set; }

        /// <summary>
        /// Null value means no change.
        /// None value also means no change (implicitly).
        /// 
        /// Gets or sets a value indicating whether quill operation should be formatted with bold style.
        /// </summary>
        /// <value>
        ///   <c>true</c> if bold style should be applied; otherwise, <c>false</c>.
        /// </value>
        [JsonConverter(typeof(OptionConverter<bool>))] public Option<bool> Bold { get; set; }

        /// <summary>
        /// Null value means no change.
        /// None value also means no change (implicitly).
        ///
        /// Gets or sets a value indicating whether quill operation should be formatted with italic style.
        /// </summary>
        /// <value>
        ///   <c>true</c> if italic style should be applied; otherwise, <c>false</c>.
        /// </value>
        [JsonConverter(typeof(OptionConverter<bool>))] public Option<bool> Italic { get; set; }

        /// <summary>
        /// Null value means no change.
        /// None value also means no change (implicitly).
        /// 
        /// Gets or sets a value indicating whether quill operation should be formatted with underline style.
        /// </summary>
        /// <value>
        ///   <c>true</c> if underline style should be applied; otherwise, <c>false</c>.
        /// </value>
        [JsonConverter(typeof(OptionConverter<bool>))] public Option<bool> Underline { get; set; }

        /// <summary>
        /// Null value means no change.
        /// None value means no link.
        /// 
        /// Gets or sets an absolute URL to link the quill operation.
        /// </summary>
        /// <value>
        /// The link URL, or null if not changed.
        /// </value>
        [JsonConverter(typeof(OptionConverter<Uri>))] public Option<Uri> Link { get; set; }

        /// <summary>
        /// Null value means no change.
        /// None value means no list.
        /// 
        /// Gets or sets a value indicating whether quill operation should be formatted as list item.
        /// </summary>
        /// <value>
        /// The type of the list, or null if not an item of a list.
        /// </value>
        [JsonConverter(typeof(OptionConverter<QuillListType>))] public Option<QuillListType> List { get; set; }

        /// <summary>
        /// Null value means no change.
        /// None value means no indent.
        /// 
        /// Gets or sets a value indicating whether quill operation should be indented.
        /// </summary>
        /// <value>
        /// The indent count, or null if not changed.
        /// </value>
        [JsonConverter(typeof(OptionConverter<int>))] public Option<int> Indent { get; set; }

        /// <summary>
        /// Null value means no change.
        /// None value also means that this operation has no significance.
        /// 
        /// Gets or sets a value indicating whether quill operation should be considered (for UI) as a block inside a section.
        /// </summary>
        /// <value>
        /// The significance.
        /// </value>
        public QuillSignificance Type { get; set; }
    }
}
