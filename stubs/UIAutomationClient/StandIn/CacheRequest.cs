// Stand-in for the Windows host API: UI Automation's element tree, held in memory. A test or
// example builds it and plays the user (focus, typing, selection); the client reads it.
using System;
using System.Collections.Generic;

namespace UIAutomationClient.StandIn
{
    internal sealed class CacheRequest : IUIAutomationCacheRequest
    {
        internal List<int> Properties { get; } = new List<int>();

        internal List<int> Patterns { get; } = new List<int>();

        public void AddProperty(int propertyId)
        {
            if (!UiNode.IsKnownProperty(propertyId))
            {
                throw new ArgumentException($"Unknown property id {propertyId}", nameof(propertyId));
            }

            Properties.Add(propertyId);
        }

        public void AddPattern(int patternId)
        {
            if (!UiNode.IsKnownPattern(patternId))
            {
                throw new ArgumentException($"Unknown pattern id {patternId}", nameof(patternId));
            }

            Patterns.Add(patternId);
        }
    }
}
