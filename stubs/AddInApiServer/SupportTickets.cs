// Stand-in for the business service's support tickets (POST <base>gb/zendesk/tickets, multipart form:
// subject, comment, reportId, tags, isPublic and an attachment file): it keeps each ticket it accepts and
// answers with its number; a request without the session (cookies, bearer or bramemex header) or without a
// subject is refused.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AddInApiServer
{
    public sealed class SupportTickets
    {
        public sealed class Ticket
        {
            public int Id;
            public string Subject;
            public string Comment;
            public string ReportId;
            public List<string> Tags = new List<string>();
            public bool IsPublic;
            public string AttachmentName;
            public int AttachmentLength;
        }

        private readonly List<Ticket> tickets = new List<Ticket>();

        public IReadOnlyList<Ticket> Tickets
        {
            get { lock (tickets) return tickets.ToList(); }
        }

        public ApiReply Handle(ApiRequest request)
        {
            if (request.Method != "POST" || request.Path != "zendesk/tickets")
                return ApiReply.Json(404, "{}");
            if (request.Cookies.Count == 0 && !request.Headers.ContainsKey("Authorization") && !request.Headers.ContainsKey("bramemex"))
                return ApiReply.Json(401, "{\"error\":\"not_authorized\"}");
            var ticket = new Ticket();
            foreach (var (name, fileName, content) in Parts(request))
            {
                var text = Encoding.UTF8.GetString(content);
                switch (name)
                {
                    case "subject": ticket.Subject = text; break;
                    case "comment": ticket.Comment = text; break;
                    case "reportId": ticket.ReportId = text; break;
                    case "tags": ticket.Tags.Add(text); break;
                    case "isPublic": ticket.IsPublic = text == "true"; break;
                    case "attachment":
                        ticket.AttachmentName = fileName;
                        ticket.AttachmentLength = content.Length;
                        break;
                }
            }
            if (string.IsNullOrEmpty(ticket.Subject))
                return ApiReply.Json(400, "{\"error\":\"subject_required\"}");
            lock (tickets)
            {
                ticket.Id = tickets.Count + 1;
                tickets.Add(ticket);
            }
            return ApiReply.Json(201, "{\"id\":" + ticket.Id + "}");
        }

        /// <summary>The parts of a multipart/form-data body: name, file name (or null) and content.</summary>
        private static IEnumerable<(string Name, string FileName, byte[] Content)> Parts(ApiRequest request)
        {
            var type = request.ContentType ?? "";
            var at = type.IndexOf("boundary=");
            if (at < 0)
                yield break;
            var boundary = Encoding.ASCII.GetBytes("--" + type.Substring(at + 9).Trim('"'));
            var body = request.Body ?? new byte[0];
            var start = IndexOf(body, boundary, 0);
            while (start >= 0)
            {
                var headerStart = start + boundary.Length + 2;
                var next = IndexOf(body, boundary, headerStart);
                if (next < 0)
                    yield break;
                var headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headerStart);
                if (headerEnd < 0 || headerEnd > next)
                    yield break;
                var headers = Encoding.UTF8.GetString(body, headerStart, headerEnd - headerStart);
                var contentStart = headerEnd + 4;
                var content = body.Skip(contentStart).Take(next - 2 - contentStart).ToArray();
                yield return (Attribute(headers, "name"), Attribute(headers, "filename"), content);
                start = next;
            }
        }

        private static string Attribute(string headers, string name)
        {
            foreach (var piece in headers.Split(';', '\r', '\n').Select(p => p.Trim()))
            {
                if (piece.StartsWith(name + "="))
                    return piece.Substring(name.Length + 1).Trim('"');
            }
            return null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (var i = from; i <= data.Length - pattern.Length; i++)
            {
                var match = true;
                for (var j = 0; j < pattern.Length && match; j++)
                    match = data[i + j] == pattern[j];
                if (match)
                    return i;
            }
            return -1;
        }
    }
}
