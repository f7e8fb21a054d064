using Elvera.Common.Data;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Suggestions.TouchTypist;
using Elvera.Domain.Models.Transforms;
using LanguageExt;
using Xunit;
using Range = Elvera.Common.Data.Range;

namespace Elvera.Tests.Foundation
{
    public class RangeAndRevisionTests
    {
        [Theory]
        [InlineData(2, 8, 5, 10, 5, 8)]
        [InlineData(2, 5, 5, 8, 5, 5)]
        [InlineData(3, 3, 0, 10, 3, 3)]
        public void OverlappingOrTouchingRangesIntersect(int s1, int e1, int s2, int e2, int start, int end)
        {
            Assert.Equal(new Range(start, end), new Range(s1, e1).Intersection(new Range(s2, e2)).IfNone(default(Range)));
            Assert.Equal(new Range(start, end), new Range(s2, e2).Intersection(new Range(s1, e1)).IfNone(default(Range)));
        }

        [Fact]
        public void SeparateRangesDoNotIntersect()
        {
            Assert.True(new Range(2, 5).Intersection(new Range(6, 8)).IsNone);
            Assert.True(new Range(6, 8).Intersection(new Range(2, 5)).IsNone);
            Assert.True(new Range(4, 4).IsEmpty);
            Assert.Equal(3, new Range(2, 5).Length);
        }

        [Fact]
        public void PreviewsShiftWithTheirHighlightAndKeepTheirRevision()
        {
            var revert = new TouchTypistRevert(new TouchTypistRevertId(1), 4, 7, "cat");
            var preview = new TouchTypistPreview(1, 4, 7, "dog", new QuillDelta(),
                Prelude.Some(new TouchTypistHighlight { Start = 4, End = 7 }), Prelude.Some(revert));

            var shifted = preview.ShiftBy(10);
            Assert.Equal(new Range(14, 17), shifted.ToRange());
            Assert.Equal(14, shifted.Highlight.Map(h => h.Start).IfNone(0));
            Assert.Equal(new Range(4, 7), shifted.Revert.Map(r => r.ToRange()).IfNone(default(Range)));
            Assert.Equal(new Range(14, 17), revert.ShiftBy(10).ToRange());

            var revision = new TextRevision(3);
            var context = new SuggestionContextTouchTypistPreview(shifted, revision);
            Assert.Equal(new TextRevision(3), context.TextRevision);
            Assert.NotEqual(new TextRevision(4), context.TextRevision);
        }

        [Theory]
        [InlineData("the dog ran", "cat", "cat")]
        [InlineData("the dog ran", "", "Added \"dog\"")]
        [InlineData("short", "cat", "Removed \"cat\"")]
        public void RevertLabelsFollowTheCurrentText(string currentText, string revertText, string label)
        {
            var revert = new TouchTypistRevert(new TouchTypistRevertId(1), 4, 7, revertText);
            Assert.Equal(label, revert.Format(currentText));
        }
    }
}
