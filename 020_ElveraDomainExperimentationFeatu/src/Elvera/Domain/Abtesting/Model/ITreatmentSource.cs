namespace Elvera.Domain.Abtesting.Model
{
    /// <summary>
    /// The user's treatments as the experiment service assigned them: the group in each experiment,
    /// the treatment's configuration, and each gate's state. Whoever creates an experiment or a gate
    /// hands it one.
    /// </summary>
    public interface ITreatmentSource
    {
        /// <summary>
        /// The user's group in the experiment, or null when the user is not in it. With peekOnly the
        /// look-up is not recorded as an exposure.
        /// </summary>
        string GetGroup(string experimentName, bool peekOnly);

        /// <summary>
        /// The treatment's configuration as JSON, or null when it has none.
        /// </summary>
        string GetConfiguration(string experimentName);

        bool IsGateEnabled(string gateName);
    }
}
