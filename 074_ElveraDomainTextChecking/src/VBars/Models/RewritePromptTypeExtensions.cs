using System.Text.Json;
using Elvera.Domain.TextChecking.Cheetah.Models;
using LanguageExt;

namespace Elvera.Domain.TextChecking.VBars.Models
{
    public static class RewritePromptTypeExtensions
    {
        /// <summary>
        /// The prompt type the server names in the result's "promptType" metadata, by the rewrite
        /// kinds of the request ("rephrase", "userPrompt"); None when it names none of them.
        /// </summary>
        public static RewritePromptType FromBackendResponse(RewriteResult rewriteResult)
        {
            var kind = rewriteResult.Metadata.TryGetValue("promptType")
                .Bind(value => Prelude.Try(() => JsonSerializer.Deserialize<string>(value.Json)).ToOption());
            return kind.Match(
                k => k == "rephrase" ? RewritePromptType.Rephrase
                    : k == "userPrompt" ? RewritePromptType.Custom
                    : RewritePromptType.None,
                () => RewritePromptType.None);
        }
    }
}
