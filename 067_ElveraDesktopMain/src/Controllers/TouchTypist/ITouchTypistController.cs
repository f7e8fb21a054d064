using System;
using Elvera.Domain.Models.Suggestions.TouchTypist;
using Elvera.Domain.TextChecking.TouchTypist;
using LanguageExt;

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

        /// <summary>
        /// The rewrite the hint offers, as one preview over the paragraph; none while no hint shows.
        /// </summary>
        Option<TouchTypistPreview> Rewrite { get; }

        /// <summary>
        /// Applies the rewrite the hint offers, as its hotkey does.
        /// </summary>
        void Apply();

        /// <summary>
        /// Puts the hint away, the rewrite skipped.
        /// </summary>
        void Dismiss();
    }
}
