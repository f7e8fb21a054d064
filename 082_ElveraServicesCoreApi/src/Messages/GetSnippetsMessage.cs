/*
 * CapiMessage subclass that fixes its readonly Action field to the snippet-list request name.
 */
namespace Elvera.Services.CoreApi.Messages
{
    public class GetSnippetsMessage : CapiMessage
    {
        public readonly string Action = "get_snippets_list";
    }
}
