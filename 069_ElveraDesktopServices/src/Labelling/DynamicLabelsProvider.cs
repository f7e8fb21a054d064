/*
 * Turns experiments whose treatment config has UseAsLabel set into experiment labels. GetLabels
 * runs a lazy query through the settings provider. Each match goes through CreateLabel, which
 * names the label by LabelKey or, if that is blank, by the experiment name.
 */
using System.Collections.Generic;
using System.Linq;
using Elvera.Desktop.Experimentation.Framework;
using Elvera.Services.Felog.Metrics;

namespace Elvera.Desktop.Services.Labelling;

public class DynamicLabelsProvider : IExperimentLabelsProvider
{
    private readonly IExperimentSettingsProvider _experimentSettingsProvider;

    public DynamicLabelsProvider(IExperimentSettingsProvider experimentSettingsProvider)
    {
        _experimentSettingsProvider = experimentSettingsProvider;
    }

    public IExperimentLabel[] GetLabels()
    {
        try
        {
            // ToArray forces the lazy query here, so failures from the provider or from label
            // creation are caught by this try.
            return GetExperimentLabels().ToArray();
        }
        catch
        {
            // Any failure gives an empty array instead of reaching the caller.
            return [];
        }
    }

    private IEnumerable<IExperimentLabel> GetExperimentLabels()
    {
        return _experimentSettingsProvider
            .GetExperimentsMatchingConfig<DynamicLabelConfiguration>(configuration => configuration.UseAsLabel == true)
            .Select(CreateLabel);
    }

    private string ResolveLabelKey(string experimentationName, DynamicLabelConfiguration configuration)
    {
        // Null, empty or whitespace-only keys fall back, so a LabelKey of "  " yields the
        // experiment name.
        if (string.IsNullOrWhiteSpace(configuration.LabelKey))
        {
            return experimentationName;
        }

        return configuration.LabelKey;
    }

    private IExperimentLabel CreateLabel((string experimentationName, DynamicLabelConfiguration configuration, Desktop.Features.IExperimentTreatmentDetails treatmentDetails) experiment)
    {
        return new ExperimentLabel(ResolveLabelKey(experiment.experimentationName, experiment.configuration), experiment.treatmentDetails);
    }
}
