using System;

namespace Elvera.Domain.Application.View.Cheetah
{
    // The type, not the namespace Elvera.Domain.QuillDelta.
    using QuillDelta = Elvera.Domain.Models.Transforms.QuillDelta;

    /// <summary>
    /// Handles the Cheetah events the views follow.
    /// </summary>
    public interface ICheetahViewModel
    {
        /// <summary>
        /// Each generated result, as a delta over the text.
        /// </summary>
        IObservable<QuillDelta> GenerateTextResultReceived { get; }
    }
}
