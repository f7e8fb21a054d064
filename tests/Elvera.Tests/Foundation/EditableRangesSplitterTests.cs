using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Common.Data;
using LanguageExt;
using Xunit;

namespace Elvera.Tests.Foundation
{
    public class EditableRangesSplitterTests
    {
        private sealed class Paragraph
        {
            public Paragraph(string name, bool isReadOnly) { Name = name; IsReadOnly = isReadOnly; }
            public string Name { get; }
            public bool IsReadOnly { get; }
            public override string ToString() => Name;
        }

        private static List<Paragraph> Document(string layout) =>
            layout.Split(',').Select((kind, i) => new Paragraph(kind + (i + 1), kind == "R")).ToList();

        [Fact]
        public async Task ReadOnlyParagraphsBoundTheEditableStretches()
        {
            var released = new List<string>();
            var splitter = new EditableRangesSplitter<Paragraph>(p => p.IsReadOnly, p => released.Add(p.Name),
                p => new Paragraph(p.Name + "'", p.IsReadOnly));
            var reported = new List<(int, Option<(Paragraph, Paragraph)>)>();

            var sections = await splitter.SplitEntitiesAsync(Document("E,R,E,R,R,E"), (index, range) =>
            {
                reported.Add((index, range));
                return Task.CompletedTask;
            });

            Assert.False(sections.AllParagraphsAreEditable);
            Assert.Equal("R2'", sections.FromBeginningTillRange.Map(p => p.Name).IfNone(""));
            var (start, end) = Assert.Single(sections.EditableRanges);
            Assert.Equal(("R2'", "R4'"), (start.Name, end.Name));
            Assert.Equal("R5'", sections.FromRangeTillEnd.Map(p => p.Name).IfNone(""));
            Assert.Equal(new[] { 4 }, reported.Where(r => r.Item2.IsSome).Select(r => r.Item1));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, reported.Select(r => r.Item1));
            // Each tracked read-only original is released once the scan has moved past it.
            Assert.Equal(new[] { "R2", "R4", "R5" }, released);

            var plain = new EditableRangesSplitter<Paragraph>(p => p.IsReadOnly, p => { }, p => p).SplitEntities(Document("E,R,E,R,R,E"));
            Assert.Equal(("R2", "R4"), (plain.EditableRanges[0].Item1.Name, plain.EditableRanges[0].Item2.Name));
        }

        [Theory]
        [InlineData("E,E,E", true, "", "")]
        [InlineData("R,E,R", false, "", "")]
        [InlineData("R,E", false, "", "R1")]
        [InlineData("E,R", false, "R2", "")]
        public void EdgeLayouts(string layout, bool allEditable, string fromBeginning, string tillEnd)
        {
            var sections = new EditableRangesSplitter<Paragraph>(p => p.IsReadOnly, p => { }, p => p).SplitEntities(Document(layout));
            Assert.Equal(allEditable, sections.AllParagraphsAreEditable);
            Assert.Equal(fromBeginning, sections.FromBeginningTillRange.Map(p => p.Name).IfNone(""));
            Assert.Equal(tillEnd, sections.FromRangeTillEnd.Map(p => p.Name).IfNone(""));
        }
    }
}
