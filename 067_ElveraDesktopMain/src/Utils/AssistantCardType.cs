namespace Elvera.Desktop.Main.Utils
{
    /// <summary>
    /// What an assistant card shows.
    /// </summary>
    public enum AssistantCardType
    {
        NoAlerts,
        RevisionAlert,
        FullSentenceRewriteAlert,
        StandWithUkraine,
        PremiumUpgradeCard,
        Emotion,
        LearnMoreCard,
        BufferCard,
        KeyPointCard,
        InfoCard
    }
}
