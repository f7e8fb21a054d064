/*
 * Background worker modes; EnumMember values supply the strings that ToStringValue returns.
 */
using System.Runtime.Serialization;

namespace Elvera.Client.WebUI
{
    public enum WebUIBackgroundWorkerMode
    {
        [EnumMember(Value = "iframe")]          Iframe,
        [EnumMember(Value = "shared-worker")]   SharedWorker
    }
}
