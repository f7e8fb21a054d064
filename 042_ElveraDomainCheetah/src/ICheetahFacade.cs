using System;
using Elvera.Domain.Models.Transforms;

namespace Elvera.Domain.Cheetah
{
    // The type, not the namespace Elvera.Domain.QuillDelta that this namespace would find first.
    using QuillDelta = Elvera.Domain.Models.Transforms.QuillDelta;

    public interface ICheetahFacade
    {
        /// <summary>
        /// Subscribe before sending a request so no generated results are missed.
        /// </summary>
        IObservable<QuillDelta> GenerateTextResultReceived { get; }
        void SendGenerateRequest(string prompt);
    }
}
