// Stand-in for the proofreading-order service: for a word count it offers turnarounds priced by the word
// (the faster, the dearer; the fastest only for short texts) under a price offer; a job is made from a
// multipart upload when its offer, word count and turnaround hold for the document it carries: a Word
// document (.docx), whose text and comments the job keeps, or plain text.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace AddInApiServer
{
    public sealed class ProofreadingOrders
    {
        /// <summary>Each turnaround: its type, its label, its hours, its price per word and the most words it takes.</summary>
        private static readonly (string Type, string Label, int Hours, double PerWord, int MaxWords)[] Turnarounds =
        {
            ("Instant", "Within 30 minutes", 0, 0.10, 300),
            ("ThreeHours", "3 hours", 3, 0.06, 3000),
            ("SixHours", "6 hours", 6, 0.05, 10000),
            ("TwentyFourHours", "24 hours", 24, 0.03, int.MaxValue),
            ("ThreeDays", "3 days", 72, 0.02, int.MaxValue)
        };

        private const double ClarityPerWord = 0.02;

        private readonly Dictionary<string, int> offers = new Dictionary<string, int>();
        private readonly List<Job> jobs = new List<Job>();

        public sealed class Job
        {
            public int Words;
            public string PriceOfferId;
            public string Turnaround;
            public bool Clarity;
            public string UserInputs;
            public string FileName;
            public string Text;
            public List<string> Comments;
            public DateTime Due;
        }

        /// <summary>The jobs made so far.</summary>
        public IReadOnlyList<Job> Jobs
        {
            get { lock (jobs) return jobs.ToList(); }
        }

        public ApiReply Handle(ApiRequest request)
        {
            if (request.Cookies.Count == 0)
                return ApiReply.Json(401, "{\"error\":\"not_authorized\"}");
            if (request.Method == "POST" && request.Path == "turnaround")
                return TurnaroundOptions(int.Parse(request.Query["words"]));
            if (request.Method == "POST" && request.Path == "jobs")
                return CreateJob(request);
            return ApiReply.Json(404, "{}");
        }

        private ApiReply TurnaroundOptions(int words)
        {
            string offer;
            lock (offers)
            {
                offer = "offer-" + (offers.Count + 1) + "-" + words;
                offers[offer] = words;
            }
            return ApiReply.Json(200, new JObject
            {
                ["words"] = words,
                ["priceOfferId"] = offer,
                ["options"] = new JArray(Offered(words).Select(t => Option(t, words, t.PerWord))),
                ["clarityOptions"] = new JArray(Offered(words).Select(t => Option(t, words, t.PerWord + ClarityPerWord))),
                ["userInputs"] = new JObject()
            }.ToString());
        }

        /// <summary>The order form shows three turnarounds: the three cheapest that take the word count.</summary>
        private static IEnumerable<(string Type, string Label, int Hours, double PerWord, int MaxWords)> Offered(int words) =>
            Turnarounds.Where(t => words <= t.MaxWords).OrderBy(t => t.PerWord).Take(3);

        private static JObject Option((string Type, string Label, int Hours, double PerWord, int MaxWords) t, int words, double perWord) => new JObject
        {
            ["type"] = t.Type,
            ["label"] = t.Label,
            ["available"] = words <= t.MaxWords,
            ["price"] = Math.Round(words * perWord, 2),
            ["pricePerWord"] = perWord
        };

        private ApiReply CreateJob(ApiRequest request)
        {
            var form = Multipart.Parse(request.ContentType, request.Body);
            var words = int.Parse(form.Field("words_file") ?? "0");
            var offer = form.Field("priceOfferId");
            var turnaround = Turnarounds.FirstOrDefault(t => t.Type == form.Field("turnaround_file"));
            var (text, comments) = ReadDocument(form.File("source_file"));
            string status;
            lock (offers)
            {
                if (string.IsNullOrWhiteSpace(text))
                    status = "emptydocument";
                else if (offer == null || !offers.TryGetValue(offer, out var offered) || offered != words || CountWords(text) != words
                         || turnaround.Type == null || words > turnaround.MaxWords)
                    status = "bad_request";
                else if (jobs.Any(j => j.PriceOfferId == offer))
                    status = "duplicate";
                else
                    status = "new";
            }
            var now = DateTime.UtcNow;
            var reply = new JObject { ["status"] = status };
            if (status == "new")
            {
                var due = now.AddHours(turnaround.Hours == 0 ? 0.5 : turnaround.Hours);
                lock (jobs)
                    jobs.Add(new Job
                    {
                        Words = words, PriceOfferId = offer, Turnaround = turnaround.Type, Clarity = request.Query.TryGetValue("clarity", out var c) && bool.Parse(c),
                        UserInputs = form.Field("userInputs_file"), FileName = form.FileName("source_file"), Text = text, Comments = comments, Due = due
                    });
                reply["estimatedDate"] = now.ToString("yyyy-MM-ddTHH:mm:ssZ");
                reply["dueDate"] = due.ToString("yyyy-MM-ddTHH:mm:ssZ");
            }
            return ApiReply.Json(200, reply.ToString());
        }

        public static int CountWords(string text) => Regex.Matches(text ?? "", @"\w+").Count;

        /// <summary>A Word document's text (a line a paragraph) and its comments, or a plain text file's text.</summary>
        private static (string Text, List<string> Comments) ReadDocument(byte[] file)
        {
            XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            string TextOf(XElement e) => string.Concat(e.Descendants(w + "t").Select(t => t.Value));
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(file ?? new byte[0])))
                {
                    var body = XDocument.Load(zip.GetEntry("word/document.xml").Open());
                    var comments = zip.GetEntry("word/comments.xml");
                    return (string.Join("\r\n", body.Descendants(w + "p").Select(TextOf)),
                        comments == null ? new List<string>() : XDocument.Load(comments.Open()).Descendants(w + "comment").Select(TextOf).ToList());
                }
            }
            catch (InvalidDataException)
            {
                return (file == null ? null : Encoding.UTF8.GetString(file), new List<string>());
            }
        }

        /// <summary>A multipart/form-data body: its fields and files by name.</summary>
        private sealed class Multipart
        {
            private readonly Dictionary<string, (string FileName, byte[] Content)> parts = new Dictionary<string, (string, byte[])>();

            public static Multipart Parse(string contentType, byte[] body)
            {
                var result = new Multipart();
                var boundary = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)").Groups[1].Value;
                var text = Encoding.GetEncoding(28591).GetString(body);
                foreach (var part in text.Split(new[] { "--" + boundary }, StringSplitOptions.None))
                {
                    var split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (split < 0)
                        continue;
                    var head = part.Substring(0, split);
                    var name = Regex.Match(head, "name=\"([^\"]*)\"").Groups[1].Value;
                    var fileName = Regex.Match(head, "filename=\"([^\"]*)\"");
                    var content = part.Substring(split + 4);
                    if (content.EndsWith("\r\n", StringComparison.Ordinal))
                        content = content.Substring(0, content.Length - 2);
                    result.parts[name] = (fileName.Success ? fileName.Groups[1].Value : null, Encoding.GetEncoding(28591).GetBytes(content));
                }
                return result;
            }

            public string Field(string name) => parts.TryGetValue(name, out var p) ? Encoding.UTF8.GetString(p.Content) : null;

            public string FileName(string name) => parts.TryGetValue(name, out var p) ? p.FileName : null;

            public byte[] File(string name) => parts.TryGetValue(name, out var p) ? p.Content : null;
        }
    }
}
