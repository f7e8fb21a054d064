/*
 * Chooses the title a card shows. If any operation in the generated content is flagged as a
 * knowledge-hub term, GetInitialTitle returns a fixed resource string, and GetTargetTitle returns
 * the target title after a three-second delay. Otherwise both return the target title at once.
 */
using System.Linq;
using System.Threading.Tasks;
using Elvera.Domain.TextChecking.Cheetah.Models;
using LanguageExt;

namespace Elvera.UI.Classic.Cheetah
{
    public class CardTitleResolver
    {
        private readonly string _targetTitle;
        private readonly bool _isKhContext;

        public CardTitleResolver(Option<GenerateTextResult> cardContent, string targetTitle)
        {
            _targetTitle = targetTitle;

            // An absent result counts as false, so no content means the plain title path.
            _isKhContext = cardContent
                .Map(content => content.Result.Operations.Any(op => op.Attributes.KnowledgeHubTerm))
                .IfNone(false);
        }

        public string GetInitialTitle()
        {
            if (_isKhContext)
            {
                return Properties.Resources.Cheetah_KnowledgeHub_Used;
            }

            return _targetTitle;
        }

        public async Task<string> GetTargetTitle()
        {
            if (_isKhContext)
            {
                await Task.Delay(3000);
            }
            return _targetTitle;
        }
    }
}
