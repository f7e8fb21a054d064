/*
 * Orders long-form list items. Premium cards come before alerts, writing-expert alerts come before
 * other alerts, and the remaining alerts are ordered by their location.
 */
using Elvera.UI.Classic.LongForm.ListItems;
using Elvera.Domain.Models.Suggestions.Extensions;
using Elvera.Domain.TextChecking.Suggestions;
using System.Collections.Generic;

namespace Elvera.Desktop.Main.Controllers.LongFormAssistant
{
    class LongFormListItemComparer : IComparer<LongFormListItem>
    {
        public int Compare(LongFormListItem? itemA, LongFormListItem? itemB)
        {
            switch (itemA)
            {
                case RenderableAlertListItem alertListItem:
                    switch (itemB)
                    {
                        case RenderableAlertListItem alertListItemB:
                            // For example, a writing-expert alert compared with a plain alert
                            // gives -1, so the writing-expert alert sorts first. When both or
                            // neither are writing-expert, location decides.
                            if (IsWritingExpert(alertListItem) && !IsWritingExpert(alertListItemB))
                            {
                                return -1;
                            }

                            if (!IsWritingExpert(alertListItem) && IsWritingExpert(alertListItemB))
                            {
                                return 1;
                            }

                            return AlertComparison.CompareAlertsByLocation(alertListItem.Alert, alertListItemB.Alert);
                        case PremiumCardListItem:
                            // An alert compared with a premium card gives 1, which places the
                            // premium card ahead.
                            return 1;
                    }

                    break;
                // A premium card comes before any item that is not a premium card, and two premium
                // cards compare as equal.
                case PremiumCardListItem:
                    switch (itemB)
                    {
                        case PremiumCardListItem:
                            return 0;
                        default:
                            return -1;
                    }
            }

            // Any other pair, including null items or item types not matched above, compares as
            // equal.
            return 0;
        }

        static bool IsWritingExpert(RenderableAlertListItem alertListItem) => alertListItem.Alert.IsWritingExpert();
    }
}
