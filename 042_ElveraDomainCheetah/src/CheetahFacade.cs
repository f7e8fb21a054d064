using Elvera.Domain.Models.Transforms;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Elvera.Common.Reactive;
using Elvera.Domain.Application.View.Cheetah;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.UI.Classic.Cheetah;
using LanguageExt;

namespace Elvera.Domain.Cheetah
{
    // The type, not the namespace Elvera.Domain.QuillDelta that this namespace would find first.
    using QuillDelta = Elvera.Domain.Models.Transforms.QuillDelta;
    // The type, not the namespace Elvera.Voice.
    using Voice = Elvera.Domain.TextChecking.Cheetah.Models.Voice;

    public class CheetahFacade : ICheetahFacade, ICheetahViewModel, IDisposable
    {
        private readonly ICheetahService _cheetahService;
        private readonly Subject<GenerateTextRequest> _requests = new Subject<GenerateTextRequest>();
        private Option<GenerateTextRequest> _lastRequest;

        /// <summary>
        /// The trackers are the ones the views report the user's clicks and copies through.
        /// </summary>
        public CheetahFacade(ICheetahService cheetahService, ICheetahUXInteractionTracker uxInteractionTracker,
            ICheetahMetricsTracker metricsTracker)
        {
            _cheetahService = cheetahService;
            UXInteractionTracker = uxInteractionTracker;
            CheetahMetricsTracker = metricsTracker;
            CheetahUsage = cheetahService.UsageReceived.Select(Option<CheetahUsage>.Some).AsDisposableProperty(Option<CheetahUsage>.None);
        }

        /// <summary>
        /// The property forwards the service's results as-is, their deltas only, so subscribers bind
        /// to the same stream however often it is read.
        /// </summary>
        public IObservable<QuillDelta> GenerateTextResultReceived => _cheetahService.GenerateTextResultReceived.Select(result => result.Result);

        public IObservable<GenerateTextRequest> GenerateTextRequests => _requests;

        public IObservable<CheetahContext> ContextReceived => _cheetahService.ContextReceived;

        public IObservableProperty<Option<CheetahUsage>> CheetahUsage { get; }

        public IObservable<string> ErrorStream => _cheetahService.ErrorReceived;

        public ICheetahUXInteractionTracker UXInteractionTracker { get; }

        public ICheetahMetricsTracker CheetahMetricsTracker { get; }

        public void SendGenerateRequest(string prompt)
        {
            // The prompt is passed on unchanged; results come back only through the observable.
            _cheetahService.RequestGenerateText(prompt);
        }

        public void SendStartSessionRequest(CheetahEntryPoint entryPoint) => _cheetahService.StartSession(entryPoint);

        public void SendUserPrompt(string prompt, CheetahContext context, Option<string> previousText) =>
            Started(_cheetahService.RequestGenerateText(prompt, previousText, context));

        public void SendAction(CheetahActionInfo action, Option<string> previousText, string stateBlob) =>
            Started(_cheetahService.RequestAction(action, previousText, stateBlob));

        public void SendVoice(Voice voice) => _cheetahService.SetVoice(voice);

        /// <summary>
        /// Stops the newest request's generation; nothing before the first.
        /// </summary>
        public void StopTextGeneration() => _lastRequest.Iter(request => _cheetahService.Interrupt(request.Id));

        /// <summary>
        /// The result's first inserted text replaces the field's selection, and the service is told
        /// of the insert; false when the result inserts nothing or the field refuses it.
        /// </summary>
        public bool InsertGeneratedText(GenerateTextResult result)
        {
            var text = result.Result.Operations.FirstOrDefault(operation => operation.Type == QuillOperationType.Insert)?.Text;
            if (text == null || !_cheetahService.InsertText(text))
            {
                return false;
            }

            _cheetahService.SendFeedback(CheetahFeedbackAction.Insert, result.Id);
            return true;
        }

        public void Dispose()
        {
            CheetahUsage.Dispose();
            _requests.OnCompleted();
        }

        private void Started(GenerateTextRequest request)
        {
            _lastRequest = request;
            _requests.OnNext(request);
        }
    }
}
