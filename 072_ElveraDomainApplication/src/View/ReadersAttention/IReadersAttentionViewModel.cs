/*
 * Exposes a prediction text with an optional identifier, a flag saying whether readers-attention
 * applies, and a callback for view visibility changes.
 */
using Elvera.Common.Reactive;
using LanguageExt;

namespace Elvera.Domain.Application.View.ReadersAttention
{
    public interface IReadersAttentionViewModel
    {
        IObservableProperty<(string Prediction, Option<string> PredictionId)> AttentionPrediction { get; }
        IObservableProperty<bool> IsReadersAttentionApplicable { get; }

        void VisibilityChanged(bool isVisible);
    }
}
