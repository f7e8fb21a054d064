/*
 * Exposes the protocol version as a constant string through a static property.
 */
using Elvera.TextActions;
using Elvera.TextActions.Protocol;

namespace Elvera.TextActions.Protocol {
  public static class Meta
  {
    public static string ProtocolVersion => "3.5.0";
  }
}
