/*
 * Pairs an incoming alert with a typed identifier; its hidden and key-takeaway flags are read
 * straight from the wrapped source.
 */
using LanguageExt;

namespace Elvera.Domain.TextChecking.Alerts
{
    public struct Alert
    {
        public Alert(AlertId id, IOriginalAlert origin)
        {
            Id = id;
            Origin = origin;
        }

        /// <summary>
        /// Static Id getter, usable as a method group when keying alerts.
        /// </summary>
        public static AlertId GetId(Alert alert) => alert.Id;

        public AlertId Id { get; }

        public IOriginalAlert Origin { get; }

        /// <summary>
        /// Reads Origin on each call, so a default Alert, whose Origin is null, throws here.
        /// </summary>
        public bool IsHidden => Origin.IsHidden;

        public bool IsKeyTakeaway => Origin.IsKeyTakeaway;
    }

    public class AlertId : NewType<AlertId, string>
    {
        public AlertId(string value)
            : base(value) { }
    }

    public interface IOriginalAlert
    {
        string Id { get; }

        bool IsHidden { get; }

        bool IsKeyTakeaway { get; }
    }
}
