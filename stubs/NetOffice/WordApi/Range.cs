// Stand-in for Office's object model: Word's Range, over a live span of an in-memory document.
using System;
using System.Linq;
using NetOffice.StandIn;
using NetOffice.WordApi.Enums;

namespace NetOffice.WordApi
{
    /// <summary>
    /// A contiguous area of a document's main story. It follows edits as Word's ranges do, and
    /// Start and End stay within the story, End never before Start.
    /// </summary>
    public class Range : COMObject
    {
        public Range(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        internal Span Span => Proxy<Span>("Range");

        private WordDoc Doc => Span.Doc;

        public int Start
        {
            get => Span.Start;
            set
            {
                var span = Span;
                span.Start = Doc.Clamp(value);
                span.End = Math.Max(span.Start, span.End);
            }
        }

        public int End
        {
            get => Span.End;
            set
            {
                var span = Span;
                span.End = Doc.Clamp(value);
                span.Start = Math.Min(span.Start, span.End);
            }
        }

        /// <summary>The text in the range; setting it replaces the text, and the range then covers the new text.</summary>
        public string Text
        {
            get => Doc.TextOf(Span.Start, Span.End);
            set => Doc.Replace(Span.Start, Span.End, value, Span);
        }

        public int StoryLength => Doc.Length;

        public WdStoryType StoryType => WdStoryType.wdMainTextStory;

        public Document Document => new Document(this, Doc);

        public Range Duplicate => New(Span.Start, Span.End);

        public void SetRange(int start, int end)
        {
            var span = Span;
            start = Doc.Clamp(start);
            end = Doc.Clamp(end);
            span.Start = Math.Min(start, end);
            span.End = Math.Max(start, end);
        }

        /// <summary>Moves the start by count units (back when negative); returns how many it moved.</summary>
        public int MoveStart(WdUnits unit = WdUnits.wdCharacter, int count = 1)
        {
            var span = Span;
            var target = Step(span.Start, unit, count, out var moved);
            span.Start = target;
            span.End = Math.Max(span.End, target);
            return moved;
        }

        /// <summary>Moves the end by count units (back when negative); returns how many it moved.</summary>
        public int MoveEnd(WdUnits unit = WdUnits.wdCharacter, int count = 1)
        {
            var span = Span;
            var target = Step(span.End, unit, count, out var moved);
            span.End = target;
            span.Start = Math.Min(span.Start, target);
            return moved;
        }

        /// <summary>The count-th unit after the range, or null past the end of the story.</summary>
        public Range Next(WdUnits unit = WdUnits.wdCharacter, int count = 1)
        {
            var span = Span;
            if (unit == WdUnits.wdCharacter)
            {
                var position = span.End + count - 1;
                return position >= 0 && position < Doc.Length ? New(position, position + 1) : null;
            }

            var paragraphs = Doc.ParagraphBounds();
            var index = Doc.ParagraphIndexAt(paragraphs, span.End > span.Start ? span.End - 1 : span.End) + count;
            return index >= 0 && index < paragraphs.Count ? New(paragraphs[index].Start, paragraphs[index].End) : null;
        }

        /// <summary>The count-th unit before the range, or null before the start of the story.</summary>
        public Range Previous(WdUnits unit = WdUnits.wdCharacter, int count = 1)
        {
            var span = Span;
            if (unit == WdUnits.wdCharacter)
            {
                var position = span.Start - count;
                return position >= 0 && position < Doc.Length ? New(position, position + 1) : null;
            }

            var paragraphs = Doc.ParagraphBounds();
            var index = Doc.ParagraphIndexAt(paragraphs, span.Start) - count;
            return index >= 0 && index < paragraphs.Count ? New(paragraphs[index].Start, paragraphs[index].End) : null;
        }

        public bool InRange(Range range) => range.Start <= Start && End <= range.End;

        /// <summary>Selects the range in the document's window.</summary>
        public void Select()
        {
            var window = Doc.Host.ActiveWindow?.Document == Doc ? Doc.Host.ActiveWindow : Doc.WindowList.First();
            window.Selection.SetRange(Span.Start, Span.End);
        }

        /// <summary>Saves the range, with the comments within it, as a Word document of its own (a .docx whatever the format).</summary>
        public void ExportFragment(string fileName, WdSaveFormat format) => Doc.Export(Span.Start, Span.End, fileName);

        /// <summary>
        /// Calculates the arithmetic expression the range holds (numbers, + - * / and brackets);
        /// text that is no expression gives 0.
        /// </summary>
        public float Calculate() => Expression.Evaluate(Text);

        /// <summary>1 when the range is marked not to be proofed, 0 when not, 9999999 when mixed.</summary>
        public int NoProofing
        {
            get => Doc.Read(Span.Start, Span.End, f => f.NoProofing ? 1 : 0, WordDoc.Undefined);
            set => Doc.Write(Span.Start, Span.End, f => { f.NoProofing = value != 0; return f; });
        }

        public Font Font => new Font(this, Span);

        public ParagraphFormat ParagraphFormat => new ParagraphFormat(this, Doc.ParagraphFormat);

        public Paragraphs Paragraphs => new Paragraphs(this, Span);

        public Words Words => new Words(this, RangeList.Intersecting(Doc, Doc.WordBounds(), Span));

        public Characters Characters =>
            new Characters(this, new RangeList(Doc, Enumerable.Range(Span.Start, Span.End - Span.Start).Select(i => (i, i + 1))));

        public OMaths OMaths => new OMaths(this, Span);

        public HTMLDivisions HTMLDivisions => new HTMLDivisions(this, Span);

        public Hyperlinks Hyperlinks => new Hyperlinks(this, Span);

        private Range New(int start, int end) => new Range(this, Doc.NewSpan(start, end));

        private int Step(int position, WdUnits unit, int count, out int moved)
        {
            if (unit == WdUnits.wdCharacter)
            {
                var target = Doc.Clamp(position + count);
                moved = target - position;
                return target;
            }

            var starts = Doc.ParagraphBounds().Select(p => p.Start).Concat(new[] { Doc.Length }).ToList();
            moved = 0;
            while (moved < Math.Abs(count))
            {
                var next = count > 0
                    ? starts.Where(s => s > position).Cast<int?>().FirstOrDefault()
                    : starts.Where(s => s < position).Cast<int?>().LastOrDefault();
                if (next == null)
                {
                    break;
                }

                position = next.Value;
                moved++;
            }

            moved *= Math.Sign(count);
            return position;
        }
    }
}
