using System.Collections.Generic;
using System.Linq;

namespace Elvera.Domain.Models.Suggestions
{
    /// <summary>
    /// How many alerts of each category the text has, as the G button and the metrics count them.
    /// </summary>
    public class AlertCounts
    {
        public AlertCounts(int correctness, int clarity, int engagement, int delivery, int styleGuide)
        {
            Correctness = correctness;
            Clarity = clarity;
            Engagement = engagement;
            Delivery = delivery;
            StyleGuide = styleGuide;
        }

        public static AlertCounts Empty { get; } = new AlertCounts(0, 0, 0, 0, 0);

        public int Correctness { get; }

        public int Clarity { get; }

        public int Engagement { get; }

        /// <summary>
        /// The tone alerts.
        /// </summary>
        public int Delivery { get; }

        public int StyleGuide { get; }

        public int Total => Correctness + Clarity + Engagement + Delivery + StyleGuide;

        public static AlertCounts Of(IEnumerable<RenderableAlert> alerts)
        {
            var outcomes = alerts.Select(alert => alert.Fields.Outcome).ToList();
            int Count(OutcomeKind outcome) => outcomes.Count(found => found == outcome);
            return new AlertCounts(Count(OutcomeKind.Correctness), Count(OutcomeKind.Clarity), Count(OutcomeKind.Engagement),
                Count(OutcomeKind.Tone), Count(OutcomeKind.StyleGuide));
        }
    }
}
