using System;
using System.Linq;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation
{
    /// <summary>
    /// An element's identity, its runtime id: two references to one element are equal and hash
    /// alike, whatever their caches hold.
    /// </summary>
    public sealed class ElementIdentity : IEquatable<ElementIdentity>
    {
        private readonly int[] _runtimeId;

        public ElementIdentity(IUIAutomationElement element)
        {
            _runtimeId = element.GetRuntimeId() ?? new int[0];
        }

        public bool Equals(ElementIdentity other) => other != null && _runtimeId.SequenceEqual(other._runtimeId);

        public override bool Equals(object obj) => Equals(obj as ElementIdentity);

        public override int GetHashCode() => _runtimeId.Aggregate(17, (hash, part) => unchecked(hash * 31 + part));
    }
}
