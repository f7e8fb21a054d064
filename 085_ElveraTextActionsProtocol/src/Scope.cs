/*
 * Abstract scope type whose JSON reading and writing go through ScopeJsonConverter.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
namespace Elvera.TextActions.Protocol {
    #region Families
    [JsonConverter(typeof(ScopeJsonConverter))]
    public abstract class Scope {}
    #endregion
}
