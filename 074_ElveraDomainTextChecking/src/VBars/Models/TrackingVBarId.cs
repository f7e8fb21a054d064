using System;
using LanguageExt;

namespace Elvera.Domain.TextChecking.VBars.Models
{
    /// <summary>
    /// The id under which one state of a bar (its range and text) is tracked.
    /// </summary>
    public sealed class TrackingVBarId : NewType<TrackingVBarId, string>
    {
        private TrackingVBarId(string value) : base(value)
        {
        }

        public static TrackingVBarId CreateNew() => new(Guid.NewGuid().ToString());
    }
}
