using System;
using DynamicData;
using Elvera.Common.Data;
using Elvera.Common.Reactive;
using LanguageExt;

namespace Elvera.Domain.TextChecking.ReadersAttention
{
    /// <summary>
    /// The reader's-attention heatmap of the checked text: its score, its heatlines and the
    /// prediction shown with them.
    /// </summary>
    public interface IReadersAttentionFacade
    {
        IObservableProperty<(string Prediction, Option<string> PredictionId)> AttentionPrediction { get; }

        IObservableList<Range> AttentionHeatlines { get; }

        IObservable<float> AttentionScore { get; }

        /// <summary>
        /// A score at or above it means the text holds the reader's attention.
        /// </summary>
        float PositiveReadersAttentionThreshold { get; }

        void TurnOnHeatmap();

        void TurnOffHeatmap();
    }
}
