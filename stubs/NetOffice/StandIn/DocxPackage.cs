// Stand-in for Office's object model: a Word document file (.docx, WordprocessingML) as Word saves one,
// with its paragraphs and the comments anchored in them.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace NetOffice.StandIn
{
    internal static class DocxPackage
    {
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private const string Relationships = "http://schemas.openxmlformats.org/package/2006/relationships";
        private const string OfficeRelationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/";

        /// <summary>Writes text (paragraphs ending with '\r') with comments given by their place in it.</summary>
        public static void Write(string path, string text, IReadOnlyList<(int Start, int End, string Text)> comments)
        {
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                XNamespace types = "http://schemas.openxmlformats.org/package/2006/content-types";
                const string wordprocessing = "application/vnd.openxmlformats-officedocument.wordprocessingml.";
                Add(zip, "[Content_Types].xml", new XElement(types + "Types",
                    new XElement(types + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                    new XElement(types + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
                    new XElement(types + "Override", new XAttribute("PartName", "/word/document.xml"), new XAttribute("ContentType", wordprocessing + "document.main+xml")),
                    new XElement(types + "Override", new XAttribute("PartName", "/word/comments.xml"), new XAttribute("ContentType", wordprocessing + "comments+xml"))));
                Add(zip, "_rels/.rels", Relationship("officeDocument", "word/document.xml"));
                Add(zip, "word/_rels/document.xml.rels", Relationship("comments", "comments.xml"));
                Add(zip, "word/document.xml", new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W), new XElement(W + "body", Paragraphs(text, comments))));
                Add(zip, "word/comments.xml", new XElement(W + "comments", new XAttribute(XNamespace.Xmlns + "w", W), comments.Select((c, id) =>
                    new XElement(W + "comment", new XAttribute(W + "id", id), new XAttribute(W + "author", "Word"), Paragraph(Run(c.Text))))));
            }
        }

        /// <summary>Each paragraph's runs, a comment's range marked around its text and its reference after it.</summary>
        private static IEnumerable<XElement> Paragraphs(string text, IReadOnlyList<(int Start, int End, string Text)> comments)
        {
            var paragraph = new List<XElement>();
            var run = 0;
            for (var i = 0; i <= text.Length; i++)
            {
                var marks = comments.Select((c, id) => (c, id)).Where(x => x.c.Start == i || x.c.End == i).ToList();
                if (marks.Count > 0 || i == text.Length || text[i] == '\r')
                {
                    if (i > run)
                        paragraph.Add(Run(text.Substring(run, i - run)));
                    run = i;
                    paragraph.AddRange(marks.Where(x => x.c.Start == i).Select(x => new XElement(W + "commentRangeStart", new XAttribute(W + "id", x.id))));
                    paragraph.AddRange(marks.Where(x => x.c.End == i).SelectMany(x => new[]
                    {
                        new XElement(W + "commentRangeEnd", new XAttribute(W + "id", x.id)),
                        new XElement(W + "r", new XElement(W + "commentReference", new XAttribute(W + "id", x.id)))
                    }));
                }

                if (i < text.Length && text[i] == '\r')
                {
                    yield return Paragraph(paragraph.ToArray());
                    paragraph.Clear();
                    run = i + 1;
                }
            }
        }

        private static XElement Paragraph(params XElement[] content) => new XElement(W + "p", content);

        private static XElement Run(string text) =>
            new XElement(W + "r", new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), text));

        private static XElement Relationship(string type, string target)
        {
            XNamespace relationships = Relationships;
            return new XElement(relationships + "Relationships", new XElement(relationships + "Relationship",
                new XAttribute("Id", "rId1"), new XAttribute("Type", OfficeRelationships + type), new XAttribute("Target", target)));
        }

        private static void Add(ZipArchive zip, string name, XElement root)
        {
            using (var stream = zip.CreateEntry(name).Open())
            {
                new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), root).Save(stream);
            }
        }
    }
}
