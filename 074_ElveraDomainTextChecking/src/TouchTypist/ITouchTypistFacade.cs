using System;
using System.Threading.Tasks;
using Elvera.Common.Reactive;
using Elvera.Domain.Models.Suggestions.TouchTypist;
using Elvera.Domain.TextChecking.Editor;
using LanguageExt;

namespace Elvera.Domain.TextChecking.TouchTypist
{
    /// <summary>
    /// The touch typist of one text field: it proposes rewrites of the paragraph being typed,
    /// shown as previews, and applies or reverts them. It is the wiring the Cheetah's initializer
    /// holds for the touch typist.
    /// </summary>
    public interface ITouchTypistFacade : IDisposable, Elvera.Domain.Application.View.TouchTypist.ITouchTypistWiringController
    {
        IObservableProperty<TouchTypistState> TouchTypistState { get; }

        IObservableProperty<VersionableText> EditingTextChanges { get; }

        IObservableProperty<uint> PreviewCount { get; }

        bool IsEnabled { get; }

        void Start();

        void Stop();

        /// <summary>
        /// Turns the touch typist off for this app or site for an hour.
        /// </summary>
        void Snooze();

        /// <summary>
        /// Turns the touch typist off for this app or site for good.
        /// </summary>
        void DisableInApp();

        void SendTouchTypistActionFeedback(TouchTypistActionPayload payload);

        /// <summary>
        /// Writes the whole suggested paragraph; true when the text field took it.
        /// </summary>
        Task<bool> ApplyText();

        Task<Either<string, Unit>> ApplyPreview(TouchTypistPreview preview);

        Task<Either<string, Unit>> ApplyReversion(TouchTypistRevert reversion);

        void DismissPreview(TouchTypistPreview preview);
    }
}
