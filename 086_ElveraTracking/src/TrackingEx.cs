/*
 * Extension methods that turn tracking enums and Version values into the texts used in tracking
 * payloads. The two-argument overloads choose a key by switching on the second enum inside a
 * switch on the first, returning a G_Document_Session_Finished key text that MPConst also
 * declares, written here as a literal; unmatched values throw ArgumentException. The one-argument
 * enum overloads return a property value and fall back to an unknown text instead of throwing. The
 * Version overload returns an empty string for null. No method keeps state.
 */
using Elvera.AddIn.Interfaces;
using System;

namespace Elvera.Tracking
{
	public static class TrackingEx
	{
		/// <summary>
		/// The same "Office-Addin" prefix begins each text returned for GProductType below; nothing
		/// in this class reads the constant.
		/// </summary>
		public const string InstallerGProductType = "Office-Addin";


        /// <summary>
        /// Maps a setting and a state to one of fourteen key texts; for example StateGrammar with
        /// SettingSwitchedNum gives "settingSwitchedNumGrammar", the value of
        /// MPConst.G_Document_Session_Finished.P.SettingSwitchedNumGrammar.
        /// </summary>
        public static string AsString(this SpellcheckingApp that, SpellcheckingAppPropertyState state)
        {
			// The setting is matched first, so an unknown setting throws with parameter name
			// "that" even when the state is valid.
			switch (that)
			{
				case SpellcheckingApp.StateContextualSpelling:
					switch (state)
					{
						case SpellcheckingAppPropertyState.FinalState:
							return "finalStateContextualSpelling";
						case SpellcheckingAppPropertyState.SettingSwitchedNum:
							return "settingSwitchedNumContextualSpelling";
						// Both SpellcheckingAppPropertyState members are handled, so this branch
						// runs only for a number cast to the enum, such as
						// (SpellcheckingAppPropertyState)2.
						default:
							throw new ArgumentException("unknown state SpellcheckingAppState", "state");
					}
				case SpellcheckingApp.StateGrammar:
					switch (state)
					{
						case SpellcheckingAppPropertyState.FinalState:
							return "finalStateGrammar";
						case SpellcheckingAppPropertyState.SettingSwitchedNum:
							return "settingSwitchedNumGrammar";
						default:
							throw new ArgumentException("unknown state SpellcheckingAppState", "state");
					}
				case SpellcheckingApp.StatePlagiarism:
					switch (state)
					{
						case SpellcheckingAppPropertyState.FinalState:
							return "finalStatePlagiarism";
						case SpellcheckingAppPropertyState.SettingSwitchedNum:
							return "settingSwitchedNumPlagiarism";
						default:
							throw new ArgumentException("unknown state SpellcheckingAppState", "state");
					}
				case SpellcheckingApp.StatePunctuation:
					switch (state)
					{
						case SpellcheckingAppPropertyState.FinalState:
							return "finalStatePunctuation";
						case SpellcheckingAppPropertyState.SettingSwitchedNum:
							return "settingSwitchedNumPunctuation";
						default:
							throw new ArgumentException("unknown state SpellcheckingAppState", "state");
					}
				case SpellcheckingApp.StateSentenceStructure:
					switch (state)
					{
						case SpellcheckingAppPropertyState.FinalState:
							return "finalStateSentenceStructure";
						case SpellcheckingAppPropertyState.SettingSwitchedNum:
							return "settingSwitchedNumSentenceStructure";
						default:
							throw new ArgumentException("unknown state SpellcheckingAppState", "state");
					}
				case SpellcheckingApp.StateStyle:
					switch (state)
					{
						case SpellcheckingAppPropertyState.FinalState:
							return "finalStateStyle";
						case SpellcheckingAppPropertyState.SettingSwitchedNum:
							return "settingSwitchedNumStyle";
						default:
							throw new ArgumentException("unknown state SpellcheckingAppState", "state");
					}
				case SpellcheckingApp.StateVocabulary:
					switch (state)
					{
						case SpellcheckingAppPropertyState.FinalState:
							return "finalStateVocabulary";
						case SpellcheckingAppPropertyState.SettingSwitchedNum:
							return "settingSwitchedNumVocabulary";
						default:
							throw new ArgumentException("unknown state SpellcheckingAppState", "state");
					}
				// Any SpellcheckingApp value other than the seven listed above lands here and
				// throws.
				default:
					throw new ArgumentException("unknown this SpellcheckingApp", "that");
			}
		}


		/// <summary>
		/// Maps a statistic and a filter to one of 39 key texts; for example AcceptedCard with Paid
		/// gives "paidAlertsAccepted-Card", the value of
		/// MPConst.G_Document_Session_Finished.P.PaidAlertsAccepted_Card.
		/// </summary>
		public static string AsString(this AlertStatType that, AlertStatFilterType state)
		{
			// Every AlertStatType member has a case, each with all three filters, so the throwing
			// defaults run only for numbers cast to either enum.
			switch (that)
			{
				case AlertStatType.Found:
					switch (state)
					{
						case AlertStatFilterType.Total:
							return "totalAlertsFound";
						case AlertStatFilterType.Paid:
							return "paidAlertsFound";
						case AlertStatFilterType.Free:
							return "freeAlertsFound";
						default:
							throw new ArgumentException("unknown state AlertTypeState", "state");
					}
				case AlertStatType.Visible:
					switch (state)
					{
						case AlertStatFilterType.Total:
							return "totalAlertsVisible";
						case AlertStatFilterType.Paid:
							return "paidAlertsVisible";
						case AlertStatFilterType.Free:
							return "freeAlertsVisible";
						default:
							throw new ArgumentException("unknown state AlertTypeState", "state");
					}
				case AlertStatType.Seen:
					switch (state)
					{
						case AlertStatFilterType.Total:
							return "totalAlertsSeen";
						case AlertStatFilterType.Paid:
							return "paidAlertsSeen";
						case AlertStatFilterType.Free:
							return "freeAlertsSeen";
						default:
							throw new ArgumentException("unknown state AlertTypeState", "state");
					}
				case AlertStatType.Accepted:
					switch (state)
					{
						case AlertStatFilterType.Total:
							return "totalAlertsAccepted";
						case AlertStatFilterType.Paid:
							return "paidAlertsAccepted";
						case AlertStatFilterType.Free:
							return "freeAlertsAccepted";
						default:
							throw new ArgumentException("unknown state AlertTypeState", "state");
					}
				case AlertStatType.AcceptedCard:
					switch (state)
					{
						case AlertStatFilterType.Total:
							return "totalAlertsAccepted-Card";
						case AlertStatFilterType.Paid:
							return "paidAlertsAccepted-Card";
						case AlertStatFilterType.Free:
							return "freeAlertsAccepted-Card";
						default:
							throw new ArgumentException("unknown state AlertTypeState", "state");
					}
				case AlertStatType.AcceptedManual:
					switch (state)
					{
						case AlertStatFilterType.Total:
							return "totalAlertsAccepted-Manual";
						case AlertStatFilterType.Paid:
							return "paidAlertsAccepted-Manual";
						case AlertStatFilterType.Free:
							return "freeAlertsAccepted-Manual";
						default:
							throw new ArgumentException("unknown state AlertTypeState", "state");
					}
				case AlertStatType.Ignored:
					switch (state)
					{
						case AlertStatFilterType.Total:
							return "totalAlertsIgnored";
						case AlertStatFilterType.Paid:
							return "paidAlertsIgnored";
						case AlertStatFilterType.Free:
							return "freeAlertsIgnored";
						default:
							throw new ArgumentException("unknown state AlertTypeState", "state");
					}
				case AlertStatType.IgnoredAll:
					switch (state)
					{
						case AlertStatFilterType.Total:
							return "totalAlertsIgnoredAll";
						case AlertStatFilterType.Paid:
							return "paidAlertsIgnoredAll";
						case AlertStatFilterType.Free:
							return "freeAlertsIgnoredAll";
						default:
							throw new ArgumentException("unknown state AlertTypeState", "state");
					}
				case AlertStatType.UndoneAccepted:
					switch (state)
					{
						case AlertStatFilterType.Total:
							return "totalAlertsUndoneAccepted";
						case AlertStatFilterType.Paid:
							return "paidAlertsUndoneAccepted";
						case AlertStatFilterType.Free:
							return "freeAlertsUndoneAccepted";
						default:
							throw new ArgumentException("unknown state AlertTypeState", "state");
					}
				case AlertStatType.UndoneIgnored:
					switch (state)
					{
						case AlertStatFilterType.Total:
							return "totalAlertsUndoneIgnored";
						case AlertStatFilterType.Paid:
							return "paidAlertsUndoneIgnored";
						case AlertStatFilterType.Free:
							return "freeAlertsUndoneIgnored";
						default:
							throw new ArgumentException("unknown state AlertTypeState", "state");
					}
				case AlertStatType.UndoneIgnoredAll:
					switch (state)
					{
						case AlertStatFilterType.Total:
							return "totalAlertsUndoneIgnoredAll";
						case AlertStatFilterType.Paid:
							return "paidAlertsUndoneIgnoredAll";
						case AlertStatFilterType.Free:
							return "freeAlertsUndoneIgnoredAll";
						default:
							throw new ArgumentException("unknown state AlertTypeState", "state");
					}
				// InView comes after the other counters here, but case order has no effect since
				// each case label is a distinct constant.
				case AlertStatType.InView:
					switch (state)
					{
						case AlertStatFilterType.Total:
							return "totalAlertsInView";
						case AlertStatFilterType.Paid:
							return "paidAlertsInView";
						case AlertStatFilterType.Free:
							return "freeAlertsInView";
						default:
							throw new ArgumentException("unknown state AlertTypeState", "state");
					}
				// These texts use the pattern filter plus RemainingVisibleAlerts, not filter plus
				// Alerts plus the statistic, so they cannot be built from the pattern of the cases
				// above.
				case AlertStatType.RemainingVisibleAlerts:
					switch (state)
					{
						case AlertStatFilterType.Total:
							return "totalRemainingVisibleAlerts";
						case AlertStatFilterType.Paid:
							return "paidRemainingVisibleAlerts";
						case AlertStatFilterType.Free:
							return "freeRemainingVisibleAlerts";
						default:
							throw new ArgumentException("unknown state AlertTypeState", "state");
					}
				default:
					throw new ArgumentException("unknown this AlertState", "that");
			}
		}


		/// <summary>
		/// Unlike the key mappers, a value outside Word and Outlook does not throw: (GProductType)5
		/// gives "Office-Addin-Unknown".
		/// </summary>
		public static string AsString(this GProductType that)
		{
			switch (that)
			{
				case GProductType.Word:
					return "Office-Addin-Word";
				case GProductType.Outlook:
					return "Office-Addin-Outlook";
				default:
					return "Office-Addin-Unknown";
			}
		}


		/// <summary>
		/// Each listed member gives its own name as text; any other value gives lowercase "unknown"
		/// instead of throwing.
		/// </summary>
		public static string AsString(this InstallModeType that)
		{
			switch (that)
			{
				case InstallModeType.NewInstall:
					return "NewInstall";
				case InstallModeType.ManualSameVersion:
					return "ManualSameVersion";
				case InstallModeType.ManualDifferentVersion:
					return "ManualDifferentVersion";
				default:
					return "unknown";
			}
		}


		/// <summary>
		/// Same scheme as the install mode mapping: Word, Outlook and Both give their names, and
		/// any other value gives "unknown".
		/// </summary>
		public static string AsString(this InstallProductsType that)
		{
			switch (that)
			{
				case InstallProductsType.Word:
					return "Word";
				case InstallProductsType.Outlook:
					return "Outlook";
				case InstallProductsType.Both:
					return "Both";
				default:
					return "unknown";
			}
		}


        public static string AsString(this Version that, int? fieldCount = null)
        {
            if (that != null)
            {
				// Version.ToString(int) throws ArgumentException when fieldCount is below 0, above
				// 4 or above the defined component count; for example Version 1.2 with fieldCount
				// 3 throws.
				return (fieldCount != null) ? that.ToString(fieldCount.Value) : that.ToString();
			}
			return string.Empty;
		}
	}
}
