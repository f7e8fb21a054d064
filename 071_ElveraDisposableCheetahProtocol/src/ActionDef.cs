namespace Elvera.DisposableCheetah.Protocol;

using System.Collections.Generic;
using System.Text.Json.Serialization;

/// <summary>
/// Definition of an action in available actions message sent from server.
/// </summary>
public class ActionDef
{
    /// <summary>
    /// Gets or sets the action ID.
    /// </summary>
    [JsonPropertyName("id")]
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the label to be displayed to the user.
    /// </summary>
    [JsonPropertyName("label")]
    public string Label { get; set; }

    /// <summary>
    /// Gets or sets the argument definitions.
    /// </summary>
    [JsonPropertyName("args")]
    public IList<ActionArgDef> Args { get; set; }
}
