/*
 * Enum values used as tracking keys: alert statistic kinds with their paid, free or total filter,
 * the two states of a setting property, and the product.
 */
namespace Elvera.Tracking
{
	public enum AlertStatType
	{
		Found = 0,
		Visible = 1,
		InView = 2,
		Seen = 3,
		Accepted = 4,
		AcceptedCard = 5,
		AcceptedManual = 6,
		Ignored = 7,
		IgnoredAll = 8,
		UndoneAccepted = 9,
		UndoneIgnored = 10,
		UndoneIgnoredAll = 11,
		RemainingVisibleAlerts = 12
	}


	public enum AlertStatFilterType
	{
		Paid = 0,
		Free = 1,
		Total = 2
	}


	public enum SpellcheckingAppPropertyState
	{
		SettingSwitchedNum = 0,
		FinalState = 1
	}


	public enum GProductType
	{
		Word = 0,
		Outlook = 1
	}
}
