/*
 * Holds the string keys of the tracking payloads: top-level constants name user, account, payment
 * and campaign properties, and each nested static class names one event through EventName and, in
 * a nested P class where present, the property keys that event carries. All values are const, so
 * C# copies them into each calling assembly at build time, and a changed text reaches callers only
 * after they are rebuilt. Many key texts repeat across P classes and also appear as literals in
 * TrackingEx, so every copy of a text has to be changed together.
 */
namespace Elvera.Tracking
{
	/// <summary>
	/// Constant names mostly copy the key text with its first letter raised; keys that begin with a
	/// dollar sign are named with a leading underscore instead, since a C# identifier cannot
	/// contain $.
	/// </summary>
	public static class MPConst
	{
		/// <summary>
		/// Keys with the $ prefix follow Mixpanel's naming for its reserved built-in properties,
		/// unlike the custom keys from AccountType on.
		/// </summary>
		public const string _browser = "$browser";
		public const string _city = "$city";
		public const string _email = "$email";
		public const string _initial_referrer = "$initial_referrer";
		public const string _initial_referring_domain = "$initial_referring_domain";
		public const string _os = "$os";
		public const string _screen_height = "$screen_height";
		public const string _screen_width = "$screen_width";
		/// <summary>
		/// The $ group above and the group from AccountType to WordAddinEnabledOnStartup are each
		/// sorted alphabetically by constant name, so a new key goes in its sorted place within its
		/// group.
		/// </summary>
		public const string AccountType = "accountType";
		public const string AdKeyword = "adKeyword";
		public const string AdKeywordMatchtype = "adKeywordMatchtype";
		public const string AdNetwork = "adNetwork";
		public const string AdPlacement = "adPlacement";
		public const string AffiliateDiscount = "affiliateDiscount";
		public const string AffiliateID = "affiliateID";
		public const string AffiliateName = "affiliateName";
		public const string AffiliateNetwork = "affiliateNetwork";
		public const string BillingSystem = "billingSystem";
		public const string BizModel = "bizModel";
		public const string BrowserFullVersion = "browserFullVersion";
		public const string CurrentPremiumStartDate = "currentPremiumStartDate";
		public const string CurrentSubscriptionMoneySpent = "currentSubscriptionMoneySpent";
		public const string CurrentSubscriptionPaymentCount = "currentSubscriptionPaymentCount";
		/// <summary>
		/// The Date...FirstUsed keys cover five products; G_Elvera_Product_Installed.P holds a
		/// separate Date...Installed key for each of the same five, with different texts.
		/// </summary>
		public const string DateAccountCreated = "dateAccountCreated";
		public const string DateChromeExtensionFirstUsed = "dateChromeExtensionFirstUsed";
		public const string DateFireFoxExtensionFirstUsed = "dateFireFoxExtensionFirstUsed";
		public const string DateOutlookAddinFirstUsed = "dateOutlookAddinFirstUsed";
		public const string DateWebEditorFirstUsed = "dateWebEditorFirstUsed";
		public const string DateWordAddinFirstUsed = "dateWordAddinFirstUsed";
		public const string ExperimentStringManual = "experimentStringManual";
		public const string FullProductVersion = "fullProductVersion";
		public const string GProduct = "gProduct";
		public const string MajorProductVersion = "majorProductVersion";
		public const string MethodOfPayment = "methodOfPayment";
		/// <summary>
		/// Mp_country_code and Mp_keyword keep snake_case texts with an mp_ prefix, so here the
		/// constant name is the text with only its first letter raised, not a camelCase form.
		/// </summary>
		public const string Mp_country_code = "mp_country_code";
		public const string Mp_keyword = "mp_keyword";
		public const string NumDaysRecurringCancellation = "numDaysRecurringCancellation";
		public const string OriginalPremiumStartDate = "originalPremiumStartDate";
		public const string OutlookAddinEnabledOnStartup = "outlookAddinEnabledOnStartup";
		public const string PaymentPlan = "paymentPlan";
		public const string PlanPrice = "planPrice";
		public const string ProofitTotalMoney = "proofitTotalMoney";
		public const string ProofitTotalOrders = "proofitTotalOrders";
		public const string RecurringPaymentState = "recurringPaymentState";
		public const string RemainsDiscountedOnRenewal = "remainsDiscountedOnRenewal";
		public const string TotalSubscriptionMoneySpent = "totalSubscriptionMoneySpent";
		public const string TotalSubscriptionPreviousPayments = "totalSubscriptionPreviousPayments";
		public const string TrialEndDate = "trialEndDate";
		public const string TrialStartDate = "trialStartDate";
		public const string UniquePremiumPurchases = "uniquePremiumPurchases";
		public const string UniqueUserID = "uniqueUserID";
		public const string UserAge = "userAge";
		public const string UserCountry = "userCountry";
		public const string UserEmail = "userEmail";
		public const string UserFullName = "userFullName";
		public const string UserGender = "userGender";
		public const string UserIndustry = "userIndustry";
		public const string UserJobFunction = "userJobFunction";
		public const string UserOccupationalSeniority = "userOccupationalSeniority";
		public const string UserOptedIntoEmails = "userOptedIntoEmails";
		public const string UserTrialStatus = "userTrialStatus";
		/// <summary>
		/// The utm_ keys use the names of the standard UTM campaign parameters; each has a separate
		/// _lasttouch key, so both forms can be set in the same payload.
		/// </summary>
		public const string Utm_campaign = "utm_campaign";
		public const string Utm_campaign_lasttouch = "utm_campaign_lasttouch";
		public const string Utm_content = "utm_content";
		public const string Utm_content_lasttouch = "utm_content_lasttouch";
		public const string Utm_medium = "utm_medium";
		public const string Utm_medium_lasttouch = "utm_medium_lasttouch";
		public const string Utm_source = "utm_source";
		public const string Utm_source_lasttouch = "utm_source_lasttouch";
		public const string Utm_term = "utm_term";
		public const string Utm_term_lasttouch = "utm_term_lasttouch";
		public const string WordAddinEnabledOnStartup = "wordAddinEnabledOnStartup";


		/// <summary>
		/// Each nested class pairs one event name with the keys of its properties: EventName is the
		/// event text, and P collects the property keys, so a new event property is added to that
		/// event's P class.
		/// </summary>
		public static class Addin_Check_Free_Report_Clicked
		{
			/// <summary>
			/// Event texts take a prefix, a colon, then words joined by underscores; the nested
			/// class name is the same text with the colon turned into an underscore.
			/// </summary>
			public const string EventName = "Addin:Check_Free_Report_Clicked";

			public static class P
			{
				/// <summary>
				/// DocID, DocSessionID and UniqEditingSessionID recur with the same texts in other
				/// P classes; they are separate constants, so changing one here leaves the others
				/// as they are.
				/// </summary>
				public const string DocID = "docID";
				public const string DocSessionID = "docSessionID";
				public const string UniqEditingSessionID = "uniqEditingSessionID";
				/// <summary>
				/// FullOSDetailedVersion, OfficeVersion and FullOfficeDetailedVersion appear in
				/// every Addin_ and Debug_ P class, but in none of the G_ events.
				/// </summary>
				public const string FullOSDetailedVersion = "fullOSDetailedVersion";
				public const string OfficeVersion = "officeVersion";
				public const string FullOfficeDetailedVersion = "fullOfficeDetailedVersion";
			}
		}


		public static class Addin_Elvera_Disabled
		{
			public const string EventName = "Addin:Elvera_Disabled";

			public static class P
			{
				public const string MethodDisabled = "methodDisabled";
				public const string FullOSDetailedVersion = "fullOSDetailedVersion";
				public const string OfficeVersion = "officeVersion";
				public const string FullOfficeDetailedVersion = "fullOfficeDetailedVersion";
			}
		}


		public static class Addin_Elvera_Enabled
		{
			public const string EventName = "Addin:Elvera_Enabled";

			public static class P
			{
				/// <summary>
				/// This event carries ErrorSummaryDisplay on top of its method key, while
				/// Addin_Elvera_Disabled has only MethodDisabled beside the three version keys.
				/// </summary>
				public const string ErrorSummaryDisplay = "errorSummaryDisplay";
				public const string MethodEnabled = "methodEnabled";
				public const string FullOSDetailedVersion = "fullOSDetailedVersion";
				public const string OfficeVersion = "officeVersion";
				public const string FullOfficeDetailedVersion = "fullOfficeDetailedVersion";
			}
		}


		public static class Addin_Product_Uninstalled
		{
			public const string EventName = "Addin:Product_Uninstalled";

			public static class P
			{
				/// <summary>
				/// FullOSVersion and FullOSDetailedVersion are distinct texts, as are the
				/// per-application version keys and OfficeVersion; this class and
				/// Debug_Addin_Crashed declare both kinds.
				/// </summary>
				public const string FullOSVersion = "fullOSVersion";
				public const string MicrosoftOutlookVersion = "microsoftOutlookVersion";
				public const string MicrosoftWordVersion = "microsoftWordVersion";
				public const string ScreenDPI = "screenDPI";
				public const string FullOSDetailedVersion = "fullOSDetailedVersion";
				public const string OfficeVersion = "officeVersion";
				public const string FullOfficeDetailedVersion = "fullOfficeDetailedVersion";
				/// <summary>
				/// InstallProducts has the same text as the key in the two G_Elvera_Product_
				/// events; TrackingEx turns an InstallProductsType into Word, Outlook, Both or
				/// unknown.
				/// </summary>
				public const string InstallProducts = "installProducts";
				public const string UninstallReason = "uninstallReason";
			}
		}


		public static class Addin_Setting_Clicked
		{
			public const string EventName = "Addin:Setting_Clicked";

			public static class P
			{
				public const string SettingClicked = "settingClicked";
				public const string NewSettingState = "newSettingState";
				public const string FullOSDetailedVersion = "fullOSDetailedVersion";
				public const string OfficeVersion = "officeVersion";
				public const string FullOfficeDetailedVersion = "fullOfficeDetailedVersion";
			}
		}


		public static class Addin_Tour_Opened
		{
			public const string EventName = "Addin:Tour_Opened";

			public static class P
			{
				public const string TourButtonLocation = "tourButtonLocation";
				public const string FullOSDetailedVersion = "fullOSDetailedVersion";
				public const string OfficeVersion = "officeVersion";
				public const string FullOfficeDetailedVersion = "fullOfficeDetailedVersion";
			}
		}


		public static class Addin_Upgrade_Now_Button_Clicked
		{
			public const string EventName = "Addin:Upgrade_Now_Button_Clicked";

			public static class P
			{
				public const string UpgradeButtonLocation = "upgradeButtonLocation";
				public const string DocID = "docID";
				public const string DocSessionID = "docSessionID";
				public const string UniqEditingSessionID = "uniqEditingSessionID";
				public const string FullOSDetailedVersion = "fullOSDetailedVersion";
				public const string OfficeVersion = "officeVersion";
				public const string FullOfficeDetailedVersion = "fullOfficeDetailedVersion";
			}
		}


		public static class Debug_Addin_Crashed
		{
			public const string EventName = "Debug:Addin_Crashed";

			public static class P
			{
				public const string FullOSVersion = "fullOSVersion";
				public const string MicrosoftOutlookVersion = "microsoftOutlookVersion";
				public const string MicrosoftWordVersion = "microsoftWordVersion";
				public const string ApplicationCrashMessage = "applicationCrashMessage";
				/// <summary>
				/// CrashID and StackTraceHash are declared only in this class, as separate keys
				/// beside ErrorMessage and ErrorFullName.
				/// </summary>
				public const string CrashID = "crashID";
				public const string ScreenDPI = "screenDPI";
				public const string StackTraceHash = "stackTraceHash";
				public const string ErrorMessage = "errorMessage";
				public const string ErrorFullName = "errorFullName";
				public const string FullOSDetailedVersion = "fullOSDetailedVersion";
				public const string OfficeVersion = "officeVersion";
				public const string FullOfficeDetailedVersion = "fullOfficeDetailedVersion";
			}
		}


		/// <summary>
		/// Largest key set: counters for thirteen alert statistics, each in total, paid and free
		/// form, plus a final state and a switch count for seven settings; TrackingEx.AsString
		/// produces all 39 alert texts and all 14 setting texts.
		/// </summary>
		public static class G_Document_Session_Finished
		{
			public const string EventName = "G:Document_Session_Finished";

			public static class P
			{
				public const string TextFieldWebDomain = "textFieldWebDomain";
				public const string DocID = "docID";
				public const string DocSessionID = "docSessionID";
				public const string UniqEditingSessionID = "uniqEditingSessionID";
				public const string TotalSessionTime = "totalSessionTime";
				public const string TotalAlertsFound = "totalAlertsFound";
				public const string TotalAlertsVisible = "totalAlertsVisible";
				public const string TotalAlertsSeen = "totalAlertsSeen";
				public const string TotalAlertsAccepted = "totalAlertsAccepted";
				/// <summary>
				/// The -Card and -Manual texts contain a hyphen, so their constant names use an
				/// underscore in its place; match TrackingEx output against the text, not the
				/// constant name.
				/// </summary>
				public const string TotalAlertsAccepted_Card = "totalAlertsAccepted-Card";
				public const string TotalAlertsAccepted_Manual = "totalAlertsAccepted-Manual";
				public const string TotalAlertsIgnored = "totalAlertsIgnored";
				public const string TotalAlertsIgnoredAll = "totalAlertsIgnoredAll";
				public const string TotalAlertsUndoneAccepted = "totalAlertsUndoneAccepted";
				public const string TotalAlertsUndoneIgnored = "totalAlertsUndoneIgnored";
				public const string TotalAlertsUndoneIgnoredAll = "totalAlertsUndoneIgnoredAll";
				public const string PaidAlertsFound = "paidAlertsFound";
				public const string PaidAlertsVisible = "paidAlertsVisible";
				public const string PaidAlertsSeen = "paidAlertsSeen";
				public const string PaidAlertsAccepted = "paidAlertsAccepted";
				public const string PaidAlertsAccepted_Card = "paidAlertsAccepted-Card";
				public const string PaidAlertsAccepted_Manual = "paidAlertsAccepted-Manual";
				public const string PaidAlertsIgnored = "paidAlertsIgnored";
				public const string PaidAlertsIgnoredAll = "paidAlertsIgnoredAll";
				public const string PaidAlertsUndoneAccepted = "paidAlertsUndoneAccepted";
				public const string PaidAlertsUndoneIgnored = "paidAlertsUndoneIgnored";
				public const string PaidAlertsUndoneIgnoredAll = "paidAlertsUndoneIgnoredAll";
				public const string FreeAlertsFound = "freeAlertsFound";
				public const string FreeAlertsVisible = "freeAlertsVisible";
				public const string FreeAlertsSeen = "freeAlertsSeen";
				public const string FreeAlertsAccepted = "freeAlertsAccepted";
				public const string FreeAlertsAccepted_Card = "freeAlertsAccepted-Card";
				public const string FreeAlertsAccepted_Manual = "freeAlertsAccepted-Manual";
				public const string FreeAlertsIgnored = "freeAlertsIgnored";
				public const string FreeAlertsIgnoredAll = "freeAlertsIgnoredAll";
				public const string FreeAlertsUndoneAccepted = "freeAlertsUndoneAccepted";
				public const string FreeAlertsUndoneIgnored = "freeAlertsUndoneIgnored";
				public const string FreeAlertsUndoneIgnoredAll = "freeAlertsUndoneIgnoredAll";
				/// <summary>
				/// Setting keys come as two sets of seven, finalState... and settingSwitchedNum...,
				/// matching the two SpellcheckingAppPropertyState values passed to
				/// TrackingEx.AsString.
				/// </summary>
				public const string FinalStateGrammar = "finalStateGrammar";
				public const string FinalStateContextualSpelling = "finalStateContextualSpelling";
				public const string FinalStateSentenceStructure = "finalStateSentenceStructure";
				public const string FinalStatePunctuation = "finalStatePunctuation";
				public const string FinalStateStyle = "finalStateStyle";
				public const string FinalStatePlagiarism = "finalStatePlagiarism";
				public const string FinalStateVocabulary = "finalStateVocabulary";
				public const string SettingSwitchedNumGrammar = "settingSwitchedNumGrammar";
				public const string SettingSwitchedNumContextualSpelling = "settingSwitchedNumContextualSpelling";
				public const string SettingSwitchedNumSentenceStructure = "settingSwitchedNumSentenceStructure";
				public const string SettingSwitchedNumPunctuation = "settingSwitchedNumPunctuation";
				public const string SettingSwitchedNumStyle = "settingSwitchedNumStyle";
				public const string SettingSwitchedNumPlagiarism = "settingSwitchedNumPlagiarism";
				public const string SettingSwitchedNumVocabulary = "settingSwitchedNumVocabulary";
				public const string DocumentGenre = "documentGenre";
				public const string DocumentProofread = "documentProofread";
				/// <summary>
				/// The InView and RemainingVisibleAlerts counters sit after the setting keys, away
				/// from the other alert groups; the remaining-visible texts put the filter word
				/// first and drop "Alerts" after it, as in totalRemainingVisibleAlerts.
				/// </summary>
				public const string TotalAlertsInView = "totalAlertsInView";
				public const string PaidAlertsInView = "paidAlertsInView";
				public const string FreeAlertsInView = "freeAlertsInView";
				public const string TotalRemainingVisibleAlerts = "totalRemainingVisibleAlerts";
				public const string PaidRemainingVisibleAlerts = "paidRemainingVisibleAlerts";
				public const string FreeRemainingVisibleAlerts = "freeRemainingVisibleAlerts";
				/// <summary>
				/// Unlike the counters above, this key has no AlertStatType member, so TrackingEx
				/// produces no text for it.
				/// </summary>
				public const string NextPrevButtonClickCount = "nextPrevButtonClickCount";
			}
		}


		/// <summary>
		/// Has no P class: this event and the three login and logout events below declare only
		/// their event texts.
		/// </summary>
		public static class G_Elvera_Product_First_Used
		{
			public const string EventName = "G:Elvera_Product_First_Used";
		}


		public static class G_Elvera_Product_Installed
		{
			public const string EventName = "G:Elvera_Product_Installed";

			public static class P
			{
				/// <summary>
				/// TrackingEx.AsString turns a Version into text, or an empty string for null, and
				/// an InstallModeType into NewInstall, ManualSameVersion, ManualDifferentVersion or
				/// unknown.
				/// </summary>
				public const string PreviousVersion = "previousVersion";
				public const string InstallMode = "installMode";
				public const string InstallProducts = "installProducts";
				public const string DateWordAddinInstalled = "dateWordAddinInstalled";
				public const string DateOutlookAddinInstalled = "dateOutlookAddinInstalled";
				public const string DateChromeExtensionInstalled = "dateChromeExtensionInstalled";
				public const string DateFireFoxExtensionInstalled = "dateFireFoxExtensionInstalled";
				public const string DateWebEditorInstalled = "dateWebEditorInstalled";
			}
		}


		public static class G_Elvera_Product_Updated
		{
			public const string EventName = "G:Elvera_Product_Updated";

			public static class P
			{
				/// <summary>
				/// Both keys repeat texts from G_Elvera_Product_Installed.P as separate constants.
				/// </summary>
				public const string PreviousVersion = "previousVersion";
				public const string InstallProducts = "installProducts";
			}
		}


		public static class G_User_Login_Attempted
		{
			public const string EventName = "G:User_Login_Attempted";
		}


		public static class G_User_Login_Succeeded
		{
			public const string EventName = "G:User_Login_Succeeded";
		}


		public static class G_User_Logout_Attempted
		{
			public const string EventName = "G:User_Logout_Attempted";
		}
	}
}
