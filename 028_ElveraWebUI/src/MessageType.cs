/*
 * Two wire enums: MessageType separates requests from responses, and Status gives success or
 * failure. Request and Success are the zero defaults.
 */
namespace Elvera.WebUI;

public enum MessageType
{
    [System.Runtime.Serialization.EnumMember(Value = "request")]
    Request,
    [System.Runtime.Serialization.EnumMember(Value = "response")]
    Response,
}

public enum Status
{
    [System.Runtime.Serialization.EnumMember(Value = "success")]
    Success,
    [System.Runtime.Serialization.EnumMember(Value = "failure")]
    Failure,
}
