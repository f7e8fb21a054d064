/*
 * Declares the shared message contract (id, correlation id, metadata) and two extensions of it:
 * command messages, which also implement ClientMessage, and result messages, which also implement
 * ServerMessage.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Unicode;

namespace Elvera.TextActions.Protocol
{
  public interface ProtocolMessage
  {
      int Id { get; }
      string CorrelationId { get; }
      IDictionary<string, JsonValue> Metadata { get; }
  }


  public interface BaseCommandMessage : ClientMessage, ProtocolMessage
  {
      Entrypoint Entrypoint { get; }
      Scope Scope { get; }
      IDictionary<string, JsonValue> Args { get; }
      AdditionalContext AdditionalContextOptional { get; }
      Conversation ConversationOptional { get; }
  }

  /// <summary>
  /// Kind uses the ResultKind enum to mark a result as final or partial.
  /// </summary>
  public interface BaseResultMessage : ServerMessage, ProtocolMessage 
  {
      ResultKind Kind { get; }
      ActionId ActionId { get; }
      IDictionary<string, JsonValue> ExtraProperties { get; }
      BackendBlob BackendBlobOptional { get; }
  }
}
