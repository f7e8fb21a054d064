/*
 * Models a rewrite suggestion for one span of text. It holds the span's original text, that text's
 * SHA-256 hash, its range and the latest rewrite received for it. CreateNew builds a bar. Update
 * refreshes the range and text and issues a new tracking id when either one changes.
 * UpdateWithRewriteResult stores the rewrite text, the explanation and generation metadata read
 * from the result's metadata, and marks the bar loaded once a final result arrives.
 * CalculateTextDiff compares the original text with the stored rewrite.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Elvera.Common.Batteries.Text;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Domain.QuillDelta;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.TextActions.Protocol;
using LanguageExt;
using LanguageExt.Common;
using Newtonsoft.Json;

namespace Elvera.Domain.TextChecking.VBars.Models
{
    public class VBar
    {
        private readonly object _syncObject = new ();
        /// <summary>
        /// Lower-cased action ids whose streaming has begun; read and changed only while holding
        /// _syncObject.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<string> _streamingStartedSet = new();
        
        /// <summary>
        /// Starts true and is cleared only by a final result that arrives after the bar is already
        /// fully loaded, so the second final result ends the initial load.
        /// </summary>
        public bool IsInitialLoad { get; private set; } = true;

        private VBar(VBarType vBarType, string originalText, Range rewriteRange)
        {
            VBarId = VBarId.CreateNew();
            TrackingVBarId = TrackingVBarId.CreateNew();
            VBarType = vBarType;
            OriginalText = originalText;
            // Update compares this hash, not the text itself, to detect changed text.
            OriginalTextHash = StringExtensions.CreateSHA256(OriginalText);
            RewriteRange = rewriteRange;
        }

        public VBarId VBarId { get; }

        public TrackingVBarId TrackingVBarId { get; private set; }

        public VBarType VBarType { get; }

        public string OriginalText { get; private set; }

        public string OriginalTextHash { get; private set; }

        public Range RewriteRange { get; private set; }

        public Option<Rewrite> RewriteDetails { get; private set; }

        public bool IsFullyLoaded { get; private set; }

        public static VBar CreateNew(Range rewriteRange, string originalText, VBarType vBarType)
            => new VBar(vBarType, originalText, rewriteRange);

        /// <summary>
        /// Returns true only for the first partial, uncached result of an action id. For example,
        /// partial A then partial A gives true, then false. A cached or final result removes the id
        /// and returns false, so a later partial for A gives true again.
        /// </summary>
        public bool TryMarkStreamingStarted(RewriteResult rewriteResult)
        {
            lock (_syncObject)
            {
                var actionId = rewriteResult.ActionId.Id.ToLower();
                if (rewriteResult.IsCached || rewriteResult.Kind == ResultKind.Final)
                {
                    _streamingStartedSet.Remove(actionId);

                    return false;
                }

                return _streamingStartedSet.Add(actionId);
            }
        }

        public void Update(Range newRewriteRange, string newOriginalText)
        {
            var newOriginalTextHash = StringExtensions.CreateSHA256(newOriginalText);

            // A new tracking id is issued only when the range or the text hash changes; VBarId
            // itself never changes.
            if (!newRewriteRange.Equals(RewriteRange) || newOriginalTextHash != OriginalTextHash)
                TrackingVBarId = TrackingVBarId.CreateNew();

            RewriteRange = newRewriteRange;
            OriginalText = newOriginalText;
            OriginalTextHash = newOriginalTextHash;
        }

        public void UpdateWithRewriteResult(RewriteResult rewriteResult)
        {
            // A missing "backendTimings" entry becomes an empty string before it is deserialized.
            var backendTimings = rewriteResult.Metadata.TryGetValue("backendTimings")
                    .Map(x => x.Json)
                    .IfNone(string.Empty);
            // JSON parse failures are captured by Try rather than thrown, giving an Option of a
            // success-or-failure result.
            var debugInfo = rewriteResult.Metadata.TryGetValue("tabs")
                .Map(x => x.Json)
                .Map(json => Prelude.Try(() => JsonNode.Parse(json)).Try());
            var rewrite = rewriteResult.Rewrite;
            var explanation = rewriteResult.Explanation;
            var action = rewriteResult.Action;
            var actionId = rewriteResult.ActionId.Id;
            // A missing "tabs" entry, a failed parse or a missing key each give an empty string.
            var actionPName = GetNodeFromDebugInfo("pname").Map(node => node.GetValue<string>()).IfNone(string.Empty);
            var prompt = GetNodeFromDebugInfo("prompt").Map(node => node.ToJsonString()).IfNone(string.Empty);
            var promptType = RewritePromptTypeExtensions.FromBackendResponse(rewriteResult);
            var llmBackend = GetNodeFromDebugInfo("llm_backend").Map(node => node.GetValue<string>()).IfNone(string.Empty);

            // Each call replaces the previous details, so later partial results overwrite earlier
            // ones.
            RewriteDetails = new Rewrite(
                RewriteText: rewrite,
                RewriteExplanation: explanation,
                GenerationMetadata: new RewriteGenerationMetadata(
                    Action: action,
                    ActionId: actionId,
                    ActionPName: actionPName,
                    Prompt: prompt,
                    PromptType: promptType,
                    LlmBackend: llmBackend,
                    BackendTimings: Newtonsoft.Json.JsonConvert.DeserializeObject(backendTimings)));

            if (rewriteResult.Kind == ResultKind.Final)
            {
                // The first final result only sets IsFullyLoaded; a second one also clears
                // IsInitialLoad.
                if (IsInitialLoad && IsFullyLoaded)
                    IsInitialLoad = false;

                IsFullyLoaded = true;
            }
            
            // Reads one key from the parsed "tabs" JSON; a failed parse yields None.
            Option<JsonNode> GetNodeFromDebugInfo(string key)
                => debugInfo.Bind(info => info.Match<Option<JsonNode>>(
                    Succ: x => x[key],
                    Fail: _ => Prelude.None
                ));
        }

        /// <summary>
        /// Issues a fresh tracking id while leaving the text and range unchanged.
        /// </summary>
        public void RegenerateTrackingId()
            => TrackingVBarId = TrackingVBarId.CreateNew();

        /// <summary>
        /// With no rewrite stored yet, the original text is diffed against an empty string.
        /// </summary>
        public List<TextOperation> CalculateTextDiff()
        {
            return Diff.CalculateTextDiff(OriginalText, RewriteDetails.Map(x => x.RewriteText).IfNone(string.Empty),
                isCleanUp: true);
        }

        private static readonly ILogger _logger = LoggingManager.GetLogger<VBar>();
    }

    public record Rewrite(string RewriteText, string RewriteExplanation, RewriteGenerationMetadata GenerationMetadata);

    public record RewriteGenerationMetadata(string Action, string ActionId, string ActionPName, string Prompt, RewritePromptType PromptType, string LlmBackend, object BackendTimings);
    
    /// <summary>
    /// Wraps a string id. CreateNew uses a new GUID string, and Parse wraps the given value as is.
    /// </summary>
    public sealed class VBarId : NewType<VBarId, string>
    {
        private VBarId(string value) : base(value)
        {
        }

        public static VBarId CreateNew() => new (Guid.NewGuid().ToString());

        public static VBarId Parse(string value) => new (value);
    }
}
