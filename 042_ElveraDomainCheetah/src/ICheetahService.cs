using System;
using Elvera.Domain.Models.Transforms;

namespace Elvera.Domain.Cheetah
{
    // The type, not the namespace Elvera.Domain.QuillDelta that this namespace would find first.
    using QuillDelta = Elvera.Domain.Models.Transforms.QuillDelta;

    public interface ICheetahService
    {
        /// <summary>
        /// Results from requests arrive here, not as return values.
        /// </summary>
        IObservable<QuillDelta> GenerateTextResultReceived { get; }
        void RequestGenerateText(string prompt);
    }
}
