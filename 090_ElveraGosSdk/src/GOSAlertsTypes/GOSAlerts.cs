/*
 * Holds one card layout group's name with its free and premium alert counts, set once in the
 * constructor and read-only from outside.
 */
using System;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSAlertsTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk { public static partial class GOSAlertsTypes
{
    public class CardLayoutGroupCount
    {
        /// <summary>
        /// Stores the arguments as given with no checks, so a null group name or negative counts
        /// pass through unchanged.
        /// </summary>
        public CardLayoutGroupCount(string cardLayoutGroup, int freeAlerts, int premiumAlerts) {
            CardLayoutGroup = cardLayoutGroup;
            FreeAlerts = freeAlerts;
            PremiumAlerts = premiumAlerts;
        }

        public string CardLayoutGroup { get; private set; }

        public int FreeAlerts { get; private set; }

        public int PremiumAlerts { get; private set; }
    }
} }
