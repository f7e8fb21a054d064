/*
 * Per-experiment settings saying whether the experiment becomes a label, and under which key.
 */
using Elvera.Desktop.Features;
using Newtonsoft.Json;

namespace Elvera.Desktop.Services.Labelling;

public class DynamicLabelConfiguration : IFeatureTreatmentConfig
{
    public bool UseAsLabel { get; set; }

    [JsonProperty(Required = Required.Default)]
    public string? LabelKey { get; set; }
}
