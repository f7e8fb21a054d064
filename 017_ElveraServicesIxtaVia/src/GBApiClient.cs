using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Elvera.Services.IxtaVia.Exceptions;

namespace Elvera.Services.IxtaVia
{
    /// <summary>
    /// The business service's client: support tickets go to its Zendesk endpoint as a form.
    /// </summary>
    public class GBApiClient : IGBApiClient
    {
        private readonly IGBApiHttpClient _httpClient;
        private readonly Uri _baseUrl;

        public GBApiClient(IGBApiHttpClient httpClient, Uri baseUrl)
        {
            _httpClient = httpClient;
            _baseUrl = baseUrl;
        }

        public async Task CreateZendeskTicket(string subject, string comment, string reportId, IEnumerable<string> tags,
            bool isPublic, string attachmentFilePath)
        {
            var form = new MultipartFormDataContent
            {
                { new StringContent(subject ?? ""), "subject" },
                { new StringContent(comment ?? ""), "comment" },
                { new StringContent(reportId ?? ""), "reportId" },
                { new StringContent(isPublic ? "true" : "false"), "isPublic" },
            };
            foreach (var tag in tags ?? Array.Empty<string>())
            {
                form.Add(new StringContent(tag), "tags");
            }

            if (!string.IsNullOrEmpty(attachmentFilePath) && File.Exists(attachmentFilePath))
            {
                form.Add(new ByteArrayContent(File.ReadAllBytes(attachmentFilePath)), "attachment", Path.GetFileName(attachmentFilePath));
            }

            var request = new HttpRequestMessage(HttpMethod.Post, new Uri(_baseUrl, "zendesk/tickets")) { Content = form };
            HttpResponseMessage response;
            try
            {
                response = await _httpClient.AuthorizeAndSendAsync(request);
            }
            catch (HttpRequestException e)
            {
                throw new IssueReporterServiceException(e.Message);
            }

            if (!response.IsSuccessStatusCode)
            {
                throw new IssueReporterServiceException(
                    $"Ticket refused: {(int)response.StatusCode} {await response.Content.ReadAsStringAsync()}");
            }
        }
    }
}
