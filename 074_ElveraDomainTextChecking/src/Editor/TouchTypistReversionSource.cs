using Elvera.Domain.Models.Suggestions.TouchTypist;

namespace Elvera.Domain.TextChecking.Editor
{
    /// <summary>
    /// An applied change that can be reverted; Description tells what the revert puts back.
    /// </summary>
    public class TouchTypistReversionSource : TouchTypistSource
    {
        public TouchTypistReversionSource(string id, TouchTypistRevert reversion, bool isOld, string description) : base(id)
        {
            Reversion = reversion;
            IsOld = isOld;
            Description = description;
        }

        public TouchTypistRevert Reversion { get; }

        /// <summary>
        /// True once the user has edited the text since the change was applied.
        /// </summary>
        public bool IsOld { get; }

        public string Description { get; }
    }
}
