using Elvera.Domain.Models.Transforms;
using System;

namespace Elvera.Domain.Cheetah
{
    // The type, not the namespace Elvera.Domain.QuillDelta that this namespace would find first.
    using QuillDelta = Elvera.Domain.Models.Transforms.QuillDelta;

    public class CheetahFacade : ICheetahFacade, Elvera.Domain.Application.View.Cheetah.ICheetahViewModel
    {
        private readonly ICheetahService _cheetahService;

        public CheetahFacade(ICheetahService cheetahService)
        {
            _cheetahService = cheetahService;
        }

        /// <summary>
        /// The property forwards the service's observable as-is, so subscribers bind to the same
        /// stream however often it is read.
        /// </summary>
        public IObservable<QuillDelta> GenerateTextResultReceived => _cheetahService.GenerateTextResultReceived;

        public void SendGenerateRequest(string prompt)
        {
            // The prompt is passed on unchanged; results come back only through the observable.
            _cheetahService.RequestGenerateText(prompt);
        }
    }
}
