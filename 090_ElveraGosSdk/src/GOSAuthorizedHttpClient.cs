/*
 * Defines an asynchronous HTTP client contract that sends one Request and returns its Response,
 * plus a Method enum that maps each verb to its uppercase wire string.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSAuthorizedHttpClientTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSAuthorizedHttpClient
    {
        Task<Response> SendRequest(Request request);
    }
}

namespace Elvera.Gos.Sdk { public static partial class GOSAuthorizedHttpClientTypes
{
    /// <summary>
    /// Declaration order fixes the numeric values, from Get as 0 through Options as 6.
    /// </summary>
    public enum Method
    {
        [EnumMember(Value = "GET")]
        Get,
        [EnumMember(Value = "POST")]
        Post,
        [EnumMember(Value = "PUT")]
        Put,
        [EnumMember(Value = "DELETE")]
        Delete,
        [EnumMember(Value = "PATCH")]
        Patch,
        [EnumMember(Value = "HEAD")]
        Head,
        [EnumMember(Value = "OPTIONS")]
        Options
    }
} }
