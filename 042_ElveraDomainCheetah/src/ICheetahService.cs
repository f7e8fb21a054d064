using System;
using Elvera.Domain.Models.Transforms;

namespace Elvera.Domain.Cheetah
{
    public interface ICheetahService
    {
        /// <summary>
        /// Results from requests arrive here, not as return values.
        /// </summary>
        IObservable<QuillDelta> GenerateTextResultReceived { get; }
        void RequestGenerateText(string prompt);
    }
}
