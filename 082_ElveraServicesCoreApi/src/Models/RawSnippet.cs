/*
 * Models a snippet payload read from JSON with Newtonsoft.Json. RawSnippets carries the list of
 * RawSnippet entries, institution branding, an enabled flag and the user's trigger characters.
 * Each snippet holds its content both as a plain string and as a QuillDelta, plus whether it is
 * global or personal.
 */
using System.Collections.Generic;
using Elvera.Common.Serialization.Json;
using Elvera.Domain.Models.Transforms;
using Elvera.Services.CoreApi.Enums;
using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    public class RawSnippet
    {
        internal RawSnippet() { }

        [JsonProperty] public string Id { get; private set; }

        [JsonProperty] public string Name { get; private set; }

        [JsonProperty] public string Content { get; private set; }

        [JsonProperty] public QuillDelta ContentDelta { get; private set; }
        
        [JsonProperty] public SnippetHierarchy Hierarchy { get; private set; }
    }

    public class RawSnippets
    {
        internal RawSnippets() { }

        [JsonProperty] public List<RawSnippet> Snippets { get; private set; }

        [JsonProperty] public string InstitutionLogo { get; private set; }

        [JsonProperty] public string InstitutionName { get; private set; }

        [JsonProperty] public bool IsEnabled { get; private set; }

        [JsonProperty] public RawSnippetsUserShortcuts UserShortcuts { get; private set; }
    }

    /// <summary>
    /// As a struct, UserShortcuts is never null; when the JSON omits it or a trigger, the char
    /// stays '\0'.
    /// </summary>
    public struct RawSnippetsUserShortcuts
    {
        [JsonProperty] public char SnippetsTrigger { get; private set; }

        [JsonProperty] public char CreateSnippetTrigger { get; private set; }
    }

    /// <summary>
    /// Values are read through TolerantEnumConverter instead of the default enum handling.
    /// </summary>
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum SnippetHierarchy
    {
        /// <summary>
        /// Global has value 0, so a default SnippetHierarchy is Global.
        /// </summary>
        Global,
        Personal
    }
}
