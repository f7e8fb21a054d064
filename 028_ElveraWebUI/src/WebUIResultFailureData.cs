/*
 * Wraps a single error message string in an immutable record struct.
 */
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Elvera.WebUI
{
    public readonly record struct WebUIResultFailureData(
        string ErrorMessage
    );
}
