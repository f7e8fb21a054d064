using System.Linq;
using System.Text.Json;
using Elvera.SDUI.Core;
using Xunit;

namespace Elvera.Tests.SDUI
{
    public class SduiDocumentTests
    {
        // A slider card as the server writes it: kebab-case enum names and core-<hue>-<step> colors.
        const string Slider =
            "{\"type\":\"slider\",\"id\":\"tone\",\"segmentSize\":1.5,\"fillColor\":\"core-green-70\",\"choices\":[" +
            "{\"id\":\"formal\",\"icon\":{\"type\":\"icon\",\"source\":{\"kind\":\"url\",\"url\":\"https://127.0.0.1/formal.svg\"},\"id\":\"i1\",\"backgroundColor\":\"core-neutral-0\"}," +
            "\"label\":\"Formal\",\"actions\":[{\"type\":\"notify\",\"userAction\":\"select-slider-choice\"}," +
            "{\"type\":\"transition\",\"fromName\":\"a\",\"toName\":\"b\",\"animateFrom\":\"fade-out\",\"animateTo\":\"slide-left\"}]," +
            "\"preview\":{\"type\":\"button\",\"id\":\"b1\",\"name\":\"apply\",\"kind\":\"toggle\",\"state\":\"selected\",\"label\":{\"type\":\"count\",\"id\":\"c1\",\"value\":\"3\",\"backgroundColor\":\"core-red-10\"},\"actions\":[]}}]}";

        [Fact]
        public void ASliderCardReadsIntoItsClassesAndWritesBackTheSameJson()
        {
            var root = JsonSerializer.Deserialize<Root>(Slider);

            var slider = Assert.IsType<ContentSlider>(root.Value);
            Assert.Equal(Color.CoreGreen70, slider.FillColor);
            var choice = slider.Choices.Single();
            var icon = Assert.IsType<ContentSliderChoiceIconIcon>(choice.Icon);
            Assert.Equal("https://127.0.0.1/formal.svg", Assert.IsType<ContentSliderChoiceIconIconSourceUrl>(icon.Source).Url);
            Assert.Equal(ActionNotifyUserAction.SelectSliderChoice, Assert.IsType<ActionNotify>(choice.Actions.Value[0]).UserAction);
            Assert.Equal(AnimationName.SlideLeft, Assert.IsType<ActionTransition>(choice.Actions.Value[1]).AnimateTo);
            var button = Assert.IsType<ContentButton>(choice.Preview);
            Assert.Equal(ButtonState.Selected, button.State);

            Assert.Equal(Slider, JsonSerializer.Serialize(root));
        }
    }
}
