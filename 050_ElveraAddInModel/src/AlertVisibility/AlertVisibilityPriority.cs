/*
 * Orders two multirange alerts for visibility. The focused alert comes first, then the later
 * TagStart, then the shorter context, then the parent's AlertPriority.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.AlertVisibility;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;

namespace Elvera.AddIn.Model.AlertVisibility
{
    public class AlertVisibilityPriority : IAlertVisibilityPriority
    {
        public int VisibilityPriority(IAlert focusedAlert, IMultirangeAlert x, IMultirangeAlert y)
        {
            bool IsFocused(IMultirangeAlert alert) => alert.ParentAlert == focusedAlert;
            
            if (x == y) return 0;
            if (IsFocused(x) && !IsFocused(y)) return -1;
            if (IsFocused(y) && !IsFocused(x)) return 1;
            // TagStart sorts in descending order. For example, x at 10 and y at 40 returns 30, so
            // y comes first.
            if (x.Context.TagStart != y.Context.TagStart) return y.Context.TagStart - x.Context.TagStart;
            if (x.Context.Length != y.Context.Length) return x.Context.Length - y.Context.Length;
            return x.ParentAlert.AlertPriority.CompareTo(y.ParentAlert.AlertPriority);
        }
    }
}
