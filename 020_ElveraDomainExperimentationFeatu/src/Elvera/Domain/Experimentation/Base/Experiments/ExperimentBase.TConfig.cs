using Elvera.Domain.Experimentation.Base.Configurations;
using Newtonsoft.Json;

namespace Elvera.Domain.Experimentation.Base.Experiments
{
    /// <summary>
    /// An experiment whose treatment carries a configuration.
    /// </summary>
    public abstract class ExperimentBase<TConfig> : ExperimentBase
        where TConfig : IExperimentConfiguration<TConfig>, new()
    {
        protected ExperimentBase(string experimentName, string testBucket, string controlBucket)
            : base(experimentName, testBucket, controlBucket)
        {
        }

        /// <summary>
        /// The treatment's configuration read from its JSON, where a missing field keeps its default;
        /// the default configuration when the treatment has none.
        /// </summary>
        public TConfig Configuration
        {
            get
            {
                var json = TreatmentSource.GetConfiguration(ExperimentName);
                return json == null ? new TConfig().GetDefaultConfiguration() : JsonConvert.DeserializeObject<TConfig>(json);
            }
        }
    }
}
