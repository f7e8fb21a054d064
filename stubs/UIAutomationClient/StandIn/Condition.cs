// Stand-in for the Windows host API: UI Automation's element tree, held in memory. A test or
// example builds it and plays the user (focus, typing, selection); the client reads it.
using System;

namespace UIAutomationClient.StandIn
{
    /// <summary>
    /// A test on a node: a property's value, both or either of two conditions, or always true.
    /// </summary>
    internal abstract class Condition : IUIAutomationCondition
    {
        internal abstract bool Matches(UiNode node);

        internal static Condition True() => new Test(_ => true);

        internal static Condition And(IUIAutomationCondition first, IUIAutomationCondition second) =>
            new Test(n => ((Condition)first).Matches(n) && ((Condition)second).Matches(n));

        internal static Condition Or(IUIAutomationCondition first, IUIAutomationCondition second) =>
            new Test(n => ((Condition)first).Matches(n) || ((Condition)second).Matches(n));

        /// <summary>Strings compare whole and case-sensitive unless the flags say otherwise.</summary>
        internal static Condition Property(int propertyId, object value, PropertyConditionFlags flags)
        {
            if (!UiNode.IsKnownProperty(propertyId))
            {
                throw new ArgumentException($"Unknown property id {propertyId}", nameof(propertyId));
            }

            var comparison = flags.HasFlag(PropertyConditionFlags.PropertyConditionFlags_IgnoreCase)
                ? StringComparison.OrdinalIgnoreCase
                : StringComparison.Ordinal;
            return new Test(node =>
            {
                var actual = node.GetPropertyValue(propertyId);
                if (value is string expected && actual is string text)
                {
                    return flags.HasFlag(PropertyConditionFlags.PropertyConditionFlags_MatchSubstring)
                        ? text.IndexOf(expected, comparison) >= 0
                        : string.Equals(text, expected, comparison);
                }

                return Equals(actual, value);
            });
        }

        private sealed class Test : Condition
        {
            private readonly Func<UiNode, bool> test;

            internal Test(Func<UiNode, bool> test)
            {
                this.test = test;
            }

            internal override bool Matches(UiNode node) => test(node);
        }
    }
}
