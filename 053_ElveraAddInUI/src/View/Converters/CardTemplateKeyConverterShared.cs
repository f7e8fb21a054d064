/*
 * Maps a card view model to part of its header or content template key by testing an ordered list
 * of predicates and taking the name of the first one that holds.
 */
using Elvera.AddIn.UI.ViewModel;
using System;
using System.Linq;

namespace Elvera.AddIn.UI.View.Converters
{
    static class CardTemplateKeyConverterShared
    {
        /// <summary>
        /// FirstOrDefault runs the predicates lazily and in order, so the null-or-disposed test
        /// must stay first to guard the later Alert reads; if none match, the default tuple's null
        /// name falls back to "Common".
        /// </summary>
        public static string CardToHeaderTemplateKeyPart(CardViewModel cardVm) =>
            new (string, Func<bool>)[]
            {
                ("Null"       , () => cardVm == null || cardVm.IsDisposed),
                ("Plagiarism" , () => cardVm.Alert.AlertType == Interfaces.AlertType.Plagiarism),
                ("StyleGuide" , () => cardVm.Alert.AlertType == Interfaces.AlertType.StyleGuide),
            }.FirstOrDefault(tuple => tuple.Item2()).Item1 ?? "Common";

        /// <summary>
        /// Order settles overlaps: a passive-voice card with a progress message yields
        /// "RewriteSentence", not "Updatable", and a card matching nothing gets "Replacement".
        /// </summary>
        public static string CardToContentTemplateKeyPart(CardViewModel cardVm) =>
            new (string, Func<bool>)[]
            {
                ("Null"             , () => cardVm == null || cardVm.IsDisposed),
                ("Plagiarism"       , () => cardVm.Alert.AlertType == Interfaces.AlertType.Plagiarism),
                ("Inconsistency"    , () => cardVm.Alert.AlertType == Interfaces.AlertType.PotentialProblem),
                ("RewriteSentence"  , () => cardVm.Alert.AlertType == Interfaces.AlertType.PassiveVoice),
                ("Updatable"        , () => !string.IsNullOrWhiteSpace(cardVm.Alert.ProgressMessage)),
                ("NoReplacement"    , () => (cardVm.Replacements == null || cardVm.Replacements.Count == 0) && cardVm.SuggestedReplacement == null),
            }.FirstOrDefault(tuple => tuple.Item2()).Item1 ?? "Replacement";
    }
}
