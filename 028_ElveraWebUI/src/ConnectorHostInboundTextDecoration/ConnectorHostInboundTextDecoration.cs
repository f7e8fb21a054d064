/*
 * Declares one inbound call that reports a pointer entering, leaving or clicking a text
 * decoration, with the interaction kinds listed as an enum of wire strings.
 */
namespace Elvera.WebUI.ConnectorHostInboundTextDecoration;

public enum TextDecorationInteractionType
{
    [System.Runtime.Serialization.EnumMember(Value = "pointerEnter")]
    PointerEnter,
    [System.Runtime.Serialization.EnumMember(Value = "pointerLeave")]
    PointerLeave,
    [System.Runtime.Serialization.EnumMember(Value = "pointerClick")]
    PointerClick,
}

public interface IConnectorHostInboundTextDecoration
{
    System.Threading.Tasks.Task HandleTextDecorationInteraction(TextDecorationInteractionRequest request);
}
