using System;
using Elvera.Domain.TextChecking.TouchTypist;

namespace Elvera.Desktop.Main.Controllers.TouchTypist
{
    /// <summary>
    /// The touch typist of the newer trigger, which the settings pick over the older one.
    /// </summary>
    public interface ITouchTypistController : IDisposable
    {
        /// <summary>
        /// Follows the attached field's touch typist until Stop.
        /// </summary>
        void Start(ITouchTypistFacade facade);

        void Stop();
    }
}
