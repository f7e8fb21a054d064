/*
 * Adapts a readers-attention facade for a view. The prediction is passed straight through from the
 * facade, the applicability flag is derived from two facade streams, and visibility changes switch
 * the facade's heatmap on or off. The derived flag is owned here and released on Dispose.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Elvera.Common.Reactive;
using Elvera.Domain.TextChecking.ReadersAttention;
using JetBrains.Annotations;
using LanguageExt;
using System;

namespace Elvera.Domain.Application.View.ReadersAttention
{
    internal class ReadersAttentionViewModel: IReadersAttentionViewModel, IDisposable
    {
        public IObservableProperty<(string Prediction, Option<string> PredictionId)> AttentionPrediction { get; }
        public IObservableProperty<bool> IsReadersAttentionApplicable { get; }

        private readonly IReadersAttentionFacade _readersAttentionFacade;

        private readonly CompositeDisposable _subs = new CompositeDisposable();

        public ReadersAttentionViewModel(
            [NotNull] IReadersAttentionFacade readersAttentionFacade)
        {
            _readersAttentionFacade = readersAttentionFacade;
            AttentionPrediction = _readersAttentionFacade.AttentionPrediction;
            // CombineLatest emits only after both the heatline count and the score have produced a
            // value, then recomputes whenever either changes. For example, 3 heatlines with score
            // 0.4 and threshold 0.5 give true, while 0 heatlines give false.
            IsReadersAttentionApplicable = readersAttentionFacade.AttentionHeatlines.CountChanged
                .CombineLatest(readersAttentionFacade.AttentionScore, (heatlinesCount, attentionScore) =>
                    heatlinesCount > 0 && attentionScore < readersAttentionFacade.PositiveReadersAttentionThreshold)
                .AsDisposableProperty();
            // Only the derived flag is tracked for disposal here, because AttentionPrediction is
            // the facade's own property.
            _subs.Add((IDisposable)IsReadersAttentionApplicable);
        }

        public void VisibilityChanged(bool isVisible)
        {
            if (isVisible)
                _readersAttentionFacade.TurnOnHeatmap();
            else
                _readersAttentionFacade.TurnOffHeatmap();
        }

        public void Dispose()
        {
            _subs.Dispose();
        }
    }
}
