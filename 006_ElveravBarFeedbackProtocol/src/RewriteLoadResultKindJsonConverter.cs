/*
 * Defines the rewrite load outcomes carried in a request's result field, and a converter that maps
 * each member to a fixed JSON string and back. Read and Write hold mirrored tables, so a value
 * written by one reads back as the same member through the other. Adding a member means adding an
 * arm to both switches; otherwise Read throws on its string and Write emits nothing for it.
 */
using System;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace Elvera.vBarFeedback.Protocol;

[JsonConverter(typeof(RewriteLoadResultKindJsonConverter))]
public enum RewriteLoadResultKind
{
    /// <summary>
    /// Loaded is the zero value, so default(RewriteLoadResultKind) gives Loaded; the request keeps
    /// its result nullable to tell an unset result apart from Loaded.
    /// </summary>
    Loaded,
    Cached,
    Prepopulated,
    Empty,
    Uphook,
    FailedSensitivity,
    FailedUnsupportedLanguage,
    FailedBadRequest,
    FailedServiceLimitExceeded,
    FailedUpdateClient,
    FailedBackendError,
    FailedRewriteRequestFailure,
    FailedRewriteLoadingTimeout,
    FailedRewriteExtractionFailure,
    FailedWaitForLatestCheckingRevisionTimeout,
    FailedOther,
}

public class RewriteLoadResultKindJsonConverter : JsonConverter<RewriteLoadResultKind>
{
    /// <summary>
    /// The strings follow one pattern. Successful outcomes are single lowercase words, and failures
    /// are "failed_" plus the rest of the member name in camel case, so FailedServiceLimitExceeded
    /// is "failed_serviceLimitExceeded". Matching is ordinal and case-sensitive, so
    /// "failed_servicelimitexceeded" falls to the last arm and throws ArgumentException with the
    /// received text.
    /// </summary>
    public override RewriteLoadResultKind Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options) =>
        reader.GetString() switch
                {
                    "loaded" => RewriteLoadResultKind.Loaded,
                    "cached" => RewriteLoadResultKind.Cached,
                    "prepopulated" => RewriteLoadResultKind.Prepopulated,
                    "empty" => RewriteLoadResultKind.Empty,
                    "uphook" => RewriteLoadResultKind.Uphook,
                    "failed_sensitivity" => RewriteLoadResultKind.FailedSensitivity,
                    "failed_unsupportedLanguage" => RewriteLoadResultKind.FailedUnsupportedLanguage,
                    "failed_badRequest" => RewriteLoadResultKind.FailedBadRequest,
                    "failed_serviceLimitExceeded" => RewriteLoadResultKind.FailedServiceLimitExceeded,
                    "failed_updateClient" => RewriteLoadResultKind.FailedUpdateClient,
                    "failed_backendError" => RewriteLoadResultKind.FailedBackendError,
                    "failed_rewriteRequestFailure" => RewriteLoadResultKind.FailedRewriteRequestFailure,
                    "failed_rewriteLoadingTimeout" => RewriteLoadResultKind.FailedRewriteLoadingTimeout,
                    "failed_rewriteExtractionFailure" => RewriteLoadResultKind.FailedRewriteExtractionFailure,
                    "failed_waitForLatestCheckingRevisionTimeout" => RewriteLoadResultKind.FailedWaitForLatestCheckingRevisionTimeout,
                    "failed_other" => RewriteLoadResultKind.FailedOther,
                    var value => throw new ArgumentException($"Bad RewriteLoadResultKind value: {value}"),
                };

    public override void Write(
        Utf8JsonWriter writer,
        RewriteLoadResultKind value,
        JsonSerializerOptions options)
    {
        // This is the inverse table. A cast value outside the named members, such as
        // (RewriteLoadResultKind)99, falls to the discard arm and gets null.
        string? serialized = value switch
                {
                    RewriteLoadResultKind.Loaded => "loaded",
                    RewriteLoadResultKind.Cached => "cached",
                    RewriteLoadResultKind.Prepopulated => "prepopulated",
                    RewriteLoadResultKind.Empty => "empty",
                    RewriteLoadResultKind.Uphook => "uphook",
                    RewriteLoadResultKind.FailedSensitivity => "failed_sensitivity",
                    RewriteLoadResultKind.FailedUnsupportedLanguage => "failed_unsupportedLanguage",
                    RewriteLoadResultKind.FailedBadRequest => "failed_badRequest",
                    RewriteLoadResultKind.FailedServiceLimitExceeded => "failed_serviceLimitExceeded",
                    RewriteLoadResultKind.FailedUpdateClient => "failed_updateClient",
                    RewriteLoadResultKind.FailedBackendError => "failed_backendError",
                    RewriteLoadResultKind.FailedRewriteRequestFailure => "failed_rewriteRequestFailure",
                    RewriteLoadResultKind.FailedRewriteLoadingTimeout => "failed_rewriteLoadingTimeout",
                    RewriteLoadResultKind.FailedRewriteExtractionFailure => "failed_rewriteExtractionFailure",
                    RewriteLoadResultKind.FailedWaitForLatestCheckingRevisionTimeout => "failed_waitForLatestCheckingRevisionTimeout",
                    RewriteLoadResultKind.FailedOther => "failed_other",
                    _ => null,
                };
        // With no string to emit, the method returns and writes no token.
        if (serialized == null)
        {
            return;
        }

        // Passing the string through JsonSerializer writes it as a JSON string value using the
        // caller's options, rather than as raw text.
        JsonSerializer.Serialize(writer, serialized, options);
    }
}
