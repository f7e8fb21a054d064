using System.Collections.Generic;
using Elvera.Domain.Abtesting.Model;
using Elvera.Domain.Experimentation.Base.Experiments;
using Elvera.Domain.Experimentation.Features.HighlightsChunkedRendering;
using Elvera.Domain.Experimentation.Features.IgnoreFirstGeomChangeIA2;
using Elvera.Domain.Experimentation.Features.ScrollDetector;
using Elvera.Domain.Experimentation.Features.TeamsIgnoreSpellcheck;
using Elvera.Domain.Experimentation.Features.VBars;
using Xunit;

namespace Elvera.Tests.Experimentation
{
    public class ExperimentationFeaturesTests
    {
        /// <summary>Treatments as the experiment service would assign them; records each group look-up.</summary>
        sealed class Treatments : ITreatmentSource
        {
            public readonly Dictionary<string, string> Groups = new Dictionary<string, string>();
            public readonly Dictionary<string, string> Configurations = new Dictionary<string, string>();
            public readonly HashSet<string> Gates = new HashSet<string>();
            public readonly List<string> Asked = new List<string>();

            public string GetGroup(string experimentName, bool peekOnly)
            {
                Asked.Add(experimentName + (peekOnly ? " (peek)" : ""));
                return Groups.TryGetValue(experimentName, out var group) ? group : null;
            }

            public string GetConfiguration(string experimentName) =>
                Configurations.TryGetValue(experimentName, out var json) ? json : null;

            public bool IsGateEnabled(string gateName) => Gates.Contains(gateName);
        }

        [Fact]
        public void FeaturesAndGatesReadTheirGroupsAndConfigurations()
        {
            var treatments = new Treatments();
            treatments.Groups["llama_win_ia2_chunked_rendering"] = "test";
            treatments.Configurations["llama_win_ia2_chunked_rendering"] = "{\"chunkSizes\":[5,20]}";
            treatments.Groups["llama_win_uia_chunked_rendering_1"] = "control";
            treatments.Configurations["llama_win_scroll_detector_improvements"] = "{\"EnableMouseHoldMoveThreshold\":true}";
            treatments.Gates.Add("llama_win_vbars_internal_enabled");

            var chunked = new HighlightsChunkedRenderingFeature(
                new Ia2ChunkedRenderingExperiment { TreatmentSource = treatments },
                new UiaChunkedRenderingExperiment { TreatmentSource = treatments });
            var scroll = new ScrollDetectorImprovementsFeature(new ScrollDetectorImprovementsExperiment { TreatmentSource = treatments });

            Assert.True(chunked.IsIa2ChunkedRenderingEnabled);
            Assert.False(chunked.IsUiaChunkedRenderingEnabled);
            Assert.Equal(new[] { 5, 20 }, chunked.Ia2ChunkedRenderingConfiguration.ChunkSizes);
            Assert.Equal(new[] { 10 }, chunked.UiaChunkedRenderingConfiguration.ChunkSizes);
            Assert.True(scroll.Configuration.EnableMouseHoldMoveThreshold);
            Assert.Equal(10, scroll.Configuration.MouseHoldMoveThresholdPixels);
            Assert.True(new VBarsInternalGate { TreatmentSource = treatments }.IsEnabled);
            Assert.False(new SelectionVBarsEnterpriseGate { TreatmentSource = treatments }.IsEnabled);
        }

        [Fact]
        public void AnExperimentPlacesTheUserByItsTestAndControlGroups()
        {
            var treatments = new Treatments();
            var multilingual = new VBarsMultilingualExperiment { TreatmentSource = treatments };

            treatments.Groups["llama_win_multilingual"] = "test_with_onboarding";
            multilingual.EvaluateAssignment();
            Assert.Equal(ExperimentState.InTestGroup, multilingual.CurrentState);

            treatments.Groups["llama_win_multilingual"] = "control";
            multilingual.EvaluateAssignment();
            Assert.Equal(ExperimentState.InControlGroup, multilingual.CurrentState);

            treatments.Groups.Clear();
            multilingual.EvaluateAssignment();
            Assert.Equal(ExperimentState.NotInExperiment, multilingual.CurrentState);
        }

        [Fact]
        public void TeamsIgnoreSpellcheckAsksItsOwnExperimentOnlyAfterThePrerequisite()
        {
            var treatments = new Treatments();
            treatments.Groups["llama_win_ignore_first_geom_change_ia2"] = "control";
            treatments.Groups["llama_win_teams_ignore_spellcheck"] = "test";
            var feature = new TeamsIgnoreSpellcheckFeature(
                new TeamsIgnoreSpellcheckExperiment { TreatmentSource = treatments },
                new IgnoreFirstGeomChangeIA2Experiment { TreatmentSource = treatments });

            Assert.False(feature.EvaluateIsEnabled(peekOnly: true));
            Assert.Equal(new[] { "llama_win_ignore_first_geom_change_ia2 (peek)" }, treatments.Asked);

            treatments.Groups["llama_win_ignore_first_geom_change_ia2"] = "test";
            Assert.True(feature.EvaluateIsEnabled());
        }
    }
}
