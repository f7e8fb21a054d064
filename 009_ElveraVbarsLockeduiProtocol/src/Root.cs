/*
 * Wraps one Message so RootJsonConverter reads and writes it unwrapped.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.VbarsLockedui.Protocol;

[JsonConverter(typeof(RootJsonConverter))]
public class Root
{
    public Message? Value { get; set; }
}
