namespace Elvera.Domain.Experimentation.Base.Experiments
{
    /// <summary>
    /// Where the latest evaluation of an experiment placed the user.
    /// </summary>
    public enum ExperimentState
    {
        NotEvaluated,
        InTestGroup,
        InControlGroup,
        NotInExperiment,
    }
}
