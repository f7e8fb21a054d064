using System;
using Elvera.Domain.Models.Transforms;

namespace Elvera.Domain.Cheetah
{
    public interface ICheetahFacade
    {
        /// <summary>
        /// Subscribe before sending a request so no generated results are missed.
        /// </summary>
        IObservable<QuillDelta> GenerateTextResultReceived { get; }
        void SendGenerateRequest(string prompt);
    }
}
